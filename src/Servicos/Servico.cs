/*
 * Holds the editable state of a service order as a CSLA business object with history logging. The
 * state covers its number and type, the vehicle's plate and chassis, the linked contacts, the CSV,
 * portaria and laudo types, the authorization, the status, billing values and who issued each
 * document and when. Most setters follow one pattern: return early when the value is unchanged,
 * store it, then call PropertyHasChanged so the object becomes dirty and bound views are notified.
 * Several setters then run a lookup that fills a dependent property. Contact ids fill names, the
 * CSV type fills its name and authorization flag and may refresh the scopes, the portaria, laudo
 * and indicação ids fill descriptions, and the opening date recomputes the return limit. Status is
 * partly derived when read.
 */
namespace SIV.Library.Servicos
{
    using System;
    using System.ComponentModel;
    using System.Security.Principal;

    using Csla;
    using Csla.Data;
    using OtimizaCsla;
    using PrincipalLibrary.Historicos;

    using FinanceiroLibrary.Indicacoes;
    using NF.Library;
    using SIV.Library.SERPRO.ProcedimentosEscoposServicos;
    using SIV.Library.ProcedimentosEscoposServicos;

    [Serializable]
    public partial class Servico : HistoricoBusinessBase<Servico>
    {
        #region Constantes
        /// <summary>
        /// A const, so its value of 30 is copied into any code that references it at compile time;
        /// changing it means rebuilding those callers too.
        /// </summary>
        public const double VencimentoOrdemServicoDias = 30;
        #endregion

        #region Atributos
        /// <summary>
        /// Id, ServicoNumero and TipoServico are exposed through getters only; none of the setters
        /// in this class assigns these three fields.
        /// </summary>
        int _id;
        int _servicoNumero;
        TipoServicoEnum _tipoServico;

        bool _chassiRemarcado;
        int _caracteristicaAnteriorId;
        int _caracteristicaAtualId;
        int _caracteristicaSubstituidaId;
        int _caracteristicaCrlvId;

        bool _aprovouDivergenciasBin;

        int _tipoCsvId;
        bool _requerAutorizacao;
        int _autorizacaoNumero;
        /// <summary>
        /// Holds the value AutorizacaoNumero had just before its latest change, so
        /// AutorizacaoAlterada can tell whether the number was entered or replaced.
        /// </summary>
        int _autorizacaoNumeroAnterior;

        int _portariaId;
        int _prisma;

        bool _analiseGases;

        StatusServico _status;

        int _notaFiscalId;
        decimal _valorServico;
        decimal _valorNotaFiscalDesconto;

        int _tipoLaudoId;

        int _tipoVeiculoId;

        int _subGrupoId;

        byte[] _registroVersao;
        
        bool _utilizarFotoManualCertificado;

        bool _utilizarFotoManualAntt;

        bool _ordemServicoVinculada;
        
        int _ordemServicoVinculadaSisCsv;

        /// <summary>
        /// The four child lists below are exposed through getters only, so callers edit their
        /// contents but cannot swap the list instances.
        /// </summary>
        EscopoChildList _escopos;

        SIV.Library.SERPRO.Servicos.EscopoSerproChildList _escoposSerpro;

        SIV.Library.ProcedimentosEscoposServicos.ProcedimentoEscopoServicoListChild _procedimentoEscopoServico;

        SIV.Library.SERPRO.ProcedimentosEscoposServicos.ProcedimentoEscopoServicoSerproListChild _procedimentoEscopoServicoSerpro;

        bool _ciEmitido2Via;

        bool _csvEmitido2Via;

        bool _anttEmitido2Via;

        bool _servicoIntegradoAlterdata;

        bool _escopoDinamico;
        #endregion

        #region Propriedades
        /// <summary>
        /// Fixed object name returned to the history base class, so history records for this type
        /// are labelled with this string whatever the runtime type name is.
        /// </summary>
        public override string HistoryLogObjectName
        {
            get { return "ServicoSivWin"; }
        }

        [NotNotifyPropertyChange]
        public EscopoChildList Escopos
        {
            get { return _escopos; }
        }

        [NotNotifyPropertyChange]
        public SIV.Library.SERPRO.Servicos.EscopoSerproChildList EscoposSerpro
        {
            get { return _escoposSerpro; }
        }

        [NotNotifyPropertyChange]
        public SIV.Library.ProcedimentosEscoposServicos.ProcedimentoEscopoServicoListChild ProcedimentoEscopoServico
        {
            get { return _procedimentoEscopoServico; }
        }

        [NotNotifyPropertyChange]
        public SIV.Library.SERPRO.ProcedimentosEscoposServicos.ProcedimentoEscopoServicoSerproListChild ProcedimentoEscopoServicoSerpro
        {
            get { return _procedimentoEscopoServicoSerpro; }
        }

        /// <summary>
        /// Marks Id as the primary key and not an identity column, so data-binding designers that
        /// read DataObjectFieldAttribute treat it as the key.
        /// </summary>
        [DataObjectField(true, false), NotNotifyPropertyChange]
        public int Id
        {
            get { return _id; }
        }

        [NotNotifyPropertyChange]
        public int ServicoNumero
        {
            get { return _servicoNumero; }
        }

        /// <summary>Retorna ServicoNumero formatado.
        /// </summary>
        public string ServicoNumeroString
        {
            get 
            { 
                // Zero means no number has been assigned yet, so an empty string is shown instead
                // of "000000".
                if (_servicoNumero == 0)
                {
                    return String.Empty;
                }
                // Pads to six digits, so 42 becomes "000042". A number with more than six digits
                // is returned whole, because PadLeft never truncates.
                return _servicoNumero.ToString().PadLeft(6, '0'); 
            }
        }

        [NotNotifyPropertyChange]
        public TipoServicoEnum TipoServico
        {
            get { return _tipoServico; }
        }

        /// <summary>
        /// The same type as a plain int, for binding or storage that cannot take the enum.
        /// </summary>
        public int TipoServicoInt
        {
            get { return (int)_tipoServico; }
        }

        [NotNotifyPropertyChange]
        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora.Date; }
            set
            {
                // The SmartDate is compared with the incoming DateTime, so assigning the current
                // date again causes no change and no recomputation.
                if (!_aberturaDataHora.Equals(value))
                {
                    _aberturaDataHora.Date = value;
                    // The limit is assigned through the DataLimiteRetorno setter, so that change
                    // is also recorded. Without this step the limit would stay tied to the old
                    // opening date.
                    PropertyHasChanged("AberturaDataHora");

                    //Calcular e atualizar a data limite de retorno
                    DataLimiteRetorno = CalcularDataLimiteRetorno();
                }
            }
        }

        /// <summary>Retorna AberturaDataHora formatado no padrão DD/MM/AAAA HH:MM.
        /// </summary>
        public string AberturaDataHoraString
        {
            get
            {
                // A new, unsaved order has no meaningful opening time yet, so nothing is
                // displayed.
                if (this.IsNew)
                {
                    return String.Empty;
                }
                else
                {
                    return _aberturaDataHora.Date.ToString("dd/MM/yyyy HH:mm");
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime DataLimiteRetorno
        {
            get { return _dataLimiteRetorno.Date; }
            set
            {
                // Can also be set directly, but any later change to AberturaDataHora overwrites
                // the value with a freshly calculated one.
                if (!_dataLimiteRetorno.Equals(value))
                {
                    _dataLimiteRetorno.Date = value;
                    PropertyHasChanged("DataLimiteRetorno");
                }
            }
        }

        /// <summary>Retorna DataLimiteRetorno formatado no padrão DD/MM/AAAA.
        /// </summary>
        public string DataLimiteRetornoString
        {
            get
            {
                // As with the opening date, an unsaved order shows no limit.
                if (this.IsNew)
                {
                    return String.Empty;
                }
                else
                {
                    return _dataLimiteRetorno.Date.ToString("dd/MM/yyyy");
                }
            }
        }

        public string Placa
        {
            get { return _placa; }
            set
            {
                // Null is turned into an empty string before ToUpper, so clearing the plate never
                // throws.
                if (value == null)
                {
                    value = String.Empty;
                }
                // Uppercasing happens before the comparison, so typing "abc1234" over a stored
                // "ABC1234" counts as no change and does not mark the object dirty.
                value = value.ToUpper();
                if (!_placa.Equals(value))
                {
                    _placa = value;
                    PropertyHasChanged("Placa");
                }
            }
        }

        public string Chassi
        {
            get { return _chassi; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }
                // Same normalisation as Placa: null becomes empty and the text is uppercased
                // before comparing.
                value = value.ToUpper();
                if (!_chassi.Equals(value))
                {
                    _chassi = value;
                    PropertyHasChanged("Chassi");
                }
            }
        }

        public bool ChassiRemarcado
        {
            get { return _chassiRemarcado; }
            set
            {
                if (!_chassiRemarcado.Equals(value))
                {
                    _chassiRemarcado = value;
                    PropertyHasChanged("ChassiRemarcado");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid ClienteId
        {
            get { return _clienteId; }
            set
            {
                if (!_clienteId.Equals(value))
                {                                        
                    // The id is stored and marked first, then ObterContatoNome is called with the
                    // new id. ClienteNome always follows the latest id, and any name typed in by
                    // hand is overwritten on the next id change.
                    _clienteId = value;
                    PropertyHasChanged("ClienteId");
                    this.ClienteNome = ObterContatoNome(_clienteId);
                }
            }
        }

        /// <summary>Retorna o nome do cliente.
        /// </summary>
        public string ClienteNome
        {
            get { return _clienteNome; }
            set
            {
                // Null is stored as an empty string, so assigning null over an empty name raises
                // no change.
                if (value == null)
                {
                    value = String.Empty;
                }
                if (!_clienteNome.Equals(value))
                {
                    _clienteNome = value;
                    PropertyHasChanged("ClienteNome");
                }
            }
        }
        
        [NotNotifyPropertyChange]
        public Guid ProprietarioId
        {
            get { return _proprietarioId; }
            set
            {
                if (!_proprietarioId.Equals(value))
                {                    
                    // Same cascade as ClienteId: the new id drives a lookup that replaces
                    // ProprietarioNome through its setter.
                    _proprietarioId = value;
                    PropertyHasChanged("ProprietarioId");
                    this.ProprietarioNome = ObterContatoNome(_proprietarioId);
                }
            }
        }

        /// <summary>Retorna o nome do proprietario.
        /// </summary>
        public string ProprietarioNome
        {
            get { return _proprietarioNome; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }
                if (!_proprietarioNome.Equals(value))
                {
                    _proprietarioNome = value;
                    PropertyHasChanged("ProprietarioNome");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid CondutorId
        {
            get { return _condutorId; }
            set
            {
                if (!_condutorId.Equals(value))
                {
                    // Same cascade as ClienteId: the new id drives a lookup that replaces
                    // CondutorNome through its setter.
                    _condutorId = value;
                    PropertyHasChanged("CondutorId");
                    this.CondutorNome = ObterContatoNome(_condutorId);
                }
            }
        }

        /// <summary>Retorna o nome do condutor.
        /// </summary>
        public string CondutorNome
        {
            get { return _condutorNome; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }
                if (!_condutorNome.Equals(value))
                {
                    _condutorNome = value;
                    PropertyHasChanged("CondutorNome");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int CaracteristicaAnteriorId
        {
            get { return _caracteristicaAnteriorId; }
            set
            {
                if (!_caracteristicaAnteriorId.Equals(value))
                {
                    _caracteristicaAnteriorId = value;
                    PropertyHasChanged("CaracteristicaAnteriorId");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int CaracteristicaAtualId
        {
            get { return _caracteristicaAtualId; }
            set
            {
                if (!_caracteristicaAtualId.Equals(value))
                {
                    _caracteristicaAtualId = value;
                    PropertyHasChanged("CaracteristicaAtualId");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int CaracteristicaSubstituidaId
        {
            get { return _caracteristicaSubstituidaId; }
            set
            {
                if (!_caracteristicaSubstituidaId.Equals(value))
                {
                    _caracteristicaSubstituidaId = value;
                    PropertyHasChanged("CaracteristicaSubstituidaId");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int CaracteristicaCrlvId
        {
            get { return _caracteristicaCrlvId; }
            set
            {
                if (!_caracteristicaCrlvId.Equals(value))
                {
                    _caracteristicaCrlvId = value;
                    PropertyHasChanged("CaracteristicaCrlvId");
                }
            }
        }

        public bool AprovouDivergenciasBin
        {
            get { return _aprovouDivergenciasBin; }
            set
            {
                if (_aprovouDivergenciasBin != value)
                {
                    _aprovouDivergenciasBin = value;
                    PropertyHasChanged("AprovouDivergenciasBin");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid AprovouDivergenciasUsuarioId
        {
            get { return _aprovouDivergenciasUsuarioId; }
            set
            {
                if (!_aprovouDivergenciasUsuarioId.Equals(value))
                {
                    _aprovouDivergenciasUsuarioId = value;
                    PropertyHasChanged("AprovouDivergenciasUsuarioId");
                }
            }
        }

        public string AprovouDivergenciasUsuarioNome
        {
            get { return _aprovouDivergenciasUsuarioNome; }
            set
            {
                // Unlike most string setters here, null is not normalised. The comparison is
                // null-safe, and a null value would be stored as is.
                if (_aprovouDivergenciasUsuarioNome != value)
                {
                    _aprovouDivergenciasUsuarioNome = value;
                    PropertyHasChanged("AprovouDivergenciasUsuarioNome");
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime AprovouDivergenciasDataHora
        {
            get { return _aprovouDivergenciasDataHora.Date; }
            set
            {
                // SmartDate is compared with the DateTime. On a difference the field is replaced
                // by a new SmartDate built from the value.
                if (!_aprovouDivergenciasDataHora.Equals(value))
                {
                    _aprovouDivergenciasDataHora = new SmartDate(value);
                    PropertyHasChanged("AprovouDivergenciasDataHora");
                }
            }
        }

        /// <summary>Retorna AprovouDivergenciasDataHora formatado no padrão DD/MM/AAAA HH:mm.
        /// </summary>
        public string AprovouDivergenciasDataHoraString
        {
            get
            {
                // DateTime.MinValue and DateTime.MaxValue are both treated as "no approval
                // recorded" and render as an empty string.
                if (_aprovouDivergenciasDataHora.Date.Equals(DateTime.MinValue) || _aprovouDivergenciasDataHora.Date.Equals(DateTime.MaxValue))
                {
                    return String.Empty;
                }
                // The pattern includes seconds, so the text is longer than the HH:mm form named in
                // the summary.
                return _aprovouDivergenciasDataHora.Date.ToString("dd/MM/yyyy HH:mm:ss");
            }
        }

        public string Observacoes
        {
            get { return _observacoes; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }
                if (!_observacoes.Equals(value))
                {
                    _observacoes = value;
                    PropertyHasChanged("Observacoes");
                }
            }
        }

        public int TipoCsvId
        {
            get { return _tipoCsvId; }
            set
            {
                // Setting the same CSV type again skips the lookup and the scope update.
                if (!_tipoCsvId.Equals(value))
                {
                    _tipoCsvId = value;
                    PropertyHasChanged("TipoCsvId");

                    // This must run before the check below, because it loads RequerAutorizacao for
                    // the new type. Checking first would test the flag of the previous type.
                    this.ConsultarTipoCsv();

                    if (RequerAutorizacao == false)
                    {
                        // Scopes are rebuilt only for CSV types that need no authorization. For
                        // types that need it, the existing scopes are left as they are.
                        AtualizarEscopo();
                    }
                }
            }
        }

        /// <summary>Realiza a consulta da tabela de tipos de csv conforme informado no campo TipoCsvId e altera as propriedades TipoCsvNome e RequerAutorizacao.
        /// </summary>
        private void ConsultarTipoCsv()
        {
            // Fetches the CSV type record by id. Both values are assigned through their setters,
            // so each one is marked changed only when it actually differs.
            var tipoCsv = Tabelas.TabelaTiposCsv.TipoCsvInfo.GetTipoCsvInfo(_tipoCsvId);
            this.RequerAutorizacao = tipoCsv.RequerAutorizacao;                                    
            this.TipoCsvNome = tipoCsv.Nome;
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
            protected set
            {
                if (value == null)
                {
                    value = String.Empty;
                }
                if (!_tipoCsvNome.Equals(value))
                {
                    _tipoCsvNome = value;
                    PropertyHasChanged("TipoCsvNome");
                }
            }
        }

        public bool RequerAutorizacao
        {
            get { return _requerAutorizacao; }
            protected set
            {
                if (!_requerAutorizacao.Equals(value))
                {
                    _requerAutorizacao = value;
                    PropertyHasChanged("RequerAutorizacao");
                }
            }
        }

        public int AutorizacaoNumero
        {
            get { return _autorizacaoNumero; }
            set
            {
                if (!_autorizacaoNumero.Equals(value))
                {
                    // Records the old value before overwriting it. For example, 0 then 123 leaves
                    // anterior 0 and número 123. A second change to 456 leaves anterior 123, so
                    // only the latest change is remembered.
                    _autorizacaoNumeroAnterior = _autorizacaoNumero;
                    _autorizacaoNumero = value;
                    PropertyHasChanged("AutorizacaoNumero");
                }
            }
        }

        /// <summary>Valida se o número da autorização foi incluído ou alterado.
        /// </summary>
        public bool AutorizacaoAlterada
        {
            // Also requires IsDirty, so once the object has been saved and is no longer dirty this
            // returns false, even though the two fields may still differ.
            get { return  (_autorizacaoNumeroAnterior != _autorizacaoNumero && this.IsDirty); }
        }

        public string AutorizacaoDescricao
        {
            get { return _autorizacaoDescricao; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }
                if (!_autorizacaoDescricao.Equals(value))
                {
                    _autorizacaoDescricao = value;
                    PropertyHasChanged("AutorizacaoDescricao");
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime AutorizacaoDataVencimento
        {
            get { return _autorizacaoDataVencimento.Date; }
            // Private setter: only code inside the class can change the expiry date.
            private set 
            {
                // Uses SmartDate's operator with a DateTime and, like the other date setters,
                // replaces the field with a new SmartDate.
                if (_autorizacaoDataVencimento != value)
                {
                    _autorizacaoDataVencimento = new SmartDate(value);    
                    PropertyHasChanged("AutorizacaoDataVencimento");
                }
            }
        }

        public int PortariaId
        {
            get { return _portariaId; }
            set
            {
                if (!_portariaId.Equals(value))
                {
                    _portariaId = value;
                    PropertyHasChanged("PortariaId");
                    // The description lookup runs after the change is recorded, so
                    // PortariaDescricao matches the new id.
                    this.ConsultarTabelaPortaria();
                }
            }
        }

        /// <summary>Consulta a descrição da tabela de portaria.
        /// </summary>
        public void ConsultarTabelaPortaria()
        {
            var tabelaPortaria = Tabelas.TabelaPortarias.PortariaInfo.GetPortariaListInfo(_portariaId);
            // Writes the field directly rather than going through the PortariaDescricao setter, so
            // loading a description neither marks the object dirty nor raises a notification for
            // it.
            _portariaDescricao = tabelaPortaria.Descricao;
        }

        public string PortariaDescricao
        {
            get
            {
                // Lazy load: a null or empty description triggers a lookup with the current
                // PortariaId on first read, and the result is cached in the field.
                if (String.IsNullOrEmpty(_portariaDescricao))
                {
                    this.ConsultarTabelaPortaria();
                }
                return _portariaDescricao;
            }
            protected set
            {
                if (!_portariaDescricao.Equals(value))
                {
                    _portariaDescricao = value;
                    PropertyHasChanged("PortariaDescricao");
                }
            }
        }

        public int Prisma
        {
            get { return _prisma; }
            set
            {
                // Simple value change with no dependent lookup.
                if (_prisma != value)
                {
                    _prisma = value;
                    PropertyHasChanged("Prisma");
                }
            }
        }

        public bool AnaliseGases
        {
            get { return _analiseGases; }
            set 
            {
                this.CanWriteProperty("AnaliseGases");
                if (!_analiseGases.Equals(value))
                {
                    _analiseGases = value;
                    PropertyHasChanged("AnaliseGases");
                }
            }
        }

        [NotNotifyPropertyChange]
        public StatusServico Status
        {
            get
            {
                if (_status == StatusServico.Ativa) //Se o serviço estiver aberto, pode ser que esteja Vencido.
                {
                    // Only Dravolin and Serpro report types can become Vencida. Every other type
                    // keeps Ativa however old it is.
                    if ((_tipoServico == TipoServicoEnum.LaudoDravolin) || (_tipoServico == TipoServicoEnum.LaudoSerpro))
                    {
                        if (_dataLimiteRetorno.Date < DateTime.Today)//Apenas muda status se a data de hooje for maior que a data de limite de retorno.
                        {
                            // This makes a database lookup on every read of Status while the order
                            // is open, past its limit and of a Dravolin or Serpro report type. If
                            // an inspection is still open for this service, the order stays Aberto
                            // even after the limit has passed.
                            if (!SIV.Library.Inspecoes.InspecaoListInfo.GetInspecaoListInfo(_id).InspecaoAberta)//Se não tiver inspeção aberta grava como vencida
                            {
                                // The new status is written straight to the field without
                                // PropertyHasChanged, so reading Status alone does not mark the
                                // object dirty or notify bindings. It stays Vencida for later
                                // reads on this instance.
                                _status = StatusServico.Vencida;
                            }                            
                        }
                    }
                }
                return _status;
            }
            set
            {
                if (!_status.Equals(value))
                {
                    // An explicit assignment, unlike the derived change above, is recorded and
                    // marks the object dirty.
                    _status = value;
                    PropertyHasChanged("Status");
                }
            }
        }

        /// <summary>Retorna o Status do Serviço formatado/nomeado.
        /// </summary>
        public string StatusString
        {
            get
            {
                if (this.IsNew)
                {
                    return String.Empty;
                }
                else
                {
                    // Reads through the Status getter, so displaying this text can run the expiry
                    // check and its inspection lookup.
                    return this.Status.ToString();
                }
            }
        }

        #endregion

        #region Propriedades de OS
        [NotNotifyPropertyChange]
        public Guid IndicacaoId
        {
            get { return _indicacaoId; }
            set
            {
                if (!_indicacaoId.Equals(value))
                {
                    // The id is recorded before the name lookup, so the id changes even if no
                    // matching indicação is found.
                    _indicacaoId = value;
                    PropertyHasChanged("IndicacaoId");

                    //Consulta o nome da indicação quando altera o valor da Indicação.
                    var indicacao = IndicacaoViewListInfo.GetById(_indicacaoId);

                    // When the lookup returns no rows, IndicacaoNome keeps its previous value.
                    // Changing from one indicação to an id with no record therefore leaves the old
                    // name displayed.
                    if (indicacao.Count > 0)
                    {
                        IndicacaoNome = indicacao[0].Nome_RazaoSocial;
                    }
                }
            }
        }

        public string IndicacaoNome
        {
            get { return _indicacaoNome; }
            set
            {
                // Uses string inequality, so null is accepted and stored without being turned into
                // an empty string.
                if (_indicacaoNome != value)
                {
                    _indicacaoNome = value;
                    PropertyHasChanged("IndicacaoNome");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int NotaFiscalId
        {
            get { return _notaFiscalId; }
            set
            {
                if (!_notaFiscalId.Equals(value))
                {
                    _notaFiscalId = value;
                    PropertyHasChanged("NotaFiscalId");
                }
            }
        }

        public decimal ValorServico
        {
            get { return _valorServico; }
            set
            {
                if (!_valorServico.Equals(value))
                {
                    _valorServico = value;
                    PropertyHasChanged("ValorServico");
                }
            }
        }

        public bool EmtirNotaFiscalLaudos
        {
            get { return _emitirNotaFiscalLaudos; }
            set 
            {
                if (_emitirNotaFiscalLaudos != value)
                {
                    // Only turning the flag off is blocked, and only while a nota fiscal id
                    // greater than zero is linked. Turning it on is always allowed. The exception
                    // is thrown before any state changes.
                    if (_emitirNotaFiscalLaudos && (_notaFiscalId > 0))
                    {
                        throw new Exception("Este Serviço possui Nota Fiscal, favor excluir a Nota Fiscal vinculada.");
                    }
                    _emitirNotaFiscalLaudos = value;
                    PropertyHasChanged("EmtirNotaFiscalLaudos");
                }
            }
        }

        public decimal ValorNotaFiscalDesconto
        {
            get { return _valorNotaFiscalDesconto; }
            set
            {
                if (!_valorNotaFiscalDesconto.Equals(value))
                {
                    _valorNotaFiscalDesconto = value;
                    PropertyHasChanged("ValorNotaFiscalDesconto");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid OrdemServicoEmitidoUsuarioId
        {
            get { return _ordemServicoEmitidoUsuarioId; }
            set
            {
                if (!_ordemServicoEmitidoUsuarioId.Equals(value))
                {
                    _ordemServicoEmitidoUsuarioId = value;
                    PropertyHasChanged("OrdemServicoEmitidoUsuarioId");
                }
            }
        }

        public string OrdemServicoEmitidoUsuarioNome
        {
            get { return _ordemServicoEmitidoUsuarioNome; }
            set
            {
                // Besides leaving IsDirty as it was, this raises no property-change notification,
                // so a bound control does not refresh on its own.
                if (_ordemServicoEmitidoUsuarioNome != value)
                {
                    _ordemServicoEmitidoUsuarioNome = value;
                    //Não Altera o Status dirty do objeto
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime OrdemServicoEmitidoDataHora
        {
            get { return _ordemServicoEmitidoDataHora.Date; }
            set
            {                
                // No equality check: assigning the same date and time still marks the object
                // changed.
                _ordemServicoEmitidoDataHora = new SmartDate(value);
                PropertyHasChanged("OrdemServicoEmitidoDataHora");                                
            }
        }

        [NotNotifyPropertyChange]
        public Guid CsvEmitidoUsuarioId
        {
            get { return _csvEmitidoUsuarioId; }
            set
            {
                if (!_csvEmitidoUsuarioId.Equals(value))
                {
                    _csvEmitidoUsuarioId = value;
                    PropertyHasChanged("CsvEmitidoUsuarioId");
                }
            }
        }

        public string CsvEmitidoUsuarioNome
        {
            get { return _csvEmitidoUsuarioNome; }
            set
            {
                if (_csvEmitidoUsuarioNome != value)
                {
                    _csvEmitidoUsuarioNome = value;
                    //Não Altera o Status dirty do objeto
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime CsvEmitidoDataHora
        {
            get { return _csvEmitidoDataHora.Date; }
            set
            {                                
                _csvEmitidoDataHora = new SmartDate(value);                                 
                PropertyHasChanged("CsvEmitidoDataHora");                
            }
        }

        [NotNotifyPropertyChange]
        public Guid NcEmitidoUsuarioId
        {
            get { return _ncEmitidoUsuarioId; }
            set
            {                                
                // No equality check, unlike the other issuer ids: every assignment marks the
                // object changed.
                _ncEmitidoUsuarioId = value;
                PropertyHasChanged("NcEmitidoUsuarioId");                                
            }
        }

        public string NcEmitidoUsuarioNome
        {
            get { return _ncEmitidoUsuarioNome; }
            set
            {
                // Unlike the other issued-by names in this class, this one does call
                // PropertyHasChanged, so setting it makes the object dirty.
                if (_ncEmitidoUsuarioNome != value)
                {
                    _ncEmitidoUsuarioNome = value;
                    PropertyHasChanged("NcEmitidoUsuarioNome");
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime NcEmitidoDataHora
        {
            get { return _ncEmitidoDataHora.Date; }
            set
            {
                // Same unconditional pattern as the other issue timestamps: a new SmartDate is
                // stored and the change is recorded every time.
                _ncEmitidoDataHora = new SmartDate(value);
                PropertyHasChanged("NcEmitidoDataHora");               
            }
        }

        [NotNotifyPropertyChange]
        public Guid SeloEmitidoUsuarioId
        {
            get { return _seloEmitidoUsuarioId; }
            set
            {
                if (!_seloEmitidoUsuarioId.Equals(value))
                {
                    _seloEmitidoUsuarioId = value;
                    PropertyHasChanged("SeloEmitidoUsuarioId");
                }
            }
        }

        public string SeloEmitidoUsuarioNome
        {
            get { return _seloEmitidoUsuarioNome; }
            set
            {
                if (_seloEmitidoUsuarioNome != value)
                {
                    _seloEmitidoUsuarioNome = value;
                    //Não Altera o Status dirty do objeto
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime SeloEmitidoDataHora
        {
            get { return _seloEmitidoDataHora.Date; }
            set
            {
                // Recorded unconditionally, like the other issue timestamps.
                _seloEmitidoDataHora = new SmartDate(value);
                PropertyHasChanged("SeloEmitidoDataHora");
            }
        }

        [NotNotifyPropertyChange]
        public Guid LaudoEmitidoUsuarioId
        {
            get { return _laudoEmitidoUsuarioId; }
            set
            {
                if (!_laudoEmitidoUsuarioId.Equals(value))
                {
                    _laudoEmitidoUsuarioId = value;
                    PropertyHasChanged("LaudoEmitidoUsuarioId");
                }
            }
        }

        public string LaudoEmitidoUsuarioNome
        {
            get { return _laudoEmitidoUsuarioNome; }
            set
            {
                if (_laudoEmitidoUsuarioNome != value)
                {
                    _laudoEmitidoUsuarioNome = value;
                    //Não Altera o Status dirty do objeto
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime LaudoEmitidoDataHora
        {
            get { return _laudoEmitidoDataHora.Date; }
            set
            {                
                // Recorded unconditionally, like the other issue timestamps.
                _laudoEmitidoDataHora = new SmartDate(value);                
                PropertyHasChanged("LaudoEmitidoDataHora");                
            }
        }

        public string CanceladoMotivo
        {
            get { return _canceladoMotivo; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }
                if (!_canceladoMotivo.Equals(value))
                {
                    _canceladoMotivo = value;
                    PropertyHasChanged("CanceladoMotivo");
                }
            }
        }
        
        [NotNotifyPropertyChange]
        public DateTime CanceladoDataHora
        {
            // Read-only as a DateTime; the cancellation time can only be set through
            // CanceladoDataHoraString.
            get { return _canceladoDataHora.Date; }
        }        

        /// <summary>Atribuiu a data e hora do cancelamento no formato string.
        /// </summary>
        public string CanceladoDataHoraString
        {
            get 
            {
                // Returns the SmartDate's text form, so an unset date reads as whatever text the
                // SmartDate holds rather than a DateTime value.
                return _canceladoDataHora.Text;
            }
            set 
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                // The incoming text is compared with the SmartDate, and on a difference it is
                // handed to the SmartDate's Text setter, which turns the string into the stored
                // date.
                if (!_canceladoDataHora.Equals(value))
                {
                    _canceladoDataHora.Text = value;
                    PropertyHasChanged("CanceladoDataHoraString");
                }
            }
        }

        public string CanceladoPor
        {
            get { return _canceladoPor; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }
                if (!_canceladoPor.Equals(value))
                {
                    _canceladoPor = value;
                    PropertyHasChanged("CanceladoPor");
                }
            }
        }

        public int TipoLaudoId
        {
            get { return _tipoLaudoId; }
            set
            {
                if (!_tipoLaudoId.Equals(value))
                {
                    _tipoLaudoId = value;
                    PropertyHasChanged("TipoLaudoId");
                    // The description lookup runs after the change is recorded, so TipoLaudoNome
                    // matches the new laudo type.
                    this.ConsultarTipoLaudo();
                }
            }
        }

        /// <summary>Realiza a consulta da tabela de tipos de laudo conforme informado no campo TipoLaudoId e altera a propriedade TipoLaudoNome.
        /// </summary>
        private void ConsultarTipoLaudo()
        {
            // Looks up the laudo group record for the current id and copies its Descricao through
            // the protected setter, so the name is marked changed only when it differs.
            var tabelaLaudo = Tabelas.TabelaLaudoGrupos.TabelaLaudoGrupoInfo.GetTipoLaudoInfo(_tipoLaudoId);
            this.TipoLaudoNome = tabelaLaudo.Descricao;
        }

        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
            protected set
            {
                if (value == null)
                {
                    value = String.Empty;
                }
                if (!_tipoLaudoNome.Equals(value))
                {
                    _tipoLaudoNome = value;
                    PropertyHasChanged("TipoLaudoNome");
                }
            }
        }

        public int SubGrupoId
        {
            get { return _subGrupoId; }
            set
            {
                // Plain value change with no lookup or dependent property.
                if (_subGrupoId != value)
                {                    
                    _subGrupoId = value;
                    PropertyHasChanged("SubGrupoId");
                }
            }
        }

        public bool UtilizarFotoManualCertificado
        {
            get { return _utilizarFotoManualCertificado; }
            set
            {
                if (_utilizarFotoManualCertificado != value)
                {
                    _utilizarFotoManualCertificado = value;
                    PropertyHasChanged("UtilizarFotoManualCertificado");
                }
            }
        }

        public bool UtilizarFotoManualAntt
        {
            get { return _utilizarFotoManualAntt; }
            set
            {
                if (_utilizarFotoManualAntt != value)
                {
                    _utilizarFotoManualAntt = value;
                    PropertyHasChanged("UtilizarFotoManualAntt");
                }
            }
        }

        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
            set
            {
                // String inequality, so null is stored as is rather than being turned into an
                // empty string.
                if (_projetoSisLitIdentificacao != value)
                {
                    _projetoSisLitIdentificacao = value;
                    PropertyHasChanged("ProjetoSisLitIdentificacao");
                }
            }
        }

        public string ProjetoRQAIdentificacao
        {
            get { return _projetoRQAIdentificacao; }
            set
            {
                if (_projetoRQAIdentificacao != value)
                {
                    _projetoRQAIdentificacao = value;
                    PropertyHasChanged("ProjetoRQAIdentificacao");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid ANTTEmitidoUsuarioId
        {
            get { return _aNTTEmitidoUsuarioId; }
            set
            {
                if (!_aNTTEmitidoUsuarioId.Equals(value))
                {
                    _aNTTEmitidoUsuarioId = value;
                    PropertyHasChanged("ANTTEmitidoUsuarioId");
                }
            }
        }

        public string ANTTEmitidoUsuarioNome
        {
            get { return _aNTTEmitidoUsuarioNome; }
            set
            {
                // Changes only in memory: no PropertyHasChanged call and no notification.
                if (_aNTTEmitidoUsuarioNome != value)
                {
                    _aNTTEmitidoUsuarioNome = value;
                    //Não Altera o Status dirty do objeto
                }
            }
        }

        [NotNotifyPropertyChange]
        public string DescricaoServico
        {
            get
            {
                // Chooses which stored text describes the service by its type. For example, a
                // LaudoGeral order returns TipoLaudoNome and a LaudoRQA order returns its RQA
                // project identification.
                switch (_tipoServico)
                {
                    case TipoServicoEnum.LaudoSerpro:
                        return _tipoCsvSerproNome;
                    case TipoServicoEnum.LaudoDravolin:
                        return _tipoCsvNome;
                    case TipoServicoEnum.LaudoGeral:
                        return _tipoLaudoNome;
                    case TipoServicoEnum.LaudoRQA:
                        return _projetoRQAIdentificacao;
                    case TipoServicoEnum.LaudoSisLit:
                        return _projetoSisLitIdentificacao;
                    case TipoServicoEnum.Certificado:
                        // The only case that computes its text: the certificate type is converted
                        // by TipoCertificadoListValue.GetValor.
                        return TipoCertificadoListValue.GetValor(_certificadoTipo);
                    // Any other service type has no description and yields an empty string.
                    default:
                        return String.Empty;
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime ANTTEmitidoDataHora
        {
            get { return _aNTTEmitidoDataHora.Date; }
            set
            {                
                // Recorded unconditionally, like the other issue timestamps.
                _aNTTEmitidoDataHora = new SmartDate(value);                 
                PropertyHasChanged("ANTTEmitidoDataHora");                
            }
        }

        [NotNotifyPropertyChange]
        public Guid NfseId
        {
            get { return _nfseId; }
            set
            {
                if (!_nfseId.Equals(value))
                {
                    _nfseId = value;
                    PropertyHasChanged("NfseId");
                }
            }
        }

        public string TipoCsvSerproId
        {
            get { return _tipoCsvSerproId; }
            set
            {
                // The Serpro string properties compare with string inequality and store null as
                // is.
                if (_tipoCsvSerproId != value)
                {
                    _tipoCsvSerproId = value;
                    PropertyHasChanged("TipoCsvSerproId");
                }
            }
        }

        public string TipoCsvSerproNome
        {
            get { return _tipoCsvSerproNome; }
            set
            {
                if (_tipoCsvSerproNome != value)
                {
                    _tipoCsvSerproNome = value;
                    PropertyHasChanged("TipoCsvSerproNome");
                }
            }
        }

        public string DescricaoNovaMarcaModeloSerpro
        {
            get { return _descricaoNovaMarcaModeloSerpro; }
            set
            {
                if (_descricaoNovaMarcaModeloSerpro != value)
                {
                    _descricaoNovaMarcaModeloSerpro = value;
                    PropertyHasChanged("DescricaoNovaMarcaModeloSerpro");
                }
            }
        }

        /// <summary>
        /// The Serpro characteristic ids are Guids, while the older characteristic ids above are
        /// ints. The two sets are stored and changed separately.
        /// </summary>
        public Guid CaracteristicaAnteriorSerproId
        {
            get { return _caracteristicaAnteriorSerproId; }
            set
            {
                if (!_caracteristicaAnteriorSerproId.Equals(value))
                {
                    _caracteristicaAnteriorSerproId = value;
                    PropertyHasChanged("CaracteristicaAnteriorSerproId");
                }
            }
        }

        public Guid CaracteristicaAtualSerproId
        {
            get { return _caracteristicaAtualSerproId; }
            set
            {
                if (!_caracteristicaAtualSerproId.Equals(value))
                {
                    _caracteristicaAtualSerproId = value;
                    PropertyHasChanged("CaracteristicaAtualSerproId");
                }
            }
        }

        public Guid CaracteristicaSubstituidaSerproId
        {
            get { return _caracteristicaSubstituidaSerproId; }
            set
            {
                if (!_caracteristicaSubstituidaSerproId.Equals(value))
                {
                    _caracteristicaSubstituidaSerproId = value;
                    PropertyHasChanged("CaracteristicaSubstituidaSerproId");
                }
            }
        }
        #endregion
    }
}
