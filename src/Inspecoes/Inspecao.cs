/*
 * Inspecao is a CSLA editable business object for one inspection row: it is loaded, inserted,
 * updated and deleted through the GetInspecao, AddInspecao, UpdateInspecao and DeleteInspecao
 * stored procedures, and it holds status, vehicle result, issue and expiry dates and the numbers
 * returned by the remote services. Workflow methods move it through its life. CriarCsvUgc opens a
 * remote document, AtualizarDatasDocumento sets issue and expiry dates, and ProcessarEmissaoCsv
 * checks the engineer, saves locally and then sends the emission request. The Cancelar* and
 * correction methods cancel or replace an inspection. Remote calls go through Portal and share
 * _acessoLinkId by ref. Two private commands expire open inspections in bulk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Csla;
using Csla.Data;
using CoreLibrary;
using Otimiza;
using OtimizaCsla;
using OtimizaCoreSF;
using SerproWebService.Cliente.SerproWebServiceSisCsv;
using UgcWebReference.Library;
using UgcWebReference.Library.UgcWebService;
using SIVWinMensagens;
using FiscalLibrary.NotaFiscal;
using AcessibilidadeWebServiceDataLibrary.RegistrarInspecao;
using SIV.Library.Caracteristicas;
using SIV.Library.Equipamentos;
using SIV.Library.Fotos.Laudo;
using SIV.Library.Gnv;
using SIV.Library.Logs;
using SIV.Library.NaoConformidades;
using SIV.Library.NotasFiscais;
using SIV.Library.Observacoes;
using SIV.Library.Parametros;
using SIV.Library.Processos;
using SIV.Library.SERPRO.Caracteristicas;
using SIV.Library.SERPRO.Servicos;
using SIV.Library.Servicos;
using SIV.Library.SisLit;
using SIV.Library.SisLit.CheckListInspecoes;
using SIV.Library.SisLit.DocumentosInspecoes;
using SIV.Library.SisLit.Projetos;
using SIV.Library.Tabelas.TabelaAcessibilidadeFotosTipos;
using SIV.Library.Tabelas.TabelaCertificado;
using SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos;
using SIV.Library.Tabelas.TabelaNaoConformidades;
using SIV.Library.Tabelas.TabelaTiposCsv;
using SIV.Library.UnidadeOrganizacionalDados;
using SIV.Library.Usuarios;
using SIV.Library.VideosInspecao;
using TipoCsvSerproEnum = SIV.Library.SERPRO.Tabelas.TiposCsvSerpro.TipoCsvSerproEnum;

namespace SIV.Library.Inspecoes
{
    /// <summary>
    /// Marked Serializable because the CSLA DataPortal serializes business objects and their
    /// criteria when it moves them between client and server.
    /// </summary>
    [Serializable]
    public class Inspecao : PrincipalLibrary.Historicos.HistoricoBusinessBase<Inspecao>
    {

        #region " Constantes "

        public const double VencimentoInspecaoLaudoDias = 31;

        #endregion

        #region " Membros "

        /// <summary>
        /// Never read from or written to the database. It comes from CreateCriteria on create or
        /// from Criteria on fetch. The Status getter reads it, so the flag passed to GetInspecao
        /// changes how an open inspection expires in memory.
        /// </summary>
        private bool _servicoDravolin = false;

        private int _id;
        private int _servicoId;
        private int _processoId;
        private int _inspecaoSubstituidaId;
        /// <summary>
        /// Guid.Empty means no remote document has been opened yet. CriarCsvUgc fills it and throws
        /// if the service returns an empty Guid. It is sent as-is on insert and update, so
        /// Guid.Empty is stored rather than NULL.
        /// </summary>
        private Guid _ugcCsvId = Guid.Empty;
        /// <summary>
        /// Passed by ref to every Portal web-service call in this class. Each call can replace it,
        /// and the new value is kept on the object and saved with the next Save.
        /// </summary>
        private Guid _acessoLinkId = Guid.Empty;
        private bool _fotosAcessibilidadeEnviadasUgc;
        private int _dravolinCsvNumero;
        private byte _dravolinCsvDigitoVerificador;
        /// <summary>
        /// New objects start with the current time as their opening time. FetchObject overwrites it
        /// with the stored value, keeping this field's empty convention.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(InternalDateTime.Now);
        /// <summary>
        /// The false argument makes an empty date read as DateTime.MaxValue. DataPortal_Create
        /// replaces it with the due date from CreateCriteria.
        /// </summary>
        private SmartDate _inspecaoVencimentoData = new SmartDate(false);
        /// <summary>
        /// Starts at the current time. AtualizarDatasDocumento resets it to the current time on
        /// every call.
        /// </summary>
        private SmartDate _inspecaoEmissaoDataHora = new SmartDate(InternalDateTime.Now);
        private int _usuarioId;
        private string _usuarioCpf = string.Empty;
        private string _usuarioNome = string.Empty;
        private SituacaoVeiculoInspecao _situacaoVeiculo;
        private StatusInspecao _status;
        /// <summary>
        /// Empty (DateTime.MaxValue) until the inspection is concluded. Concluido tests IsEmpty,
        /// and ConcluirInspecaoLaudo only fills it while it still equals MaxValue.
        /// </summary>
        private SmartDate _concluidoDataHora = new SmartDate(false);
        private int _confirmadoDravolinId;
        private string _confirmadoCpf = string.Empty;
        private string _confirmadoNome = string.Empty;
        private string _confirmadoCrea = string.Empty;
        private string _canceladoMotivo = string.Empty;
        private SmartDate _canceladoDataHora = new SmartDate(false);
        private int _canceladoDravolinId;
        private string _canceladoCpf = string.Empty;
        private string _canceladoNome = string.Empty;
        private string _canceladoCrea = string.Empty;
        private int _sisLitDocumentoProjetoNumero;
        private int _sisLitDocumentoProjetoDigitoVerificador;
        private string _sisLItNumeroDocumentoSelo = string.Empty;
        private string _sisLitNaoConformidadeCodigo = string.Empty;
        private string _emitidoVersaoPonta = string.Empty;
        private string _emitidoVersaoBanco = string.Empty;
        private bool _videosValidados;
        private string _sisLitServidorOrigem = string.Empty;
        private string _sisLitLaudoURLCaminhoRelativo = string.Empty;
        private string _sisLitNomeArquivoLaudo = string.Empty;
        /// <summary>
        /// Unlike the other dates, this one treats empty as DateTime.MinValue. DBValue therefore
        /// sends NULL until a real validation time is set.
        /// </summary>
        private SmartDate _videosValidadosDataHora = new SmartDate(DateTime.MinValue, true);
        private Guid _videosValidadosUsuarioId = Guid.Empty;
        /// <summary>
        /// A new Guid for every new object. It is sent on insert, replaced by the stored value on
        /// fetch, and returned by GetIdValue as the CSLA identity instead of the integer _id.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        private byte[] _registroVersao;
        /// <summary>
        /// Raised automatically by the SisLitNaoConformidadeCodigo setter each time that code
        /// changes. Nothing in this class clears it.
        /// </summary>
        private bool _codigoConsultaNaoConformidadeSisLitAlterado;
        private Guid _rTLaudoGeralId = Guid.Empty;
        private Guid _inspetorLaudoGeralId = Guid.Empty;
        private bool _csvRegistradoSerpro;
        private SmartDate _csvRegistradoSerproDataHora = new SmartDate(false);
        private bool _csvAssinadoSerpro;
        private SmartDate _csvAssinadoSerproDataHora = new SmartDate(false);
        private bool _enviadoOtimiza;
        private SmartDate _enviadoOtimizaDataHora = new SmartDate(false);
        private bool _pdfCsvSerproBaixado;
        private string _numeroCsvSerpro = string.Empty;
        private string _statusCsvSerpro = string.Empty;
        private Guid _csvPdfStorageId = Guid.Empty;
        private string _csvPdfArquivoNome = string.Empty;
        private Guid _sisLitLaudoPdfStorageId = Guid.Empty;
        private string _sisLitLaudoPdfStorageNome = string.Empty;
        /// <summary>
        /// Stored in the CertificadoNumeroDetran column. FetchObject and both parameter builders
        /// map it under that column name, not under the field name.
        /// </summary>
        private long _certificadoNumero;
        private string _sislitCodigoInspecao = string.Empty;
        private long _sislitNumeroCiv;
        private long _sislitNumeroCipp;
        private long _sislitNumeroCivAnterior;
        private long _sislitNumeroCippAnterior;
        private long _sislitNumeroSelo;
        private long _sislitNumeroPlacaInspecao;
        private string _sislitNumeroRelatorioInspecao = string.Empty;
        private bool _sislitBoletoEmitido;
        private int _certificadoDigitoVerificador;
        private Guid _certificadoPdfStorageId = Guid.Empty;
        private string _certificadoPdfArquivoNome = string.Empty;
        private bool _certificadoPdfBaixado;
        private Guid _certificadoOtimizaId = Guid.Empty;
        private long _sislitNumeroCertificadoAnterior;
        /// <summary>
        /// When true, the three "Anterior" string properties show "1ª INSP" instead of their
        /// numbers. The PrimeiraInspecao setter zeroes those numbers.
        /// </summary>
        private bool _primeiraInspecao = false;
        private Guid _sislitBoletoStorageId = Guid.Empty;
        private string _sislitBoletoStorageNome = string.Empty;
        private long _sislitBoletoNumero;
        private Guid _sislitAutenticadorStorageId = Guid.Empty;
        private string _sislitAutenticadorNome = string.Empty;
        private string _sisLitLaudoId = string.Empty;
        private bool _biometriaPendente;
        private bool _csvCorrigido;
        private int _csvCorrigidoQuantidade;
        private SmartDate _csvCorrigidoDataHora = new SmartDate(false);
        /// <summary>
        /// Working state for ProcessarEmissaoCsv. It is loaded with NaoConformidadeList.Get(Id)
        /// just before the request is built and is not persisted.
        /// </summary>
        private NaoConformidadeList naoConformidadeList;
        /// <summary>
        /// The flattened list sent as request.NaoConformidades. ProcessarEmissaoCsv must create it
        /// before IncluirItemNaoConformidade runs, because the Incluir* helpers scan and append to
        /// it without a null check.
        /// </summary>
        private List<EmitirCsvSolicitacaoNaoConformidade> solicitacaoNaoConformidadeList;

        #endregion

        #region " Propriedades "

        public override string HistoryLogObjectName
        {
            get
            {
                return "InspecaoSivWin";
            }
        }

        /// <summary>
        /// Read-only. The value can only come from the creation or fetch criteria, so a caller
        /// cannot switch expiry behaviour after loading.
        /// </summary>
        public bool ServicoDravolin
        {
            get
            {
                return _servicoDravolin;
            }
        }

        [DataObjectField(true, true)]
        [NotNotifyPropertyChange]
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Setter pattern used by most properties below: compare with the stored value, assign only
        /// on a real change, then call PropertyHasChanged with the property name. Setting the same
        /// value therefore does not mark the object dirty.
        /// </summary>
        [NotNotifyPropertyChange]
        public int ServicoId
        {
            get
            {
                return _servicoId;
            }
            set
            {
                if (!_servicoId.Equals(value))
                {
                    _servicoId = value;
                    PropertyHasChanged("ServicoId");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int ProcessoId
        {
            get
            {
                return _processoId;
            }
            set
            {
                if (!_processoId.Equals(value))
                {
                    _processoId = value;
                    PropertyHasChanged("ProcessoId");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int InspecaoSubstituidaId
        {
            get
            {
                return _inspecaoSubstituidaId;
            }
            set
            {
                if (!_inspecaoSubstituidaId.Equals(value))
                {
                    _inspecaoSubstituidaId = value;
                    PropertyHasChanged("InspecaoSubstituidaId");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid UgcCsvId
        {
            get
            {
                return _ugcCsvId;
            }
            set
            {
                if (!_ugcCsvId.Equals(value))
                {
                    _ugcCsvId = value;
                    PropertyHasChanged("UgcCsvId");
                }
            }
        }

        /// <summary>
        /// Public setter for the link id that the Portal calls also update by ref. A value set here
        /// is overwritten by the next web-service call that returns a new one.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid AcessoLinkId
        {
            get
            {
                return _acessoLinkId;
            }
            set
            {
                if (_acessoLinkId != value)
                {
                    _acessoLinkId = value;
                    PropertyHasChanged("AcessoLinkId");
                }
            }
        }

        public bool FotosAcessibilidadeEnviadasUgc
        {
            get
            {
                return _fotosAcessibilidadeEnviadasUgc;
            }
            set
            {
                if (_fotosAcessibilidadeEnviadasUgc != value)
                {
                    _fotosAcessibilidadeEnviadasUgc = value;
                    PropertyHasChanged("FotosAcessibilidadeEnviadasUgc");
                }
            }
        }

        /// <summary>
        /// Filled by CriarCsvUgc from the remote response. A value of 0 makes
        /// DravolinCsvNumeroFormatado and DravolinCsvNumeroString return an empty string, and
        /// LaudoNumeroFormatado then falls back to the SisLit number.
        /// </summary>
        public int DravolinCsvNumero
        {
            get
            {
                return _dravolinCsvNumero;
            }
            set
            {
                if (!_dravolinCsvNumero.Equals(value))
                {
                    _dravolinCsvNumero = value;
                    PropertyHasChanged("DravolinCsvNumero");
                }
            }
        }

        /// <summary>
        /// Stored as a byte. CriarCsvUgc converts the remote check digit with Convert.ToByte, which
        /// throws OverflowException for values outside 0 to 255.
        /// </summary>
        public byte DravolinCsvDigitoVerificador
        {
            get
            {
                return _dravolinCsvDigitoVerificador;
            }
            set
            {
                if (!_dravolinCsvDigitoVerificador.Equals(value))
                {
                    _dravolinCsvDigitoVerificador = value;
                    PropertyHasChanged("DravolinCsvDigitoVerificador");
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime AberturaDataHora
        {
            get
            {
                // Returns the underlying DateTime. An empty SmartDate yields its sentinel value
                // rather than a null.
                return _aberturaDataHora.Date;
            }
            set
            {
                // Replacing the SmartDate through new SmartDate(value) takes that constructor's
                // empty convention, not the one this field started with.
                if (!_aberturaDataHora.Date.Equals(value))
                {
                    _aberturaDataHora = new SmartDate(value);
                    PropertyHasChanged("AberturaDataHora");
                    // Both the DateTime and text views are notified, so anything bound to either
                    // one refreshes after a change made through the other.
                    PropertyHasChanged("AberturaDataHoraString");
                }
            }
        }

        public string AberturaDataHoraString
        {
            get
            {
                return _aberturaDataHora.Text;
            }
            set
            {
                // Null text is turned into an empty string before it is compared or parsed, so the
                // SmartDate text setter never receives null.
                if (value == null) { value = string.Empty; }
                if (!_aberturaDataHora.Equals(value))
                {
                    // Assigns Text on the stored struct field itself, so the text is parsed into
                    // the existing SmartDate and keeps its empty convention.
                    _aberturaDataHora.Text = value;
                    PropertyHasChanged("AberturaDataHora");
                    PropertyHasChanged("AberturaDataHoraString");
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime InspecaoVencimentoData
        {
            get
            {
                return _inspecaoVencimentoData.Date;
            }
            set
            {
                if (!_inspecaoVencimentoData.Date.Equals(value))
                {
                    _inspecaoVencimentoData = new SmartDate(value);
                    PropertyHasChanged("InspecaoVencimentoData");
                    PropertyHasChanged("InspecaoVencimentoDataString");
                }
            }
        }

        /// <summary>
        /// This setter and the two after it call Equals on the stored string and do not turn null
        /// into an empty string first.
        /// </summary>
        public string SisLitServidorOrigem
        {
            get { return _sisLitServidorOrigem; }
            set
            {
                if (!_sisLitServidorOrigem.Equals(value))
                {
                    _sisLitServidorOrigem = value;
                    PropertyHasChanged("SisLitServidorOrigem");
                }
            }
        }

        public string SisLitLaudoURLCaminhoRelativo
        {
            get { return _sisLitLaudoURLCaminhoRelativo; }
            set
            {
                if (!_sisLitLaudoURLCaminhoRelativo.Equals(value))
                {
                    _sisLitLaudoURLCaminhoRelativo = value;
                    PropertyHasChanged("SisLitLaudoURLCaminhoRelativo");
                }
            }
        }

        public string SisLitNomeArquivoLaudo
        {
            get { return _sisLitNomeArquivoLaudo; }
            set
            {
                if (!_sisLitNomeArquivoLaudo.Equals(value))
                {
                    _sisLitNomeArquivoLaudo = value;
                    PropertyHasChanged("SisLitNomeArquivoLaudo");
                }
            }
        }

        public string InspecaoVencimentoDataString
        {
            get
            {
                // The check covers both MaxValue and MinValue because this field starts as
                // empty-as-max while values set through the DateTime setter may use the other
                // convention. Either sentinel shows as an empty string instead of a far-off date.
                if (_inspecaoVencimentoData.Date == DateTime.MaxValue || _inspecaoVencimentoData.Date == DateTime.MinValue)
                {
                    return string.Empty;
                }
                return _inspecaoVencimentoData.Text;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_inspecaoVencimentoData.Equals(value))
                {
                    _inspecaoVencimentoData.Text = value;
                    PropertyHasChanged("InspecaoVencimentoData");
                    PropertyHasChanged("InspecaoVencimentoDataString");
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime InspecaoEmissaoDataHora
        {
            get
            {
                return _inspecaoEmissaoDataHora.Date;
            }
            set
            {
                if (!_inspecaoEmissaoDataHora.Date.Equals(value))
                {
                    _inspecaoEmissaoDataHora = new SmartDate(value);
                    PropertyHasChanged("InspecaoEmissaoDataHora");
                    PropertyHasChanged("InspecaoEmissaoDataHoraString");
                }
            }
        }

        /// <summary>
        /// Text view of the issue time. AtualizarDatasDocumento writes the field directly, so
        /// changes made there do not raise notifications for either issue-time property.
        /// </summary>
        public string InspecaoEmissaoDataHoraString
        {
            get
            {
                return _inspecaoEmissaoDataHora.Text;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_inspecaoEmissaoDataHora.Equals(value))
                {
                    _inspecaoEmissaoDataHora.Text = value;
                    PropertyHasChanged("InspecaoEmissaoDataHora");
                    PropertyHasChanged("InspecaoEmissaoDataHoraString");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int UsuarioId
        {
            get
            {
                return _usuarioId;
            }
            set
            {
                if (!_usuarioId.Equals(value))
                {
                    _usuarioId = value;
                    PropertyHasChanged("UsuarioId");
                }
            }
        }

        /// <summary>
        /// String setters like this one turn null into an empty string, so the field is never null
        /// and the Equals call on it is always valid. AddCommonRules limits this value to 14
        /// characters.
        /// </summary>
        public string UsuarioCpf
        {
            get
            {
                return _usuarioCpf;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_usuarioCpf.Equals(value))
                {
                    _usuarioCpf = value;
                    PropertyHasChanged("UsuarioCpf");
                }
            }
        }

        public string UsuarioNome
        {
            get
            {
                return _usuarioNome;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_usuarioNome.Equals(value))
                {
                    _usuarioNome = value;
                    PropertyHasChanged("UsuarioNome");
                }
            }
        }

        /// <summary>
        /// Equals on the enum compares values. Setting the current value again causes no
        /// PropertyHasChanged call.
        /// </summary>
        public SituacaoVeiculoInspecao SituacaoVeiculo
        {
            get
            {
                return _situacaoVeiculo;
            }
            set
            {
                if (!_situacaoVeiculo.Equals(value))
                {
                    _situacaoVeiculo = value;
                    PropertyHasChanged("SituacaoVeiculo");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string LaudoNumeroFormatado
        {
            get
            {
                // The Dravolin number wins whenever it is positive. Example: number 12345 with
                // check digit 7 gives "000012345-07" (nine digits, a dash, two digits).
                if (this._dravolinCsvNumero > 0)
                {
                    return string.Format("{0}-{1}",
                      this._dravolinCsvNumero.ToString().PadLeft(9, '0'),
                      this._dravolinCsvDigitoVerificador.ToString().PadLeft(2, '0'));
                }
                else if (this._sisLitDocumentoProjetoNumero > 0)
                {
                    // Used only when there is no Dravolin number. Example: SisLit number 987 with
                    // check digit 3 gives "000000987-03".
                    return string.Format("{0}-{1}",
                       this._sisLitDocumentoProjetoNumero.ToString().PadLeft(9, '0'),
                       this._sisLitDocumentoProjetoDigitoVerificador.ToString().PadLeft(2, '0'));
                }
                // Returned when neither number is positive, which includes a new inspection before
                // any remote number is assigned.
                return "NI";
            }
        }


        [NotNotifyPropertyChange]
        public bool VeiculoAprovado
        {
            get
            {
                // Any situation other than Reprovado counts as approved, including the enum's
                // default value on a new object.
                return (_situacaoVeiculo != SituacaoVeiculoInspecao.Reprovado);
            }
            set
            {
                // Setting true stores Aprovado and setting false stores Reprovado, so this
                // property and VeiculoReprovado are always opposite views of the same field.
                if (value)
                {
                    SituacaoVeiculo = SituacaoVeiculoInspecao.Aprovado;
                }
                else
                {
                    SituacaoVeiculo = SituacaoVeiculoInspecao.Reprovado;
                }
            }
        }

        [NotNotifyPropertyChange]
        public bool VeiculoReprovado
        {
            get
            {
                return (_situacaoVeiculo == SituacaoVeiculoInspecao.Reprovado);
            }
            set
            {
                // Setting false here stores Aprovado, not some neutral value.
                if (value)
                {
                    SituacaoVeiculo = SituacaoVeiculoInspecao.Reprovado;
                }
                else
                {
                    SituacaoVeiculo = SituacaoVeiculoInspecao.Aprovado;
                }
            }
        }

        [NotNotifyPropertyChange]
        public StatusInspecao Status
        {
            get
            {
                // Reading Status can change it. An Aberta inspection becomes Vencida once the end
                // of its opening day has passed. Example: opened at 10:00 on day D, it is still
                // Aberta at 23:59:59.999 of D and Vencida after that.
                if (_status == StatusInspecao.Aberta)
                {
                    // Dravolin inspections always expire this way. The flag comes from the
                    // criteria, so the same row fetched with a false flag does not expire here.
                    if (this._servicoDravolin)
                    {
                        // Date.Date removes the time of day, then AddDays(1).AddMilliseconds(-1)
                        // gives the last millisecond of the opening day before comparing with
                        // InternalDateTime.Now.
                        if (this._aberturaDataHora.Date.Date.AddDays(1).AddMilliseconds(-1) < InternalDateTime.Now)
                        {
                            // The field is written directly without PropertyHasChanged, so this
                            // change alone does not mark the object dirty or raise a notification.
                            this._status = StatusInspecao.Vencida;
                        }
                    }
                    else if (ParametrosOperacionais.Instance.PermitirEmissaoCertificadosDetran)
                    {
                        Servico servico = Servico.GetServico(this._servicoId);
                        // A null Servico, or a service of any other type, leaves the status as it
                        // is.
                        if ((servico != null) && (servico.TipoServico == TipoServicoEnum.Certificado))
                        {
                            if (this._aberturaDataHora.Date.Date.AddDays(1).AddMilliseconds(-1) < InternalDateTime.Now)
                            {
                                this._status = StatusInspecao.Vencida;
                            }
                        }
                    }
                }
                return _status;
            }
            set
            {
                // Writing Status goes through PropertyHasChanged, unlike the direct field writes
                // made by the getter and by the workflow methods.
                if (!_status.Equals(value))
                {
                    _status = value;
                    PropertyHasChanged("Status");
                }
            }
        }

        public string StatusString
        {
            get
            {
                // A new, unsaved inspection shows no status text at all.
                if (IsNew)
                    return string.Empty;

                // Reads _status directly rather than Status, so building this text never applies
                // the time-based expiry rule.
                return ObterStatusString(_status, _inspecaoSubstituidaId);
            }
        }

        [NotNotifyPropertyChange]
        public DateTime ConcluidoDataHora
        {
            get
            {
                return _concluidoDataHora.Date;
            }
            set
            {
                if (!_concluidoDataHora.Date.Equals(value))
                {
                    _concluidoDataHora = new SmartDate(value);
                    PropertyHasChanged("ConcluidoDataHora");
                    PropertyHasChanged("ConcluidoDataHoraString");
                }
            }
        }

        public string ConcluidoDataHoraString
        {
            get
            {
                return _concluidoDataHora.Text;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_concluidoDataHora.Equals(value))
                {
                    _concluidoDataHora.Text = value;
                    PropertyHasChanged("ConcluidoDataHora");
                    PropertyHasChanged("ConcluidoDataHoraString");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int ConfirmadoDravolinId
        {
            get
            {
                return _confirmadoDravolinId;
            }
            set
            {
                if (!_confirmadoDravolinId.Equals(value))
                {
                    _confirmadoDravolinId = value;
                    PropertyHasChanged("ConfirmadoDravolinId");
                }
            }
        }

        public string ConfirmadoCpf
        {
            get
            {
                return _confirmadoCpf;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_confirmadoCpf.Equals(value))
                {
                    _confirmadoCpf = value;
                    PropertyHasChanged("ConfirmadoCpf");
                }
            }
        }

        /// <summary>
        /// The getter strips any mask and reapplies "###.###.###-##", so a value stored with or
        /// without punctuation shows the same way.
        /// </summary>
        public string ConfirmadoCpfFormatado
        {
            get
            {
                return MaskedString.RenderMask(MaskedString.RemoveMask(_confirmadoCpf), "###.###.###-##");
            }
            set
            {
                if (value == null) { value = string.Empty; }
                // The incoming text is compared before its mask is removed. A masked value that
                // matches the stored digits still counts as a change and re-notifies.
                if (!_confirmadoCpf.Equals(value))
                {
                    // Only the digits are stored. Only ConfirmadoCpf is notified, not this
                    // formatted view.
                    _confirmadoCpf = MaskedString.RemoveMask(value);
                    PropertyHasChanged("ConfirmadoCpf");
                }
            }
        }

        public string ConfirmadoNome
        {
            get
            {
                return _confirmadoNome;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_confirmadoNome.Equals(value))
                {
                    _confirmadoNome = value;
                    PropertyHasChanged("ConfirmadoNome");
                }
            }
        }

        public string ConfirmadoCrea
        {
            get
            {
                return _confirmadoCrea;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_confirmadoCrea.Equals(value))
                {
                    _confirmadoCrea = value;
                    PropertyHasChanged("ConfirmadoCrea");
                }
            }
        }

        public string CanceladoMotivo
        {
            get
            {
                return _canceladoMotivo;
            }
            set
            {
                if (value == null) { value = string.Empty; }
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
            get
            {
                return _canceladoDataHora.Date;
            }
            set
            {
                if (!_canceladoDataHora.Date.Equals(value))
                {
                    _canceladoDataHora = new SmartDate(value);
                    PropertyHasChanged("CanceladoDataHora");
                    PropertyHasChanged("CanceladoDataHoraString");
                }
            }
        }

        public string CanceladoDataHoraString
        {
            get
            {
                return _canceladoDataHora.Text;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_canceladoDataHora.Equals(value))
                {
                    _canceladoDataHora.Text = value;
                    PropertyHasChanged("CanceladoDataHora");
                    PropertyHasChanged("CanceladoDataHoraString");
                }
            }
        }

        [NotNotifyPropertyChange]
        public int CanceladoDravolinId
        {
            get
            {
                return _canceladoDravolinId;
            }
            set
            {
                if (!_canceladoDravolinId.Equals(value))
                {
                    _canceladoDravolinId = value;
                    PropertyHasChanged("CanceladoDravolinId");
                }
            }
        }

        public string CanceladoCpf
        {
            get
            {
                return _canceladoCpf;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_canceladoCpf.Equals(value))
                {
                    _canceladoCpf = value;
                    PropertyHasChanged("CanceladoCpf");
                }
            }
        }

        public string CanceladoNome
        {
            get
            {
                return _canceladoNome;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_canceladoNome.Equals(value))
                {
                    _canceladoNome = value;
                    PropertyHasChanged("CanceladoNome");
                }
            }
        }

        public string CanceladoCrea
        {
            get
            {
                return _canceladoCrea;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_canceladoCrea.Equals(value))
                {
                    _canceladoCrea = value;
                    PropertyHasChanged("CanceladoCrea");
                }
            }
        }

        public int SisLitDocumentoProjetoNumero
        {
            get
            {
                return _sisLitDocumentoProjetoNumero;
            }
            set
            {
                if (_sisLitDocumentoProjetoNumero != value)
                {
                    _sisLitDocumentoProjetoNumero = value;
                    PropertyHasChanged("SisLitDocumentoProjetoNumero");
                }
            }
        }

        /// <summary>
        /// Always formats, even when the number is 0. A new inspection gives "000000000-00" here,
        /// while LaudoNumeroFormatado would give "NI".
        /// </summary>
        public string SisLitDocumentoProjetoNumeroFormatado
        {
            get
            {
                return string.Format("{0}-{1}",
                    this._sisLitDocumentoProjetoNumero.ToString().PadLeft(9, '0'),
                    this._sisLitDocumentoProjetoDigitoVerificador.ToString().PadLeft(2, '0'));
            }
        }

        public int SisLitDocumentoProjetoDigitoVerificador
        {
            get
            {
                return _sisLitDocumentoProjetoDigitoVerificador;
            }
            set
            {
                if (_sisLitDocumentoProjetoDigitoVerificador != value)
                {
                    _sisLitDocumentoProjetoDigitoVerificador = value;
                    PropertyHasChanged("SisLitDocumentoProjetoDigitoVerificador");
                }
            }
        }

        public string SisLItNumeroDocumentoSelo
        {
            get
            {
                return _sisLItNumeroDocumentoSelo;
            }
            set
            {
                if (_sisLItNumeroDocumentoSelo != value)
                {
                    _sisLItNumeroDocumentoSelo = value;
                    PropertyHasChanged("SisLItNumeroDocumentoSelo");
                }
            }
        }

        /// <summary>
        /// Setting a new value here also sets CodigoConsultaNaoConformidadeSisLitAlterado to true,
        /// in that order.
        /// </summary>
        [NotNotifyPropertyChange]
        public string SisLitNaoConformidadeCodigo
        {
            get
            {
                return _sisLitNaoConformidadeCodigo;
            }
            set
            {
                if (_sisLitNaoConformidadeCodigo != value)
                {
                    _sisLitNaoConformidadeCodigo = value;
                    PropertyHasChanged("SisLitNaoConformidadeCodigo");
                    // Only ever set to true here. Any reset to false has to be done through the
                    // property setter by the caller.
                    this.CodigoConsultaNaoConformidadeSisLitAlterado = true;
                }
            }
        }

        public bool CodigoConsultaNaoConformidadeSisLitAlterado
        {
            get
            {
                return _codigoConsultaNaoConformidadeSisLitAlterado;
            }
            set
            {
                if (_codigoConsultaNaoConformidadeSisLitAlterado != value)
                {
                    _codigoConsultaNaoConformidadeSisLitAlterado = value;
                    PropertyHasChanged("CodigoConsultaNaoConformidadeSisLitAlterado");
                }
            }
        }

        public string EmitidoVersaoPonta
        {
            get
            {
                return _emitidoVersaoPonta;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_emitidoVersaoPonta.Equals(value))
                {
                    _emitidoVersaoPonta = value;
                    PropertyHasChanged("EmitidoVersaoPonta");
                }
            }
        }

        public string EmitidoVersaoBanco
        {
            get
            {
                return _emitidoVersaoBanco;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_emitidoVersaoBanco.Equals(value))
                {
                    _emitidoVersaoBanco = value;
                    PropertyHasChanged("EmitidoVersaoBanco");
                }
            }
        }

        /// <summary>
        /// Read-only to callers. The value only changes through FetchObject, ExecuteInsert or
        /// ExecuteUpdate.
        /// </summary>
        [NotNotifyPropertyChange]
        public byte[] RegistroVersao
        {
            get
            {
                return this._registroVersao;
            }
        }

        /// <summary>
        /// CSLA uses this value for object identity, so two instances with the same RegistroId
        /// compare as the same business object even if their integer Id differs.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }
        #endregion

        #region " Propriedades Adicionais "

        public bool Concluido
        {
            get
            {
                // True once a conclusion time has been set. The field's empty sentinel counts as
                // not concluded.
                return (!this._concluidoDataHora.IsEmpty);
            }
        }

        public bool CsvCorrecao
        {
            get
            {
                // An inspection that replaces another one has the old inspection's Id in
                // InspecaoSubstituidaId. Any positive value marks it as a correction, which
                // changes expiry rules, observations and emission behaviour.
                return this._inspecaoSubstituidaId > 0;
            }
        }

        public string DravolinCsvNumeroFormatado
        {
            get
            {
                // A zero number gives an empty string rather than zeros.
                if (this._dravolinCsvNumero == 0)
                    return string.Empty;

                // Eight-digit padding here, unlike the nine digits in LaudoNumeroFormatado.
                // Example: number 12345 with check digit 7 gives "00012345-07/" followed by the
                // four-digit year of the opening date.
                return string.Format("{0}-{1}/{2}",
                  this._dravolinCsvNumero.ToString().PadLeft(8, '0'),
                  this._dravolinCsvDigitoVerificador.ToString().PadLeft(2, '0'),
                  this._aberturaDataHora.Date.Year.ToString());
            }
        }

        public string DravolinCsvNumeroString
        {
            get
            {
                if (this._dravolinCsvNumero == 0)
                    return string.Empty;

                // Number only, padded to eight digits, without check digit or year.
                return string.Format("{0}", this._dravolinCsvNumero.ToString().PadLeft(8, '0'));
            }
        }

        public bool VideosValidados
        {
            get
            {
                return _videosValidados;
            }
            set
            {
                if (!_videosValidados.Equals(value))
                {
                    _videosValidados = value;
                    PropertyHasChanged("VideosValidados");
                }
            }
        }

        public DateTime VideosValidadosDataHora
        {
            get
            {
                return _videosValidadosDataHora.Date;
            }
            set
            {
                if (!_videosValidadosDataHora.Date.Equals(value))
                {
                    // Sets Date on the stored SmartDate instead of replacing it, so this field
                    // keeps its empty-as-min convention.
                    _videosValidadosDataHora.Date = value;
                    PropertyHasChanged("VideosValidadosDataHora");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid VideosValidadosUsuarioId
        {
            get
            {
                return _videosValidadosUsuarioId;
            }
            set
            {
                if (!_videosValidadosUsuarioId.Equals(value))
                {
                    _videosValidadosUsuarioId = value;
                    PropertyHasChanged("VideosValidadosUsuarioId");
                }
            }
        }

        public string DravolinCsvDigitoVerificadorString
        {
            get
            {
                // Always two characters. Example: check digit 7 gives "07" and 0 gives "00".
                return this._dravolinCsvDigitoVerificador.ToString().PadLeft(2, '0');
            }
        }

        [NotNotifyPropertyChange]
        public System.Guid RegistroId
        {
            get { return this._registroId; }
        }

        [NotNotifyPropertyChange]
        public Guid RTLaudoGeralId
        {
            get
            {
                return _rTLaudoGeralId;
            }
            set
            {
                if (!_rTLaudoGeralId.Equals(value))
                {
                    _rTLaudoGeralId = value;
                    PropertyHasChanged("RTLaudoGeralId");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid InspetorLaudoGeralId
        {
            get
            {
                return _inspetorLaudoGeralId;
            }
            set
            {
                if (!_inspetorLaudoGeralId.Equals(value))
                {
                    _inspetorLaudoGeralId = value;
                    PropertyHasChanged("InspetorLaudoGeralId");
                }
            }
        }

        /// <summary>
        /// These flag and timestamp setters assign and notify on every call, even when the value is
        /// unchanged, so any assignment marks the object dirty.
        /// </summary>
        public bool CsvRegistradoSerpro
        {
            get
            {
                return _csvRegistradoSerpro;
            }
            set
            {
                _csvRegistradoSerpro = value;
                PropertyHasChanged("CsvRegistradoSerpro");
            }
        }

        public SmartDate CsvRegistradoSerproDataHora
        {
            get
            {
                return _csvRegistradoSerproDataHora;
            }
            set
            {
                _csvRegistradoSerproDataHora = value;
                PropertyHasChanged("CsvRegistradoSerproDataHora");
            }
        }

        public bool CsvAssinadoSerpro
        {
            get
            {
                return _csvAssinadoSerpro;
            }
            set
            {
                _csvAssinadoSerpro = value;
                PropertyHasChanged("CsvAssinadoSerpro");
            }
        }

        public SmartDate CsvAssinadoSerproDataHora
        {
            get
            {
                return _csvAssinadoSerproDataHora;
            }
            set
            {
                _csvAssinadoSerproDataHora = value;
                PropertyHasChanged("CsvAssinadoSerproDataHora");
            }
        }

        public bool EnviadoOtimiza
        {
            get
            {
                return _enviadoOtimiza;
            }
            set
            {
                _enviadoOtimiza = value;
                PropertyHasChanged("EnviadoOtimiza");
            }
        }

        public SmartDate EnviadoOtimizaDataHora
        {
            get
            {
                return _enviadoOtimizaDataHora;
            }
            set
            {
                _enviadoOtimizaDataHora = value;
                PropertyHasChanged("EnviadoOtimizaDataHora");
            }
        }

        public string NumeroCsvSerpro
        {
            get
            {
                return _numeroCsvSerpro;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_numeroCsvSerpro.Equals(value))
                {
                    _numeroCsvSerpro = value;
                    PropertyHasChanged("NumeroCsvSerpro");
                }
            }
        }

        public string StatusCsvSerpro
        {
            get
            {
                return _statusCsvSerpro;
            }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_statusCsvSerpro.Equals(value))
                {
                    _statusCsvSerpro = value;
                    PropertyHasChanged("StatusCsvSerpro");
                }
            }
        }

        [NotNotifyPropertyChange]
        public CsvStatusSerproEnum StatusCsvSerproEnum
        {
            get
            {
                // The enum is derived from the stored string code each time. The setter goes back
                // through StatusCsvSerpro, so the string stays the single stored value.
                return CsvStatusSerproListValue.GetEnum(_statusCsvSerpro);
            }
            set
            {
                StatusCsvSerpro = CsvStatusSerproListValue.GetCodigo(value);
            }
        }

        public string StatusCsvSerproString
        {
            get
            {
                // CONSUMIDO and EMITIDO both show as "Emitido", and NAO_CONFIRMADO shows as blank.
                if (StatusCsvSerproEnum == CsvStatusSerproEnum.CANCELADO)
                {
                    return "Cancelado";
                }
                else if (StatusCsvSerproEnum == CsvStatusSerproEnum.CONSUMIDO || StatusCsvSerproEnum == CsvStatusSerproEnum.EMITIDO)
                {
                    return "Emitido";
                }
                else if (StatusCsvSerproEnum == CsvStatusSerproEnum.NAO_CONFIRMADO)
                {
                    return string.Empty;
                }
                else if (StatusCsvSerproEnum == CsvStatusSerproEnum.NAO_EMITIDO)
                {
                    return "Não Assinado";
                }
                else if (StatusCsvSerproEnum == CsvStatusSerproEnum.DESISTIDO)
                {
                    return "Desistido";
                }
                else if (StatusCsvSerproEnum == CsvStatusSerproEnum.REAVALIADO)
                {
                    return "Reavaliado";
                }
                else
                    return string.IsNullOrEmpty(_statusCsvSerpro) ? "Não Registrado" : string.Empty;
            }
        }

        public string NumeroCsvSeproFormatado
        {
            get
            {
                // With no number yet, this shows zeros followed by the current year, so the
                // display keeps the same shape as a real number.
                if (string.IsNullOrEmpty(_numeroCsvSerpro))
                {
                    return string.Format("000000000-00/{0}", InternalDateTime.Now.Year);
                }
                else
                {
                    // Any stored punctuation is removed and the "#########-##/####" mask is
                    // applied: nine digits, two check digits, then four digits.
                    return Otimiza.MaskedString.RenderMask(Otimiza.MaskedString.RemoveMask(_numeroCsvSerpro), "#########-##/####");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid CsvPdfStorageId
        {
            get
            {
                return _csvPdfStorageId;
            }
            set
            {
                if (!_csvPdfStorageId.Equals(value))
                {
                    _csvPdfStorageId = value;
                    PropertyHasChanged("CsvPdfStorageId");
                }
            }
        }

        public string CsvPdfArquivoNome
        {
            get
            {
                return _csvPdfArquivoNome;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_csvPdfArquivoNome.Equals(value))
                {
                    _csvPdfArquivoNome = value;
                    PropertyHasChanged("CsvPdfArquivoNome");
                }
            }
        }

        public bool PdfCsvSerproBaixado
        {
            get
            {
                return _pdfCsvSerproBaixado;
            }
            set
            {
                if (!_pdfCsvSerproBaixado.Equals(value))
                {
                    _pdfCsvSerproBaixado = value;
                    PropertyHasChanged("PdfCsvSerproBaixado");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid SisLitLaudoPdfStorageId
        {
            get
            {
                return _sisLitLaudoPdfStorageId;
            }
            set
            {
                if (!_sisLitLaudoPdfStorageId.Equals(value))
                {
                    _sisLitLaudoPdfStorageId = value;
                    PropertyHasChanged("SisLitLaudoPdfStorageId");
                }
            }
        }

        public string SisLitLaudoPdfStorageNome
        {
            get
            {
                return _sisLitLaudoPdfStorageNome;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_sisLitLaudoPdfStorageNome.Equals(value))
                {
                    _sisLitLaudoPdfStorageNome = value;
                    PropertyHasChanged("SisLitLaudoPdfStorageNome");
                }
            }
        }

        public long CertificadoNumero
        {
            get
            {
                return _certificadoNumero;
            }
            set
            {
                if (!_certificadoNumero.Equals(value))
                {
                    _certificadoNumero = value;
                    PropertyHasChanged("CertificadoNumero");
                }
            }
        }

        [DisplayName("TFGLP - Código Inspeção")]
        public string SislitCodigoInspecao
        {
            get { return _sislitCodigoInspecao; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_sislitCodigoInspecao.Equals(value))
                {
                    _sislitCodigoInspecao = value;
                    PropertyHasChanged("SislitCodigoInspecao");
                }
            }
        }

        [DisplayName("TFGLP - Número CIV")]
        public long SislitNumeroCiv
        {
            get
            {
                return _sislitNumeroCiv;
            }
            set
            {
                if (!_sislitNumeroCiv.Equals(value))
                {
                    _sislitNumeroCiv = value;
                    PropertyHasChanged("SislitNumeroCiv");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string SislitNumeroCivString
        {
            get
            {
                if (_sislitNumeroCiv == 0) {  return string.Empty; }
                return _sislitNumeroCiv.ToString();
            }
            set
            {
                // An empty string resets the number to 0 and always notifies, even if it was
                // already 0.
                if (value == string.Empty)
                {
                    _sislitNumeroCiv = 0;
                    PropertyHasChanged("SislitNumeroCiv");
                    return;
                }
                // The comparison uses the number's text form, so input with leading zeros counts
                // as a change. Convert.ToInt64 throws FormatException for non-numeric text and
                // returns 0 for null.
                if (!_sislitNumeroCiv.ToString().Equals(value))
                {
                    _sislitNumeroCiv = Convert.ToInt64(value);
                    PropertyHasChanged("SislitNumeroCiv");
                }
            }
        }

        [DisplayName("TFGLP - Número CIPP")]
        public long SislitNumeroCipp
        {
            get
            {
                return _sislitNumeroCipp;
            }
            set
            {
                if (!_sislitNumeroCipp.Equals(value))
                {
                    _sislitNumeroCipp = value;
                    PropertyHasChanged("SislitNumeroCipp");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string SislitNumeroCippString
        {
            get
            {
                if (_sislitNumeroCipp == 0) { return string.Empty; }
                return _sislitNumeroCipp.ToString();
            }
            set
            {
                if (value == string.Empty)
                {
                    _sislitNumeroCipp = 0;
                    PropertyHasChanged("SislitNumeroCipp");
                    return;
                }
                if (!_sislitNumeroCipp.ToString().Equals(value))
                {
                    _sislitNumeroCipp = Convert.ToInt64(value);
                    PropertyHasChanged("SislitNumeroCipp");
                }
            }
        }

        [DisplayName("TFGLP - Número CIV Anterior")]
        public long SislitNumeroCivAnterior
        {
            get
            {
                return _sislitNumeroCivAnterior;
            }
            set
            {
                if (!_sislitNumeroCivAnterior.Equals(value))
                {
                    _sislitNumeroCivAnterior = value;
                    PropertyHasChanged("SislitNumeroCivAnterior");
                }
            }
        }

        [DisplayName("TFGLP - Número CIPP Anterior")]
        public long SislitNumeroCippAnterior
        {
            get
            {
                return _sislitNumeroCippAnterior;
            }
            set
            {
                if (!_sislitNumeroCippAnterior.Equals(value))
                {
                    _sislitNumeroCippAnterior = value;
                    PropertyHasChanged("SislitNumeroCippAnterior");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string SislitNumeroCivAnteriorString
        {
            get
            {
                // The "1ª INSP" marker takes precedence over any stored number. The setter still
                // writes the number itself.
                if (_primeiraInspecao)
                    return "1ª INSP";

                // Zero shows as blank, and the setter maps blank back to zero.
                if (_sislitNumeroCivAnterior == 0) { return string.Empty; }

                return _sislitNumeroCivAnterior.ToString();
            }
            set
            {
                if (value == string.Empty)
                {
                    _sislitNumeroCivAnterior = 0;
                    PropertyHasChanged("SislitNumeroCivAnterior");
                    return;
                }
                if (!_sislitNumeroCivAnterior.ToString().Equals(value))
                {
                    _sislitNumeroCivAnterior = Convert.ToInt64(value);
                    PropertyHasChanged("SislitNumeroCivAnterior");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string SislitNumeroCippAnteriorString
        {
            get
            {
                if (_primeiraInspecao)
                    return "1ª INSP";

                if (_sislitNumeroCippAnterior == 0) { return string.Empty; }

                return _sislitNumeroCippAnterior.ToString();
            }
            set
            {
                if (value == string.Empty)
                {
                    _sislitNumeroCippAnterior = 0;
                    PropertyHasChanged("SislitNumeroCippAnterior");
                    return;
                }
                if (!_sislitNumeroCippAnterior.ToString().Equals(value))
                {
                    _sislitNumeroCippAnterior = Convert.ToInt64(value);
                    PropertyHasChanged("SislitNumeroCippAnterior");
                }
            }
        }

        [DisplayName("TFGLP - Número Selo")]
        public long SislitNumeroSelo
        {
            get
            {
                return _sislitNumeroSelo;
            }
            set
            {
                if (!_sislitNumeroSelo.Equals(value))
                {
                    _sislitNumeroSelo = value;
                    PropertyHasChanged("SislitNumeroSelo");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string SislitNumeroSeloString
        {
            get
            {
                if (_sislitNumeroSelo == 0) { return string.Empty; }
                return _sislitNumeroSelo.ToString();
            }
            set
            {
                if (value == string.Empty)
                {
                    _sislitNumeroSelo = 0;
                    PropertyHasChanged("SislitNumeroSelo");
                    return;
                }
                if (!_sislitNumeroSelo.ToString().Equals(value))
                {
                    _sislitNumeroSelo = Convert.ToInt64(value);
                    PropertyHasChanged("SislitNumeroSelo");
                }
            }
        }

        [DisplayName("TFGLP - Número Placa Inspeção")]
        public long SislitNumeroPlacaInspecao
        {
            get
            {
                return _sislitNumeroPlacaInspecao;
            }
            set
            {
                if (!_sislitNumeroPlacaInspecao.Equals(value))
                {
                    _sislitNumeroPlacaInspecao = value;
                    PropertyHasChanged("SislitNumeroPlacaInspecao");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string SislitNumeroPlacaInspecaoString
        {
            get
            {
                if (_sislitNumeroPlacaInspecao == 0) { return string.Empty; }
                return _sislitNumeroPlacaInspecao.ToString();
            }
            set
            {
                if (value == string.Empty)
                {
                    _sislitNumeroPlacaInspecao = 0;
                    PropertyHasChanged("SislitNumeroPlacaInspecao");
                    return;
                }
                if (!_sislitNumeroPlacaInspecao.ToString().Equals(value))
                {
                    _sislitNumeroPlacaInspecao = Convert.ToInt64(value);
                    PropertyHasChanged("SislitNumeroPlacaInspecao");
                }
            }
        }

        public string SislitNumeroRelatorioInspecao
        {
            get
            {
                return _sislitNumeroRelatorioInspecao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_sislitNumeroRelatorioInspecao.Equals(value))
                {
                    _sislitNumeroRelatorioInspecao = value;
                    PropertyHasChanged("SislitNumeroRelatorioInspecao");
                }
            }
        }

        public bool SislitBoletoEmitido
        {
            get
            {
                return _sislitBoletoEmitido;
            }
            set
            {
                if (!_sislitBoletoEmitido.Equals(value))
                {
                    _sislitBoletoEmitido = value;
                    PropertyHasChanged("SislitBoletoEmitido");
                }
            }
        }

        public int CertificadoDigitoVerificador
        {
            get
            {
                return _certificadoDigitoVerificador;
            }
            set
            {
                if (!_certificadoDigitoVerificador.Equals(value))
                {
                    _certificadoDigitoVerificador = value;
                    PropertyHasChanged("CertificadoDigitoVerificador");
                }
            }
        }

        public string CertificadoNumeroFormatado
        {
            get
            {
                return string.Format("{0}-{1}",
                    this.CertificadoNumero.ToString().PadLeft(9, '0'),
                    this.CertificadoDigitoVerificador.ToString().PadLeft(2, '0'));
            }

        }

        [NotNotifyPropertyChange]
        public Guid CertificadoPdfStorageId
        {
            get
            {
                return _certificadoPdfStorageId;
            }
            set
            {
                if (!_certificadoPdfStorageId.Equals(value))
                {
                    _certificadoPdfStorageId = value;
                    PropertyHasChanged("CertificadoPdfStorageId");
                }
            }
        }

        public string CertificadoPdfArquivoNome
        {
            get
            {
                return _certificadoPdfArquivoNome;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_certificadoPdfArquivoNome.Equals(value))
                {
                    _certificadoPdfArquivoNome = value;
                    PropertyHasChanged("CertificadoPdfArquivoNome");
                }
            }
        }

        public bool CertificadoPdfBaixado
        {
            get
            {
                return _certificadoPdfBaixado;
            }
            set
            {
                if (!_certificadoPdfBaixado.Equals(value))
                {
                    _certificadoPdfBaixado = value;
                    PropertyHasChanged("CertificadoPdfBaixado");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid CertificadoOtimizaId
        {
            get
            {
                return _certificadoOtimizaId;
            }
            set
            {
                if (!_certificadoOtimizaId.Equals(value))
                {
                    _certificadoOtimizaId = value;
                    PropertyHasChanged("CertificadoOtimizaId");
                }
            }
        }

        public long SisLitNumeroCertificadoAnterior
        {
            get
            {
                return _sislitNumeroCertificadoAnterior;
            }
            set
            {
                if (!_sislitNumeroCertificadoAnterior.Equals(value))
                {
                    _sislitNumeroCertificadoAnterior = value;
                    PropertyHasChanged("SisLitNumeroCertificadoAnterior");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string SisLitNumeroCertificadoAnteriorString
        {
            get
            {
                if (_primeiraInspecao)
                    return "1ª INSP";

                if (_sislitNumeroCertificadoAnterior == 0) { return string.Empty; }
                return _sislitNumeroCertificadoAnterior.ToString();
            }
            set
            {
                if (value == string.Empty)
                {
                    _sislitNumeroCertificadoAnterior = 0;
                    PropertyHasChanged("SisLitNumeroCertificadoAnterior");
                    return;
                }
                if (!_sislitNumeroCertificadoAnterior.ToString().Equals(value))
                {
                    _sislitNumeroCertificadoAnterior = Convert.ToInt64(value);
                    PropertyHasChanged("SisLitNumeroCertificadoAnterior");
                }
            }
        }

        [NotNotifyPropertyChange]
        public bool PrimeiraInspecao
        {
            get
            {
                return _primeiraInspecao;
            }
            set
            {
                if (!_primeiraInspecao.Equals(value))
                {
                    _primeiraInspecao = value;
                    PropertyHasChanged("PrimeiraInspecao");
                }

                // Only a true value clears the three previous numbers. They are written through
                // their fields, so no change notification is raised for them. Setting false leaves
                // them at 0.
                if (_primeiraInspecao)
                    _sislitNumeroCertificadoAnterior = _sislitNumeroCippAnterior = _sislitNumeroCivAnterior = 0;
            }
        }

        [DisplayName("TFGLP - Primeira Inspeção")]
        public string PrimeiraInspecaoString
        {
            get { return _primeiraInspecao ? "Sim" : "Não"; }
        }

        [NotNotifyPropertyChange]
        public Guid SislitBoletoStorageId
        {
            get
            {
                return _sislitBoletoStorageId;
            }
            set
            {
                if (!_sislitBoletoStorageId.Equals(value))
                {
                    _sislitBoletoStorageId = value;
                    PropertyHasChanged("SislitBoletoStorageId");
                }
            }
        }

        public string SislitBoletoStorageNome
        {
            get
            {
                return _sislitBoletoStorageNome;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_sislitBoletoStorageNome.Equals(value))
                {
                    _sislitBoletoStorageNome = value;
                    PropertyHasChanged("SislitBoletoStorageNome");
                }
            }
        }

        public long SislitBoletoNumero
        {
            get
            {
                return _sislitBoletoNumero;
            }
            set
            {
                if (!_sislitBoletoNumero.Equals(value))
                {
                    _sislitBoletoNumero = value;
                    PropertyHasChanged("SislitBoletoNumero");
                }
            }
        }

        public string SisLitBoletoNumeroString
        {
            get
            {
                // Always ten digits. Example: boleto number 1234 gives "0000001234", and 0 gives
                // ten zeros.
                return _sislitBoletoNumero.ToString().PadLeft(10, '0');
            }
        }

        [NotNotifyPropertyChange]
        public Guid SislitAutenticadorStorageId
        {
            get
            {
                return _sislitAutenticadorStorageId;
            }
            set
            {
                if (!_sislitAutenticadorStorageId.Equals(value))
                {
                    _sislitAutenticadorStorageId = value;
                    PropertyHasChanged("SislitAutenticadorStorageId");
                }
            }
        }

        public string SislitAutenticadorNome
        {
            get
            {
                return _sislitAutenticadorNome;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_sislitAutenticadorNome.Equals(value))
                {
                    _sislitAutenticadorNome = value;
                    PropertyHasChanged("SislitAutenticadorNome");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string SisLitLaudoId
        {
            get
            {
                return _sisLitLaudoId;
            }
            set
            {
                if (_sisLitLaudoId != value)
                {
                    _sisLitLaudoId = value;
                    PropertyHasChanged("SisLitLaudoId");
                }
            }
        }

        /// <summary>
        /// Stored and exchanged only through the fetch, insert and update parameters in this class.
        /// </summary>
        public bool BiometriaPendente
        {
            get
            {
                return _biometriaPendente;
            }
            set
            {
                if (!_biometriaPendente.Equals(value))
                {
                    _biometriaPendente = value;
                    PropertyHasChanged("BiometriaPendente");
                }
            }
        }

        public bool CsvCorrigido
        {
            get
            {
                return _csvCorrigido;
            }
            set
            {
                if (!_csvCorrigido.Equals(value))
                {
                    _csvCorrigido = value;
                    PropertyHasChanged("CsvCorrigido");
                }
            }
        }

        public int CsvCorrigidoQuantidade
        {
            get
            {
                return _csvCorrigidoQuantidade;
            }
            set
            {
                if (!_csvCorrigidoQuantidade.Equals(value))
                {
                    _csvCorrigidoQuantidade = value;
                    PropertyHasChanged("CsvCorrigidoQuantidade");
                }
            }
        }

        public DateTime CsvCorrigidoDataHora
        {
            get
            {
                return _csvCorrigidoDataHora.Date;
            }
            set
            {
                if (!_csvCorrigidoDataHora.Date.Equals(value))
                {
                    _csvCorrigidoDataHora = new SmartDate(value);
                    PropertyHasChanged("CsvCorrigidoDataHora");
                }
            }
        }

        /// <summary>
        /// Read-only text view. Changes go through CsvCorrigidoDataHora, which does not notify this
        /// name.
        /// </summary>
        public string CsvCorrigidoDataHoraString
        {
            get
            {
                return _csvCorrigidoDataHora.Text;
            }
        }
        #endregion

        #region " Regras de Negócio "

        /// <summary>
        /// CSLA calls this once per type to register rules. Common length limits are registered
        /// first, then the custom rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        private void AddCommonRules()
        {
            // Each rule checks a string property against its maximum length. CPF values allow 14
            // characters, enough for a masked CPF, names allow 50, and registration and version
            // strings allow 20.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("UsuarioCpf", 14));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("UsuarioNome", 50));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("ConfirmadoCpf", 14));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("ConfirmadoNome", 50));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("ConfirmadoCrea", 20));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("CanceladoCpf", 14));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("CanceladoNome", 50));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("CanceladoCrea", 20));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("EmitidoVersaoPonta", 20));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("EmitidoVersaoBanco", 20));
        }

        private void AddCustomRules()
        {
        }

        #endregion

        #region " Construtores "

        /// <summary>
        /// Private so that instances are created only through the static factories and the
        /// DataPortal.
        /// </summary>
        private Inspecao() { }

        #endregion

        #region " Maquinas de Estados  "

        public static Inspecao NewInspecao(int servicoId, string versaoAplicacao)
        {
            // The short overload marks the service as Dravolin and sets the due date to one second
            // before tomorrow's midnight, which is 23:59:59 today.
            return DataPortal.Create<Inspecao>(new CreateCriteria(servicoId, true, InternalDateTime.Now.Date.AddDays(1).AddSeconds(-1), versaoAplicacao));
        }

        public static Inspecao NewInspecao(int servicoId, DateTime dataVencimento, string versaoAplicacao)
        {
            // This overload marks the service as not Dravolin and uses the caller's due date as
            // given.
            return DataPortal.Create<Inspecao>(new CreateCriteria(servicoId, false, dataVencimento, versaoAplicacao));
        }

        public static Inspecao GetInspecao(int id, bool isServicoDravolin)
        {
            // The Dravolin flag travels in the criteria and ends up in _servicoDravolin, so
            // callers must pass the right flag to get the expiry behaviour of Status.
            return DataPortal.Fetch<Inspecao>(new Criteria(id, isServicoDravolin));
        }

        public static void DeleteInspecao(int id)
        {
            // Uses the id-only Criteria, so the flag stays false. DataPortal_Delete does not read
            // it.
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// RunLocal makes the DataPortal run this create method where it is called, without a trip
        /// to the server, because no data access is needed.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            this._servicoId = criteria.ServicoId;
            this._servicoDravolin = criteria.IsServicoDravolin;
            this._inspecaoVencimentoData = new SmartDate(criteria.DataVencimento);
            this._emitidoVersaoPonta = criteria.VersaoAplicacao;

            // Runs every registered rule on the fresh object, so IsValid reflects the default
            // values at once.
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection is opened inside its own try, so a failure to connect surfaces as
            // DatabaseConnectionException, separate from errors raised by the query.
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void DataPortal_Fetch(CreateCriteria criateCriteria)
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
            }
        }

        private void ExecuteFetch(OtmSqlConnection cn, Criteria criteria)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetInspecao";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                // The flag is copied before reading. The Status getter depends on it and it is not
                // a database column.
                _servicoDravolin = criteria.ServicoDravolin;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // FetchObject loads the fields first, so the rules run against loaded values
                    // rather than defaults. FetchChildren is called last with the same reader.
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // No row for the Id raises RowNotFoundException. It is thrown outside the try below,
            // so it is not wrapped, and callers such as MontarDadosEspecificosGNV can recognise
            // it.
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }
            try
            {
                // Any failure while reading a column, such as a missing column or wrong type, is
                // rethrown as DataReaderException with the original as inner exception.
                _id = dr.GetInt32("Id");
                _servicoId = dr.GetInt32("ServicoId");
                _processoId = dr.GetInt32("ProcessoId");
                _inspecaoSubstituidaId = dr.GetInt32("InspecaoSubstituidaId");
                _ugcCsvId = dr.GetGuid("UgcCsvId");
                _acessoLinkId = dr.GetGuid("AcessoLinkId");
                _fotosAcessibilidadeEnviadasUgc = dr.GetBoolean("FotosAcessibilidadeEnviadasUgc");
                _dravolinCsvNumero = dr.GetInt32("DravolinCsvNumero");
                _dravolinCsvDigitoVerificador = dr.GetByte("DravolinCsvDigitoVerificador");
                // Passing each field's current EmptyIsMin keeps the empty convention chosen in the
                // field initializer, so empty dates read from the database still compare with the
                // same sentinel.
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                _inspecaoVencimentoData = dr.GetSmartDate("InspecaoVencimentoData", _inspecaoVencimentoData.EmptyIsMin, DateTimeKind.Local);
                _inspecaoEmissaoDataHora = dr.GetSmartDate("InspecaoEmissaoDataHora", _inspecaoEmissaoDataHora.EmptyIsMin, DateTimeKind.Local);
                _usuarioId = dr.GetInt32("UsuarioId");
                _usuarioCpf = dr.GetString("UsuarioCpf");
                _usuarioNome = dr.GetString("UsuarioNome");
                // Enums are stored as bytes and cast back directly. A stored value outside the
                // enum still casts without error.
                _situacaoVeiculo = (SituacaoVeiculoInspecao)dr.GetByte("SituacaoVeiculo");
                _status = (StatusInspecao)dr.GetByte("Status");
                _concluidoDataHora = dr.GetSmartDate("ConcluidoDataHora", _concluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _confirmadoDravolinId = dr.GetInt32("ConfirmadoDravolinId");
                _confirmadoCpf = dr.GetString("ConfirmadoCpf");
                _confirmadoNome = dr.GetString("ConfirmadoNome");
                _confirmadoCrea = dr.GetString("ConfirmadoCrea");
                _canceladoMotivo = dr.GetString("CanceladoMotivo");
                _canceladoDataHora = dr.GetSmartDate("CanceladoDataHora", _canceladoDataHora.EmptyIsMin, DateTimeKind.Local);
                _canceladoDravolinId = dr.GetInt32("CanceladoDravolinId");
                _canceladoCpf = dr.GetString("CanceladoCpf");
                _canceladoNome = dr.GetString("CanceladoNome");
                _canceladoCrea = dr.GetString("CanceladoCrea");
                _sisLitDocumentoProjetoNumero = dr.GetInt32("SisLitDocumentoProjetoNumero");
                _sisLitDocumentoProjetoDigitoVerificador = dr.GetInt32("SisLitDocumentoProjetoDigitoVerificador");
                _sisLItNumeroDocumentoSelo = dr.GetString("SisLItNumeroDocumentoSelo");
                _sisLitNaoConformidadeCodigo = dr.GetString("SisLitNaoConformidadeCodigo");
                _sisLitServidorOrigem = dr.GetString("SisLitServidorOrigem");
                _sisLitLaudoURLCaminhoRelativo = dr.GetString("SisLitLaudoURLCaminhoRelativo");
                _sisLitNomeArquivoLaudo = dr.GetString("SisLitNomeArquivoLaudo");
                _emitidoVersaoPonta = dr.GetString("EmitidoVersaoPonta");
                _emitidoVersaoBanco = dr.GetString("EmitidoVersaoBanco");
                _videosValidados = dr.GetBoolean("VideosValidados");
                _videosValidadosDataHora = dr.GetSmartDate("VideosValidadosDataHora", _videosValidadosDataHora.EmptyIsMin, DateTimeKind.Local);
                _videosValidadosUsuarioId = dr.GetGuid("VideosValidadosUsuarioId");
                _registroId = dr.GetGuid("RegistroId");
                // Read through the indexer and cast, so a NULL in this column would fail the cast.
                // The try turns that failure into DataReaderException.
                _registroVersao = (byte[])dr["RegistroVersao"];
                _rTLaudoGeralId = dr.GetGuid("RTLaudoGeralId");
                _inspetorLaudoGeralId = dr.GetGuid("InspetorLaudoGeralId");
                _csvRegistradoSerpro = dr.GetBoolean("CsvRegistradoSerpro");
                _csvRegistradoSerproDataHora = dr.GetSmartDate("CsvRegistradoSerproDataHora", _csvRegistradoSerproDataHora.EmptyIsMin, DateTimeKind.Local);
                _csvAssinadoSerpro = dr.GetBoolean("CsvAssinadoSerpro");
                _csvAssinadoSerproDataHora = dr.GetSmartDate("CsvAssinadoSerproDataHora", _csvAssinadoSerproDataHora.EmptyIsMin, DateTimeKind.Local);
                _enviadoOtimiza = dr.GetBoolean("EnviadoOtimiza");
                _enviadoOtimizaDataHora = dr.GetSmartDate("EnviadoOtimizaDataHora", _enviadoOtimizaDataHora.EmptyIsMin, DateTimeKind.Local);
                _numeroCsvSerpro = dr.GetString("NumeroCsvSerpro");
                _statusCsvSerpro = dr.GetString("StatusCsvSerpro");
                _csvPdfStorageId = dr.GetGuid("CsvPdfStorageId");
                _csvPdfArquivoNome = dr.GetString("CsvPdfArquivoNome");
                _pdfCsvSerproBaixado = dr.GetBoolean("PdfCsvSerproBaixado");
                _sisLitLaudoPdfStorageId = dr.GetGuid("SisLitLaudoPdfStorageId");
                _sisLitLaudoPdfStorageNome = dr.GetString("SisLitLaudoPdfStorageNome");
                _sislitCodigoInspecao = dr.GetString("SislitCodigoInspecao");
                _sislitNumeroCiv = dr.GetInt64("SislitNumeroCiv");
                _sislitNumeroCipp = dr.GetInt64("SislitNumeroCipp");
                _sislitNumeroCivAnterior = dr.GetInt64("SislitNumeroCivAnterior");
                _sislitNumeroCippAnterior = dr.GetInt64("SislitNumeroCippAnterior");
                _sislitNumeroSelo = dr.GetInt64("SislitNumeroSelo");
                _sislitNumeroPlacaInspecao = dr.GetInt64("SislitNumeroPlacaInspecao");
                _sislitNumeroRelatorioInspecao = dr.GetString("SislitNumeroRelatorioInspecao");
                _sislitBoletoEmitido = dr.GetBoolean("SislitBoletoEmitido");
                // The column name differs from the field name. Insert and update use the matching
                // @CertificadoNumeroDetran parameter.
                _certificadoNumero = dr.GetInt64("CertificadoNumeroDetran");
                _certificadoDigitoVerificador = dr.GetInt32("CertificadoDigitoVerificador");
                _certificadoPdfStorageId = dr.GetGuid("CertificadoPdfStorageId");
                _certificadoPdfArquivoNome = dr.GetString("CertificadoPdfArquivoNome");
                _certificadoPdfBaixado = dr.GetBoolean("CertificadoPdfBaixado");
                _certificadoOtimizaId = dr.GetGuid("CertificadoOtimizaId");
                _sislitNumeroCertificadoAnterior = dr.GetInt64("SislitNumeroCertificadoAnterior");
                _primeiraInspecao = dr.GetBoolean("PrimeiraInspecao");
                _sislitBoletoStorageId = dr.GetGuid("SislitBoletoStorageId");
                _sislitBoletoStorageNome = dr.GetString("SislitBoletoStorageNome");
                _sislitBoletoNumero = dr.GetInt64("SislitBoletoNumero");
                _sislitAutenticadorStorageId = dr.GetGuid("SislitAutenticadorStorageId");
                _sislitAutenticadorNome = dr.GetString("SislitAutenticadorNome");
                _sisLitLaudoId = dr.GetString("SisLitLaudoId");
                _biometriaPendente = dr.GetBoolean("BiometriaPendente");
                _csvCorrigido = dr.GetBoolean("CsvCorrigido");
                _csvCorrigidoQuantidade = dr.GetInt32("CsvCorrigidoQuantidade");
                _csvCorrigidoDataHora = dr.GetSmartDate("CsvCorrigidoDataHora", _csvCorrigidoDataHora.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Insert and child update share one open connection. UpdateChildren runs only after
        /// ExecuteInsert has set _id.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddInspecao";
                AddInsertParameters(cm);

                try
                {
                    // CheckDataBaseRules always throws, so after a SqlException the output
                    // parameters below are never read.
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
                // The stored procedure returns the new identity and row version through output
                // parameters. Both must be set before the object can be updated again.
                _id = (int)cm.Parameters["@NewId"].Value;
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddInsertParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            // A ProcessoId of 0 means no linked process and is stored as NULL.
            if (_processoId != 0)
            {
                cm.Parameters.AddWithValue("@ProcessoId", _processoId);
            }
            else
            {
                cm.Parameters.AddWithValue("@ProcessoId", DBNull.Value);
            }
            if (_inspecaoSubstituidaId != 0)
            {
                cm.Parameters.AddWithValue("@InspecaoSubstituidaId", _inspecaoSubstituidaId);
            }
            else
            {
                cm.Parameters.AddWithValue("@InspecaoSubstituidaId", DBNull.Value);
            }
            // Unlike the optional references, these Guids are sent even when empty, so the table
            // receives Guid.Empty rather than NULL.
            cm.Parameters.AddWithValue("@UgcCsvId", this._ugcCsvId);
            cm.Parameters.AddWithValue("@AcessoLinkId", this._acessoLinkId);
            cm.Parameters.AddWithValue("@FotosAcessibilidadeEnviadasUgc", this._fotosAcessibilidadeEnviadasUgc);
            cm.Parameters.AddWithValue("@DravolinCsvNumero", _dravolinCsvNumero);
            cm.Parameters.AddWithValue("@DravolinCsvDigitoVerificador", _dravolinCsvDigitoVerificador);
            // SmartDate.DBValue gives DBNull for an empty date, so unset dates are stored as NULL.
            cm.Parameters.AddWithValue("@AberturaDataHora", _aberturaDataHora.DBValue);
            cm.Parameters.AddWithValue("@InspecaoVencimentoData", _inspecaoVencimentoData.DBValue);
            cm.Parameters.AddWithValue("@InspecaoEmissaoDataHora", _inspecaoEmissaoDataHora.DBValue);
            if (_usuarioId != 0)
            {
                cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
            }
            else
            {
                cm.Parameters.AddWithValue("@UsuarioId", DBNull.Value);
            }
            cm.Parameters.AddWithValue("@UsuarioCpf", _usuarioCpf);
            cm.Parameters.AddWithValue("@UsuarioNome", _usuarioNome);
            // Enums are narrowed to byte to match FetchObject, which reads them back with GetByte.
            cm.Parameters.AddWithValue("@SituacaoVeiculo", (byte)_situacaoVeiculo);
            cm.Parameters.AddWithValue("@Status", (byte)_status);
            cm.Parameters.AddWithValue("@ConcluidoDataHora", _concluidoDataHora.DBValue);
            if (_confirmadoDravolinId != 0)
            {
                cm.Parameters.AddWithValue("@ConfirmadoDravolinId", _confirmadoDravolinId);
            }
            else
            {
                cm.Parameters.AddWithValue("@ConfirmadoDravolinId", DBNull.Value);
            }
            cm.Parameters.AddWithValue("@ConfirmadoCpf", _confirmadoCpf);
            cm.Parameters.AddWithValue("@ConfirmadoNome", _confirmadoNome);
            cm.Parameters.AddWithValue("@ConfirmadoCrea", _confirmadoCrea);
            cm.Parameters.AddWithValue("@CanceladoMotivo", _canceladoMotivo);
            cm.Parameters.AddWithValue("@CanceladoDataHora", _canceladoDataHora.DBValue);
            if (_canceladoDravolinId != 0)
            {
                cm.Parameters.AddWithValue("@CanceladoDravolinId", _canceladoDravolinId);
            }
            else
            {
                cm.Parameters.AddWithValue("@CanceladoDravolinId", DBNull.Value);
            }
            cm.Parameters.AddWithValue("@CanceladoCpf", _canceladoCpf);
            cm.Parameters.AddWithValue("@CanceladoNome", _canceladoNome);
            cm.Parameters.AddWithValue("@CanceladoCrea", _canceladoCrea);
            cm.Parameters.AddWithValue("@SisLitDocumentoProjetoNumero", _sisLitDocumentoProjetoNumero);
            cm.Parameters.AddWithValue("@SisLitDocumentoProjetoDigitoVerificador", _sisLitDocumentoProjetoDigitoVerificador);
            cm.Parameters.AddWithValue("@SisLItNumeroDocumentoSelo", _sisLItNumeroDocumentoSelo);
            cm.Parameters.AddWithValue("@SisLitNaoConformidadeCodigo", _sisLitNaoConformidadeCodigo);
            cm.Parameters.AddWithValue("@SisLitServidorOrigem", _sisLitServidorOrigem);
            cm.Parameters.AddWithValue("@SisLitLaudoURLCaminhoRelativo", _sisLitLaudoURLCaminhoRelativo);
            cm.Parameters.AddWithValue("@SisLitNomeArquivoLaudo", _sisLitNomeArquivoLaudo);
            cm.Parameters.AddWithValue("@VideosValidados", _videosValidados);
            cm.Parameters.AddWithValue("@VideosValidadosDataHora", _videosValidadosDataHora.DBValue);
            cm.Parameters.AddWithValue("@VideosValidadosUsuarioId", _videosValidadosUsuarioId);
            cm.Parameters.AddWithValue("@EmitidoVersaoPonta", _emitidoVersaoPonta);
            cm.Parameters.AddWithValue("@EmitidoVersaoBanco", _emitidoVersaoBanco);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            cm.Parameters.AddWithValue("@CsvRegistradoSerpro", this._csvRegistradoSerpro);
            cm.Parameters.AddWithValue("@CsvRegistradoSerproDataHora", this._csvRegistradoSerproDataHora.DBValue);
            cm.Parameters.AddWithValue("@CsvAssinadoSerpro", this._csvAssinadoSerpro);
            cm.Parameters.AddWithValue("@CsvAssinadoSerproDataHora", this._csvAssinadoSerproDataHora.DBValue);
            cm.Parameters.AddWithValue("@EnviadoOtimiza", this._enviadoOtimiza);
            cm.Parameters.AddWithValue("@EnviadoOtimizaDataHora", this._enviadoOtimizaDataHora.DBValue);
            // Empty Guids for these references become NULL, matching the zero-to-NULL rule used
            // for the integer ids.
            if (_rTLaudoGeralId == Guid.Empty)
            {
                cm.Parameters.AddWithValue("@RTLaudoGeralId", DBNull.Value);
            }
            else
            {
                cm.Parameters.AddWithValue("@RTLaudoGeralId", this._rTLaudoGeralId);
            }
            if (_inspetorLaudoGeralId == Guid.Empty)
            {
                cm.Parameters.AddWithValue("@InspetorLaudoGeralId", DBNull.Value);
            }
            else
            {
                cm.Parameters.AddWithValue("@InspetorLaudoGeralId", this._inspetorLaudoGeralId);
            }
            cm.Parameters.AddWithValue("@NumeroCsvSerpro", _numeroCsvSerpro);
            cm.Parameters.AddWithValue("@StatusCsvSerpro", _statusCsvSerpro);
            cm.Parameters.AddWithValue("@CsvPdfStorageId", this._csvPdfStorageId);
            cm.Parameters.AddWithValue("@CsvPdfArquivoNome", this._csvPdfArquivoNome);
            cm.Parameters.AddWithValue("@PdfCsvSerproBaixado", this._pdfCsvSerproBaixado);
            cm.Parameters.AddWithValue("@SisLitLaudoPdfStorageId", this._sisLitLaudoPdfStorageId);
            cm.Parameters.AddWithValue("@SisLitLaudoPdfStorageNome", this._sisLitLaudoPdfStorageNome);
            // Declared without a value and switched to Output further down, before the command
            // runs.
            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters.AddWithValue("@SislitCodigoInspecao", this._sislitCodigoInspecao);
            cm.Parameters.AddWithValue("@SislitNumeroCiv", this._sislitNumeroCiv);
            cm.Parameters.AddWithValue("@SislitNumeroCipp", this._sislitNumeroCipp);
            cm.Parameters.AddWithValue("@SislitNumeroCivAnterior", this._sislitNumeroCivAnterior);
            cm.Parameters.AddWithValue("@SislitNumeroCippAnterior", this._sislitNumeroCippAnterior);
            cm.Parameters.AddWithValue("@SislitNumeroSelo", this._sislitNumeroSelo);
            cm.Parameters.AddWithValue("@SislitNumeroPlacaInspecao", this._sislitNumeroPlacaInspecao);
            cm.Parameters.AddWithValue("@SislitNumeroRelatorioInspecao", this._sislitNumeroRelatorioInspecao);
            cm.Parameters.AddWithValue("@SislitBoletoEmitido", this._sislitBoletoEmitido);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
            // SqlDbType.Timestamp matches the row-version bytes that FetchObject reads into
            // _registroVersao.
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
            cm.Parameters.AddWithValue("@CertificadoNumeroDetran", this._certificadoNumero);
            cm.Parameters.AddWithValue("@CertificadoDigitoVerificador", this._certificadoDigitoVerificador);
            cm.Parameters.AddWithValue("@CertificadoPdfStorageId", this._certificadoPdfStorageId);
            cm.Parameters.AddWithValue("@CertificadoPdfArquivoNome", this._certificadoPdfArquivoNome);
            cm.Parameters.AddWithValue("@CertificadoPdfBaixado", this._certificadoPdfBaixado);
            if (_certificadoOtimizaId == Guid.Empty)
            {
                cm.Parameters.AddWithValue("@CertificadoOtimizaId", DBNull.Value);
            }
            else
            {
                cm.Parameters.AddWithValue("@CertificadoOtimizaId", this._certificadoOtimizaId);
            }
            cm.Parameters.AddWithValue("@SislitNumeroCertificadoAnterior", this._sislitNumeroCertificadoAnterior);
            cm.Parameters.AddWithValue("@PrimeiraInspecao", this._primeiraInspecao);
            cm.Parameters.AddWithValue("@SislitBoletoStorageId", this._sislitBoletoStorageId);
            cm.Parameters.AddWithValue("@SislitBoletoStorageNome", this._sislitBoletoStorageNome);
            cm.Parameters.AddWithValue("@SislitBoletoNumero", this._sislitBoletoNumero);
            cm.Parameters.AddWithValue("@SislitAutenticadorStorageId", this._sislitAutenticadorStorageId);
            cm.Parameters.AddWithValue("@SislitAutenticadorNome", this._sislitAutenticadorNome);
            cm.Parameters.AddWithValue("@SisLitLaudoId", this._sisLitLaudoId);
            cm.Parameters.AddWithValue("@BiometriaPendente", this._biometriaPendente);
            cm.Parameters.AddWithValue("@CsvCorrigido", this._csvCorrigido);
            cm.Parameters.AddWithValue("@CsvCorrigidoQuantidade", this._csvCorrigidoQuantidade);
            cm.Parameters.AddWithValue("@CsvCorrigidoDataHora", this._csvCorrigidoDataHora.DBValue);
        }

        protected override void DataPortal_Update()
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                // An unchanged object skips the UPDATE, but UpdateChildren still runs with the
                // same connection.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateInspecao";
                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
                // The new row version replaces the old one, so the next update sends the version
                // just written.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddUpdateParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            if (_processoId != 0)
            {
                cm.Parameters.AddWithValue("@ProcessoId", _processoId);
            }
            else
            {
                cm.Parameters.AddWithValue("@ProcessoId", DBNull.Value);
            }
            if (_inspecaoSubstituidaId != 0)
            {
                cm.Parameters.AddWithValue("@InspecaoSubstituidaId", _inspecaoSubstituidaId);
            }
            else
            {
                cm.Parameters.AddWithValue("@InspecaoSubstituidaId", DBNull.Value);
            }
            cm.Parameters.AddWithValue("@UgcCsvId", this._ugcCsvId);
            cm.Parameters.AddWithValue("@AcessoLinkId", this._acessoLinkId);
            cm.Parameters.AddWithValue("@FotosAcessibilidadeEnviadasUgc", this._fotosAcessibilidadeEnviadasUgc);
            cm.Parameters.AddWithValue("@DravolinCsvNumero", _dravolinCsvNumero);
            cm.Parameters.AddWithValue("@DravolinCsvDigitoVerificador", _dravolinCsvDigitoVerificador);
            cm.Parameters.AddWithValue("@AberturaDataHora", _aberturaDataHora.DBValue);
            cm.Parameters.AddWithValue("@InspecaoVencimentoData", _inspecaoVencimentoData.DBValue);
            cm.Parameters.AddWithValue("@InspecaoEmissaoDataHora", _inspecaoEmissaoDataHora.DBValue);
            if (_usuarioId != 0)
            {
                cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
            }
            else
            {
                cm.Parameters.AddWithValue("@UsuarioId", DBNull.Value);
            }
            cm.Parameters.AddWithValue("@UsuarioCpf", _usuarioCpf);
            cm.Parameters.AddWithValue("@UsuarioNome", _usuarioNome);
            cm.Parameters.AddWithValue("@SituacaoVeiculo", (byte)_situacaoVeiculo);
            cm.Parameters.AddWithValue("@Status", (byte)_status);
            cm.Parameters.AddWithValue("@ConcluidoDataHora", _concluidoDataHora.DBValue);
            if (_confirmadoDravolinId != 0)
            {
                cm.Parameters.AddWithValue("@ConfirmadoDravolinId", _confirmadoDravolinId);
            }
            else
            {
                cm.Parameters.AddWithValue("@ConfirmadoDravolinId", DBNull.Value);
            }
            cm.Parameters.AddWithValue("@ConfirmadoCpf", _confirmadoCpf);
            cm.Parameters.AddWithValue("@ConfirmadoNome", _confirmadoNome);
            cm.Parameters.AddWithValue("@ConfirmadoCrea", _confirmadoCrea);
            cm.Parameters.AddWithValue("@CanceladoMotivo", _canceladoMotivo);
            cm.Parameters.AddWithValue("@CanceladoDataHora", _canceladoDataHora.DBValue);
            if (_canceladoDravolinId != 0)
            {
                cm.Parameters.AddWithValue("@CanceladoDravolinId", _canceladoDravolinId);
            }
            else
            {
                cm.Parameters.AddWithValue("@CanceladoDravolinId", DBNull.Value);
            }
            cm.Parameters.AddWithValue("@CanceladoCpf", _canceladoCpf);
            cm.Parameters.AddWithValue("@CanceladoNome", _canceladoNome);
            cm.Parameters.AddWithValue("@CanceladoCrea", _canceladoCrea);
            cm.Parameters.AddWithValue("@SisLitDocumentoProjetoNumero", _sisLitDocumentoProjetoNumero);
            cm.Parameters.AddWithValue("@SisLitDocumentoProjetoDigitoVerificador", _sisLitDocumentoProjetoDigitoVerificador);
            cm.Parameters.AddWithValue("@SisLItNumeroDocumentoSelo", _sisLItNumeroDocumentoSelo);
            cm.Parameters.AddWithValue("@SisLitNaoConformidadeCodigo", _sisLitNaoConformidadeCodigo);
            cm.Parameters.AddWithValue("@SisLitServidorOrigem", _sisLitServidorOrigem);
            cm.Parameters.AddWithValue("@SisLitLaudoURLCaminhoRelativo", _sisLitLaudoURLCaminhoRelativo);
            cm.Parameters.AddWithValue("@SisLitNomeArquivoLaudo", _sisLitNomeArquivoLaudo);
            cm.Parameters.AddWithValue("@VideosValidados", _videosValidados);
            cm.Parameters.AddWithValue("@VideosValidadosDataHora", _videosValidadosDataHora.DBValue);
            cm.Parameters.AddWithValue("@VideosValidadosUsuarioId", _videosValidadosUsuarioId);
            cm.Parameters.AddWithValue("@EmitidoVersaoPonta", _emitidoVersaoPonta);
            cm.Parameters.AddWithValue("@EmitidoVersaoBanco", _emitidoVersaoBanco);
            // The version read at fetch or after the last save is sent with every update.
            // CheckDataBaseRules maps database error 50000 to the "edited by another user"
            // message.
            cm.Parameters.AddWithValue("@RegistroVersao", this._registroVersao);
            cm.Parameters.AddWithValue("@CsvRegistradoSerpro", this._csvRegistradoSerpro);
            cm.Parameters.AddWithValue("@CsvRegistradoSerproDataHora", this._csvRegistradoSerproDataHora.DBValue);
            cm.Parameters.AddWithValue("@CsvAssinadoSerpro", this._csvAssinadoSerpro);
            cm.Parameters.AddWithValue("@CsvAssinadoSerproDataHora", this._csvAssinadoSerproDataHora.DBValue);
            cm.Parameters.AddWithValue("@EnviadoOtimiza", this._enviadoOtimiza);
            cm.Parameters.AddWithValue("@EnviadoOtimizaDataHora", this._enviadoOtimizaDataHora.DBValue);
            if (_rTLaudoGeralId == Guid.Empty)
            {
                cm.Parameters.AddWithValue("@RTLaudoGeralId", DBNull.Value);
            }
            else
            {
                cm.Parameters.AddWithValue("@RTLaudoGeralId", this._rTLaudoGeralId);
            }
            if (_inspetorLaudoGeralId == Guid.Empty)
            {
                cm.Parameters.AddWithValue("@InspetorLaudoGeralId", DBNull.Value);
            }
            else
            {
                cm.Parameters.AddWithValue("@InspetorLaudoGeralId", this._inspetorLaudoGeralId);
            }
            cm.Parameters.AddWithValue("@NumeroCsvSerpro", _numeroCsvSerpro);
            cm.Parameters.AddWithValue("@StatusCsvSerpro", _statusCsvSerpro);
            cm.Parameters.AddWithValue("@CsvPdfStorageId", this._csvPdfStorageId);
            cm.Parameters.AddWithValue("@CsvPdfArquivoNome", this._csvPdfArquivoNome);
            cm.Parameters.AddWithValue("@PdfCsvSerproBaixado", this._pdfCsvSerproBaixado);
            cm.Parameters.AddWithValue("@SisLitLaudoPdfStorageId", this._sisLitLaudoPdfStorageId);
            cm.Parameters.AddWithValue("@SisLitLaudoPdfStorageNome", this._sisLitLaudoPdfStorageNome);
            cm.Parameters.AddWithValue("@SislitCodigoInspecao", this._sislitCodigoInspecao);
            cm.Parameters.AddWithValue("@SislitNumeroCiv", this._sislitNumeroCiv);
            cm.Parameters.AddWithValue("@SislitNumeroCipp", this._sislitNumeroCipp);
            cm.Parameters.AddWithValue("@SislitNumeroCivAnterior", this._sislitNumeroCivAnterior);
            cm.Parameters.AddWithValue("@SislitNumeroCippAnterior", this._sislitNumeroCippAnterior);
            cm.Parameters.AddWithValue("@SislitNumeroSelo", this._sislitNumeroSelo);
            cm.Parameters.AddWithValue("@SislitNumeroPlacaInspecao", this._sislitNumeroPlacaInspecao);
            cm.Parameters.AddWithValue("@SislitNumeroRelatorioInspecao", this._sislitNumeroRelatorioInspecao);
            cm.Parameters.AddWithValue("@SislitBoletoEmitido", this._sislitBoletoEmitido);
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
            cm.Parameters.AddWithValue("@CertificadoNumeroDetran", this._certificadoNumero);
            cm.Parameters.AddWithValue("@CertificadoDigitoVerificador", this._certificadoDigitoVerificador);
            cm.Parameters.AddWithValue("@CertificadoPdfStorageId", this._certificadoPdfStorageId);
            cm.Parameters.AddWithValue("@CertificadoPdfArquivoNome", this._certificadoPdfArquivoNome);
            cm.Parameters.AddWithValue("@CertificadoPdfBaixado", this._certificadoPdfBaixado);
            if (_certificadoOtimizaId == Guid.Empty)
            {
                cm.Parameters.AddWithValue("@CertificadoOtimizaId", DBNull.Value);
            }
            else
            {
                cm.Parameters.AddWithValue("@CertificadoOtimizaId", this._certificadoOtimizaId);
            }
            cm.Parameters.AddWithValue("@SislitNumeroCertificadoAnterior", this._sislitNumeroCertificadoAnterior);
            cm.Parameters.AddWithValue("@PrimeiraInspecao", this._primeiraInspecao);
            cm.Parameters.AddWithValue("@SislitBoletoStorageId", this._sislitBoletoStorageId);
            cm.Parameters.AddWithValue("@SislitBoletoStorageNome", this._sislitBoletoStorageNome);
            cm.Parameters.AddWithValue("@SislitBoletoNumero", this._sislitBoletoNumero);
            cm.Parameters.AddWithValue("@SislitAutenticadorStorageId", this._sislitAutenticadorStorageId);
            cm.Parameters.AddWithValue("@SislitAutenticadorNome", this._sislitAutenticadorNome);
            cm.Parameters.AddWithValue("@SisLitLaudoId", this._sisLitLaudoId);
            cm.Parameters.AddWithValue("@BiometriaPendente", this._biometriaPendente);
            cm.Parameters.AddWithValue("@CsvCorrigido", this._csvCorrigido);
            cm.Parameters.AddWithValue("@CsvCorrigidoQuantidade", this._csvCorrigidoQuantidade);
            cm.Parameters.AddWithValue("@CsvCorrigidoDataHora", this._csvCorrigidoDataHora.DBValue);
        }

        private void UpdateChildren(OtmSqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Deleting the object itself reuses the criteria path with the current _id.
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(OtmSqlConnection cn, Criteria criteria)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteInspecao";
                // Only the Id is sent. A SqlException goes through the same mapping as insert and
                // update.
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Criteria for fetch and delete. It is serializable because the DataPortal may send it to
        /// the server.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int Id;
            /// <summary>
            /// Left false by the id-only constructor. Only fetch reads it.
            /// </summary>
            public bool ServicoDravolin;

            /// <summary>
            /// Sets the service flag that fetch copies into _servicoDravolin.
            /// </summary>
            public Criteria(int id, bool IsServicoDravolin)
            {
                this.Id = id;
                this.ServicoDravolin = IsServicoDravolin;
            }

            /// <summary>
            /// Id-only form. ServicoDravolin stays false.
            /// </summary>
            public Criteria(int id)
            {
                this.Id = id;
            }
        }

        /// <summary>
        /// Criteria for create. It carries everything DataPortal_Create copies into a new object.
        /// </summary>
        [Serializable()]
        private class CreateCriteria
        {
            public int ServicoId;
            public bool IsServicoDravolin;
            /// <summary>
            /// The default is replaced by every constructor call, since the only constructor
            /// assigns all four fields.
            /// </summary>
            public DateTime DataVencimento = InternalDateTime.Now;
            public string VersaoAplicacao = string.Empty;

            public CreateCriteria(int servicoId, bool IsServicoDravolin, DateTime dataVencimento, string versaoAplicacao)
            {
                this.ServicoId = servicoId;
                this.IsServicoDravolin = IsServicoDravolin;
                this.DataVencimento = dataVencimento;
                this.VersaoAplicacao = versaoAplicacao;
            }

        }

        /// <summary>
        /// The remote document status decides what happens. An accepted document blocks
        /// cancellation with an exception, a document that is waiting, expired or non-conforming is
        /// cancelled remotely, and one already cancelled or not found skips the remote call. In
        /// every case that does not throw, the inspection is then cancelled and saved locally.
        /// </summary>
        public void CancelarCsv(int orgaoCodigo, UsuarioAutenticado usuarioUGC, ConsultarUsuarioDravolinRespostaDados usuarioDravolin, string motivo, Servico servicoInstance)
        {
            // Criar credenciais
            CslaCredentials credentials = new CslaCredentials();
            // Credentials combine the caller's organisation code and the user's CPF with the
            // web-service login and password held in ParametrosWebService.
            credentials.OrgaoCodigo = orgaoCodigo;
            credentials.UsuarioCpf = usuarioUGC.Cpf;
            credentials.UsuarioLogin = ParametrosWebService.Instance.LoginWebService;
            credentials.UsuarioSenha = ParametrosWebService.Instance.SenhaWebServiceString;

            // VerificarStatusDocumentoDravolin returns only the six values handled below or
            // throws. A remote error or an unknown code stops the cancellation before anything
            // changes locally.
            StatusDocumentoDravolin statusDocumento = this.VerificarStatusDocumentoDravolin();
            switch (statusDocumento)
            {
                case StatusDocumentoDravolin.Aceita:
                    // An accepted document cannot be cancelled from here. The exception carries
                    // the CSVAceito alert text and nothing is saved.
                    throw new Exception(MensagemAlerta.CSVAceito);
                case StatusDocumentoDravolin.AguardandoPrazo:
                    {
                        // Chama o web service de cancelamento do Dravolin.
                        CancelarCsvSolicitacao2 request = new CancelarCsvSolicitacao2
                        {
                            Motivo = motivo,
                            UgcCsvId = this._ugcCsvId,
                            ConfirmadoCpf = usuarioDravolin.Cpf,

                        };
                        // The ref argument lets the service replace _acessoLinkId. Any positive
                        // return code aborts with the service's description before any local
                        // change.
                        CancelarCsvResposta response = Portal.WsCancelarCsv(credentials, request, ref _acessoLinkId);
                        if (response.Retorno.CodigoRetorno > 0)
                        {
                            throw new Exception(response.Retorno.DescricaoRetorno);
                        }
                    }
                    break;

                // Already cancelled or deactivated remotely, so only the local cancellation below
                // remains.
                case StatusDocumentoDravolin.CanceladaDesativada:
                    break;

                case StatusDocumentoDravolin.Vencida:
                    {
                        // Chama o web service de cancelamento do Dravolin.
                        CancelarCsvSolicitacao2 request = new CancelarCsvSolicitacao2
                        {
                            Motivo = motivo,
                            UgcCsvId = this._ugcCsvId,
                            ConfirmadoCpf = usuarioDravolin.Cpf,

                        };
                        CancelarCsvResposta response = Portal.WsCancelarCsv(credentials, request, ref _acessoLinkId);
                        if (response.Retorno.CodigoRetorno > 0)
                        {
                            throw new Exception(response.Retorno.DescricaoRetorno);
                        }
                    }
                    break;

                case StatusDocumentoDravolin.NaoConforme:
                    {
                        // Chama o web service de cancelamento do Dravolin.
                        CancelarCsvSolicitacao2 request = new CancelarCsvSolicitacao2
                        {
                            Motivo = motivo,
                            UgcCsvId = this._ugcCsvId,
                            ConfirmadoCpf = usuarioDravolin.Cpf,
                        };
                        CancelarCsvResposta response = Portal.WsCancelarCsv(credentials, request, ref _acessoLinkId);
                        if (response.Retorno.CodigoRetorno > 0)
                        {
                            throw new Exception(response.Retorno.DescricaoRetorno);
                        }
                    }
                    break;

                case StatusDocumentoDravolin.NaoEncontrado:
                    // Caso o documento não exista no Dravolin, não é necessário chamar o WebS.
                    break;
            }

            // Cancela no MELMELIN.
            if (this._status == StatusInspecao.Aprovada)
            {
                servicoInstance.Status = StatusServico.Ativa;
                servicoInstance.ApplyEdit();
                servicoInstance.Save();
            }
            // Written through the field, so no PropertyHasChanged is raised for Status. The
            // setters called next record who cancelled and why.
            this._status = StatusInspecao.Cancelada;
            this.CanceladoMotivo = motivo;
            this.CanceladoDataHora = InternalDateTime.Now;
            // The cancelling user's identity comes from the remote user record, not from the UGC
            // user used for the credentials.
            this.CanceladoDravolinId = usuarioDravolin.UsuarioId;
            this.CanceladoCpf = usuarioDravolin.Cpf;
            this.CanceladoNome = usuarioDravolin.Nome;
            this.CanceladoCrea = usuarioDravolin.Crea;

            // The order AttributesHaveChanged, ApplyEdit, Save recurs in each workflow method: the
            // change is recorded, the edit level is committed, then the object is persisted.
            AttributesHaveChanged();
            ApplyEdit();
            Save();
        }

        /// <summary>
        /// Local-only cancellation with no remote call. Only the login is recorded, in
        /// CanceladoNome, and the cancelled CPF and CREA keep their previous values.
        /// </summary>
        public void CancelarLaudo(UsuarioInfo usuario, string motivo, Servico servicoInstance)
        {
            if (this._status == StatusInspecao.Aprovada)
            {
                servicoInstance.Status = StatusServico.Ativa;
                servicoInstance.ApplyEdit();
                servicoInstance.Save();
            }

            this._status = StatusInspecao.Cancelada;
            this.CanceladoMotivo = motivo;
            this.CanceladoDataHora = InternalDateTime.Now;
            this.CanceladoNome = usuario.Login;

            AttributesHaveChanged();
            ApplyEdit();
            Save();
        }

        /// <summary>
        /// Local-only cancellation. The approved-service reopening rule is the same as in
        /// CancelarCsv, and the authenticated user's CPF, full name and CREA are recorded.
        /// </summary>
        public void CancelarCertificado(UsuarioAutenticado usuarioAutenticado, string motivo, Servico servico)
        {
            // Cancela no MELMELIN.
            if (this._status == StatusInspecao.Aprovada)
            {
                servico.Status = StatusServico.Ativa;
                servico.ApplyEdit();
                servico.Save();
            }

            this._status = StatusInspecao.Cancelada;
            this.CanceladoMotivo = motivo;
            this.CanceladoDataHora = InternalDateTime.Now;
            this.CanceladoCpf = usuarioAutenticado.Cpf;
            this.CanceladoNome = usuarioAutenticado.NomeCompleto;
            this.CanceladoCrea = usuarioAutenticado.Crea;

            AttributesHaveChanged();
            ApplyEdit();
            Save();
        }

        /// <summary>
        /// Order of steps: check the engineer remotely, set dates, record the confirming engineer,
        /// cancel the replaced document for a correction, build the request, save locally, send the
        /// emission, then save the concluded status. The local save runs before the remote
        /// emission, so values saved then stay in the database if the emission fails.
        /// </summary>
        public void ProcessarEmissaoCsv(int orgaoCodigo, UsuarioAutenticado engenheiroUgcInfo, Servico servicoInstance, Guid acessoLinkId)
        {
            try
            {
                // Criar credenciais
                CslaCredentials credentials = new CslaCredentials();
                credentials.OrgaoCodigo = orgaoCodigo;
                credentials.UsuarioCpf = engenheiroUgcInfo.Cpf;
                credentials.UsuarioLogin = ParametrosWebService.Instance.LoginWebService;
                credentials.UsuarioSenha = ParametrosWebService.Instance.SenhaWebServiceString;

                #region " Confirmar CPF do Engenheiro no Dravolin. "

                // The user is looked up by the engineer's CPF. The ref argument lets the call
                // update the acessoLinkId parameter, which is a local copy and not the object's
                // field.
                ConsultarUsuarioDravolinResposta usuarioConsultaResult = Portal.WsConsultarUsuarioDravolin(credentials, engenheiroUgcInfo.Cpf, ref acessoLinkId);
                if (usuarioConsultaResult.Retorno.CodigoRetorno > 0)
                {
                    throw new Exception(usuarioConsultaResult.Retorno.DescricaoRetorno);
                }
                // Any profile id other than 4 is rejected, with the returned profile id and name
                // placed in the message.
                if (usuarioConsultaResult.Dados.PerfilId != 4)
                {
                    throw new Exception(string.Format(MensagemAlerta.PerfilCadastradoDRAVOLINInvalidoParaOperacao, usuarioConsultaResult.Dados.PerfilId, usuarioConsultaResult.Dados.PerfilNome));
                }
                // Only the status code "A" is accepted. Any other code stops the emission.
                if (usuarioConsultaResult.Dados.Status != "A")
                {
                    throw new Exception(string.Format(MensagemAlerta.PerfilCadastradoNaoAtivoDRAVOLIN, usuarioConsultaResult.Dados.PerfilId, usuarioConsultaResult.Dados.PerfilNome));
                }
                // The engineer must belong to the same organisation code as the credentials.
                if (usuarioConsultaResult.Dados.OrgaoCodigo != orgaoCodigo)
                {
                    throw new Exception(string.Format(MensagemAlerta.EngenheiroAtivoEmOutraMELMELIN, usuarioConsultaResult.Dados.Nome));
                }

                #endregion

                #region " Atualizar Vencimento do Documento.  "

                // Sets the issue time to now and recalculates the due date before anything is
                // saved. The same call is repeated just before the local save.
                AtualizarDatasDocumento(servicoInstance);

                #endregion

                #region " Cancelar CSV Anterior. "

                // The confirming engineer comes from the remote lookup and is copied into the
                // request further down.
                this.ConfirmadoDravolinId = usuarioConsultaResult.Dados.UsuarioId;
                this.ConfirmadoCpf = usuarioConsultaResult.Dados.Cpf;
                this.ConfirmadoNome = usuarioConsultaResult.Dados.Nome;
                this.ConfirmadoCrea = usuarioConsultaResult.Dados.Crea;

                // For a normal emission this stays as the current inspection. For a correction it
                // becomes the replaced inspection, whose number goes into the observation text.
                Inspecao instanceCsvAnterior = this;

                if (this.CsvCorrecao)
                {
                    bool isDravolin = (servicoInstance.TipoServico == TipoServicoEnum.LaudoDravolin);

                    // The replaced inspection is fetched with the Dravolin flag taken from the
                    // service type and is cancelled remotely and locally before the new document
                    // is sent. The cancellation reason quotes this inspection's formatted number.
                    instanceCsvAnterior = GetInspecao(this.InspecaoSubstituidaId, isDravolin);
                    instanceCsvAnterior.CancelarCsv(orgaoCodigo, engenheiroUgcInfo, usuarioConsultaResult.Dados, string.Format(MensagemInformacao.CSVSubstituido, this.DravolinCsvNumeroFormatado), servicoInstance);
                }

                #endregion

                #region " Montar Solicitação de Emissão do CSV. "

                EmitirCsvSolicitacao3 request = new EmitirCsvSolicitacao3();
                // The request flag is derived from the vehicle situation, so only Reprovado counts
                // as rejected.
                request.VeiculoReprovado = (this.SituacaoVeiculo == SituacaoVeiculoInspecao.Reprovado);
                request.UgcCsvId = this.UgcCsvId;
                request.SolicitadoDataHora = InternalDateTime.Now;
                request.Correcao = this.CsvCorrecao;
                request.AutorizacaoNumero = servicoInstance.AutorizacaoNumero;

                // Verificar se é ANTT caso seja manter o do Serpro.
                if (servicoInstance.TipoCsvId == 101 || servicoInstance.TipoCsvId == 102)
                {
                    request.TipoCsvId = 2;
                    request.TipoCsvNome = TipoCsvInfo.GetTipoCsvInfo(servicoInstance.TipoCsvId).Nome;
                }
                else
                {
                    request.TipoCsvId = servicoInstance.TipoCsvId;
                    request.TipoCsvNome = servicoInstance.TipoCsvNome;
                }

                // Owner contact data is fetched by the service's owner id and copied field by
                // field into the request.
                var proprietario = PrincipalLibrary.Contatos.Contato.Get(servicoInstance.ProprietarioId);
                request.ProprietarioNome = proprietario.NomeRazaoSocial;
                request.ProprietarioCpfCnpj = proprietario.CpfCnpj;
                request.ProprietarioEndereco = proprietario.Endereco;
                request.ProprietarioMunicipio = proprietario.Municipio;
                request.ProprietarioUf = proprietario.UF;
                request.ProprietarioCep = proprietario.Cep;
                request.ProprietarioTelefone = proprietario.TelefoneCompleto1;
                request.ProprietarioFax = proprietario.FaxCompleto;
                request.ProprietarioEmail = proprietario.Email;

                // The previous and current vehicle characteristics are fetched separately and
                // copied into matching request fields. A correction produces a different current
                // characteristic through IniciarCorrecao.
                Caracteristica caracteristicaAnterior = SIV.Library.Caracteristicas.Caracteristica.GetCaracteristica(servicoInstance.CaracteristicaAnteriorId);
                request.CaracteristicaAnteriorEspecieCodigo = caracteristicaAnterior.EspecieVeiculoCodigo;
                request.CaracteristicaAnteriorEspecie = caracteristicaAnterior.EspecieVeiculo;
                request.CaracteristicaAnteriorTipoCodigo = caracteristicaAnterior.TipoVeiculoCodigo;
                request.CaracteristicaAnteriorTipo = caracteristicaAnterior.TipoVeiculo;
                request.CaracteristicaAnteriorMarcaModeloCodigo = caracteristicaAnterior.MarcaModeloCodigo;
                request.CaracteristicaAnteriorMarcaModelo = caracteristicaAnterior.MarcaModelo;
                request.CaracteristicaAnteriorPlaca = caracteristicaAnterior.Placa;
                request.CaracteristicaAnteriorUf = caracteristicaAnterior.Uf;
                request.CaracteristicaAnteriorPotencia = caracteristicaAnterior.Potencia;
                request.CaracteristicaAnteriorCilindradas = caracteristicaAnterior.Cilindradas;
                request.CaracteristicaAnteriorCorCodigo = caracteristicaAnterior.CorCodigo;
                request.CaracteristicaAnteriorCor = caracteristicaAnterior.Cor;
                request.CaracteristicaAnteriorCombustivelCodigo = caracteristicaAnterior.CombustivelCodigo;
                request.CaracteristicaAnteriorCombustivel = caracteristicaAnterior.Combustivel;
                request.CaracteristicaAnteriorCapacidadePassageiros = caracteristicaAnterior.CapacidadePassageiros;
                request.CaracteristicaAnteriorCapacidadeCarga = caracteristicaAnterior.CapacidadeCarga;
                request.CaracteristicaAnteriorTara = caracteristicaAnterior.Tara;
                request.CaracteristicaAnteriorPbt = caracteristicaAnterior.Pbt;
                request.CaracteristicaAnteriorCmt = caracteristicaAnterior.Cmt;
                request.CaracteristicaAnteriorAnoFabricacao = caracteristicaAnterior.AnoFabricacao;
                request.CaracteristicaAnteriorAnoModelo = caracteristicaAnterior.AnoModelo;
                request.CaracteristicaAnteriorCarrocariaCodigo = caracteristicaAnterior.CarrocariaCodigo;
                request.CaracteristicaAnteriorCarrocaria = caracteristicaAnterior.Carrocaria;
                request.CaracteristicaAnteriorChassi = caracteristicaAnterior.Chassi;
                request.CaracteristicaAnteriorChassiTipoRemarcacao = caracteristicaAnterior.ChassiTipoRemarcacao;

                Caracteristica caracteristicaAtual = Caracteristica.GetCaracteristica(servicoInstance.CaracteristicaAtualId);
                request.CaracteristicaAtualEspecieCodigo = caracteristicaAtual.EspecieVeiculoCodigo;
                request.CaracteristicaAtualEspecie = caracteristicaAtual.EspecieVeiculo;
                request.CaracteristicaAtualTipoCodigo = caracteristicaAtual.TipoVeiculoCodigo;
                request.CaracteristicaAtualTipo = caracteristicaAtual.TipoVeiculo;
                request.CaracteristicaAtualMarcaModeloCodigo = caracteristicaAtual.MarcaModeloCodigo;
                request.CaracteristicaAtualMarcaModelo = caracteristicaAtual.MarcaModelo;
                request.CaracteristicaAtualPlaca = caracteristicaAtual.Placa;
                request.CaracteristicaAtualUf = caracteristicaAtual.Uf;
                request.CaracteristicaAtualPotencia = caracteristicaAtual.Potencia;
                request.CaracteristicaAtualCilindradas = caracteristicaAtual.Cilindradas;
                request.CaracteristicaAtualCorCodigo = caracteristicaAtual.CorCodigo;
                request.CaracteristicaAtualCor = caracteristicaAtual.Cor;
                request.CaracteristicaAtualCombustivelCodigo = caracteristicaAtual.CombustivelCodigo;
                request.CaracteristicaAtualCombustivel = caracteristicaAtual.Combustivel;
                request.CaracteristicaAtualCapacidadePassageiros = caracteristicaAtual.CapacidadePassageiros;
                request.CaracteristicaAtualCapacidadeCarga = caracteristicaAtual.CapacidadeCarga;
                request.CaracteristicaAtualTara = caracteristicaAtual.Tara;
                request.CaracteristicaAtualPbt = caracteristicaAtual.Pbt;
                request.CaracteristicaAtualCmt = caracteristicaAtual.Cmt;
                request.CaracteristicaAtualAnoFabricacao = caracteristicaAtual.AnoFabricacao;
                request.CaracteristicaAtualAnoModelo = caracteristicaAtual.AnoModelo;
                request.CaracteristicaAtualCarrocariaCodigo = caracteristicaAtual.CarrocariaCodigo;
                request.CaracteristicaAtualCarrocaria = caracteristicaAtual.Carrocaria;
                request.CaracteristicaAtualChassi = caracteristicaAtual.Chassi;
                request.CaracteristicaAtualChassiTipoRemarcacao = caracteristicaAtual.ChassiTipoRemarcacao;

                // The inspection date sent is the process opening date, while emission and
                // validity come from this object after AtualizarDatasDocumento.
                Processo processo = Processo.GetProcesso(this.ProcessoId);
                request.InspecaoData = processo.AberturaDataHora.Date;
                request.EmissaoData = this.InspecaoEmissaoDataHora.Date;
                request.ValidadeData = this.InspecaoVencimentoData.Date;

                string numeroNota = String.Empty;
                // The invoice number is the service's last invoice number. Only if that is empty
                // and the service has an electronic service invoice id is the invoice object
                // consulted.
                numeroNota = NotaFiscalInfo.ObterUltimoNumero(servicoInstance.Id);
                if (numeroNota == String.Empty && servicoInstance.NfseId != Guid.Empty)
                {
                    Nfse nfseInstance;
                    if (Nfse.TryGet(servicoInstance.NfseId, out nfseInstance).Sucesso)
                    {
                        // An empty invoice number, or one longer than ten characters, is replaced
                        // by the RPS number.
                        if (nfseInstance.NfseNumero == String.Empty || nfseInstance.NfseNumero.Length > 10)
                        {
                            numeroNota = nfseInstance.RpsNumero.ToString();
                        }
                        else
                        {
                            numeroNota = nfseInstance.NfseNumero;
                        }
                    }
                }

                // With no invoice number from either source, the request carries 0.
                if (numeroNota == String.Empty)
                {
                    numeroNota = "0";
                }

                // Convert.ToInt32 throws FormatException for non-numeric text and
                // OverflowException above 2147483647. Either one reaches the outer catch and
                // becomes a plain Exception.
                request.NotaFiscalNumero = Convert.ToInt32(numeroNota);

                request.Observacoes = String.Empty;
                if (this.CsvCorrecao)
                {
                    // For a correction, the first line names the replaced document's formatted
                    // number.
                    request.Observacoes = String.Format("ESTE CSV CORRIGE O CSV ANTERIOR DE Nº {0} JÁ CANCELADO.\r\n", instanceCsvAnterior.DravolinCsvNumeroFormatado);
                }

                if (servicoInstance.TipoCsvId == 101 || servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.ANTT.ToString())
                {
                    // Vehicle age is the current year minus the manufacture year, ignoring months.
                    // Example: manufactured 16 years ago gives 16, which is more than 15, so the
                    // text names both resolutions.
                    if (InternalDateTime.Now.Year - request.CaracteristicaAtualAnoFabricacao > 15)
                    {
                        request.Observacoes += "Resoluções ANTT Nº 4777/2015 e 5017/2016 - NBR14040\r\n";
                    }
                    else
                    {
                        request.Observacoes += "Resolução ANTT Nº 4777/2015 - NBR14040\r\n";
                    }
                }
                else if (servicoInstance.TipoCsvId == 102 || servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.MERCOSUL.ToString())
                {
                    request.Observacoes += String.Format("{0} / {1}.\r\n", servicoInstance.TipoCsvNome, servicoInstance.PortariaDescricao);
                }

                // Each stored observation of the service is appended as its own line.
                ObservacaoList observacoes = ObservacaoList.Get(servicoInstance.Id);
                foreach (var observacao in observacoes)
                {
                    request.Observacoes += observacao.Descricao + "\r\n";
                }
                // Every piece appended above ends in "\r\n", so removing the last two characters
                // drops only the final line break. Example: "A\r\nB\r\n" becomes "A\r\nB". Empty
                // text is left untouched.
                if (request.Observacoes.Length > 0)
                {
                    request.Observacoes = request.Observacoes.Remove(request.Observacoes.Length - 2, 2);
                }

                request.ConfirmadoCpf = this._confirmadoCpf;
                request.ConfirmadoDravolinId = this._confirmadoDravolinId;
                request.ConfirmadoNome = this._confirmadoNome;
                request.ConfirmadoCrea = this._confirmadoCrea;

                // With no scopes, request.Escopos is left unset instead of being sent as an empty
                // array.
                if (servicoInstance.Escopos.Count > 0)
                {
                    List<EmitirCsvSolicitacaoEscopo> listEscopos = new List<EmitirCsvSolicitacaoEscopo>();
                    foreach (EscopoChild escopo in servicoInstance.Escopos)
                    {
                        EmitirCsvSolicitacaoEscopo csvSolicitacaoEscopo = new EmitirCsvSolicitacaoEscopo();
                        csvSolicitacaoEscopo.Id = escopo.EscopoId;
                        csvSolicitacaoEscopo.Nome = escopo.EscopoNome;
                        listEscopos.Add(csvSolicitacaoEscopo);
                    }
                    request.Escopos = listEscopos.ToArray();
                }

                // Non-conformities are reloaded for this inspection's Id on each call. The working
                // list is rebuilt only when at least one exists, and is left as it was otherwise.
                this.naoConformidadeList = NaoConformidadeList.Get(this.Id);
                if (this.naoConformidadeList.Count > 0)
                {
                    this.solicitacaoNaoConformidadeList = new List<EmitirCsvSolicitacaoNaoConformidade>();
                    foreach (NaoConformidadeChild naoConformidade in this.naoConformidadeList)
                    {
                        IncluirItemNaoConformidade(naoConformidade);
                    }
                    request.NaoConformidades = this.solicitacaoNaoConformidadeList.ToArray();
                }

                // Type ids 3 and 4 get the GNV block and type id 2 gets the Sinistrado block.
                // Other types send no specific data.
                if (servicoInstance.TipoCsvId == 3 || servicoInstance.TipoCsvId == 4)
                {
                    request.DadosEspecificos = MontarDadosEspecificosGNV(servicoInstance.Id, servicoInstance.PortariaId, servicoInstance.TipoCsvId);
                }
                else if (servicoInstance.TipoCsvId == 2)
                {
                    request.DadosEspecificos = MontarDadosEspecificosSinistrado(servicoInstance.Id);
                }

                request.EmitidoVersaoPonta = this._emitidoVersaoPonta;
                request.EmitidoVersaoBanco = this._emitidoVersaoBanco;

                #endregion

                #region " Atualizar Banco de Dados Local "

                // Dates are recalculated again right before the local save. The issue time
                // recorded locally is therefore taken just before the remote emission.
                AtualizarDatasDocumento(servicoInstance);

                AttributesHaveChanged();
                ApplyEdit();
                Save();

                #endregion

                #region " Enviar Solicitação de Emissão do CSV para o Dravolin. "

                // The remote emission call. A positive return code throws, so the conclusion below
                // is never written when the service reports an error.
                EmitirCsvResposta csvEmitidoResult = Portal.WsEmitirCsv3(credentials, request, ref this._acessoLinkId);
                if (csvEmitidoResult.Retorno.CodigoRetorno > 0)
                {
                    throw new Exception(csvEmitidoResult.Retorno.DescricaoRetorno);
                }

                this.ConcluidoDataHora = InternalDateTime.Now;
                // The inspection status follows the vehicle situation. Only Aprovado gives
                // Aprovada and every other situation gives Reprovada.
                this._status = ((this.SituacaoVeiculo == SituacaoVeiculoInspecao.Aprovado) ? StatusInspecao.Aprovada : StatusInspecao.Reprovada);

                AttributesHaveChanged();
                ApplyEdit();
                this.Save();

                #endregion

                // Only an approved inspection closes its service. The service is fetched again by
                // Id and set to Concluída.
                if (this._status == StatusInspecao.Aprovada)// Aprovada
                {
                    Servico servico = Servico.GetServico(servicoInstance.Id);
                    servico.Status = StatusServico.Concluída;
                    servico.ApplyEdit();
                    servicoInstance = servico.Save();
                }
            }
            catch (Exception ex)
            {
                // Any failure rolls back the in-memory edit level, then rethrows as a plain
                // Exception with only the message. Callers lose the original type and stack and
                // cannot catch RowNotFoundException or similar types from here.
                this.CancelEdit();
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds the GNV block from the stored GNV record of the service. Seven general fields
        /// come first, then six fields for each cylinder. With no GNV record the result is an empty
        /// array instead of an error.
        /// </summary>
        private EmitirCsvSolicitacaoDadoEspecifico[] MontarDadosEspecificosGNV(int servicoId, int portariaId, int tipoCsvId)
        {
            GNV gnv = null;
            List<EmitirCsvSolicitacaoDadoEspecifico> listaEspecificos = new List<EmitirCsvSolicitacaoDadoEspecifico>();

            try
            {
                gnv = GNV.GetGNV(servicoId);
                // For portaria id 1 with type id 4, every value is sent as "N/A", but one cylinder
                // group is still produced for each stored cylinder.
                if (portariaId == 1 && tipoCsvId == 4)
                {
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "Marca do fabricante do redutor de pressão", "N/A"));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "N° de série do redutor de pressão", "N/A"));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "N° da identificação da certificação dos outros componentes", "N/A"));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "Nome da empresa detentora do CAGN", "N/A"));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "Nome do kit detentor do CAGN", "N/A" + " / Nº: " + "N/A"));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "N° do Selo Gás Natural Veicular", "N/A"));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "Identificação do instalador registrado no Inmetro", "N/A"));

                    for (int index = 0; index < gnv.Cilindros.Count; index++)
                    {
                        // Titles are numbered from 1. Example: two cylinders give "CILINDRO 1" and
                        // "CILINDRO 2", for 7 + 2 × 6 = 19 entries in total.
                        string cilindroTitulo = String.Format("CILINDRO {0}", index + 1);

                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "N° da identificação da certificação do cilindro", "N/A"));
                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "Marca do fabricante do cilindro", "N/A"));
                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "N° de série do cilindro", "N/A"));
                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "Capacidade do cilindro (L)", "N/A"));
                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "Data de fabricação do cilindro", "N/A"));
                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "Data limite para a requalificação do cilindro de GNV", "N/A"));
                    }
                }
                else
                {
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "Marca do fabricante do redutor de pressão", gnv.RedutorMarca));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "N° de série do redutor de pressão", gnv.RedutorNumeroSerie));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "N° da identificação da certificação dos outros componentes", gnv.NumeroCertificacaoOutros));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "Nome da empresa detentora do CAGN", gnv.CagnNomeEmpresa));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "Nome do kit detentor do CAGN", gnv.CagnNomeKit + " / Nº: " + gnv.CagnNumero));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "N° do Selo Gás Natural Veicular", gnv.SeloNumero));
                    listaEspecificos.Add(CriarDadoEspecificoValorString("GNV", "Identificação do instalador registrado no Inmetro", gnv.InstaladorIdentificacao));

                    for (int index = 0; index < gnv.Cilindros.Count; index++)
                    {
                        var cilindro = gnv.Cilindros[index];
                        string cilindroTitulo = String.Format("CILINDRO {0}", index + 1);

                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "N° da identificação da certificação do cilindro", cilindro.CertificacaoNumero));
                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "Marca do fabricante do cilindro", cilindro.FabricanteMarca));
                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "N° de série do cilindro", cilindro.NumeroSerie));
                        // Capacity is sent as text through ToString, and the two cylinder dates
                        // use the cylinder's own string forms.
                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "Capacidade do cilindro (L)", cilindro.Capacidade.ToString()));
                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "Data de fabricação do cilindro", cilindro.DataFabricacaoString));
                        listaEspecificos.Add(CriarDadoEspecificoValorString(cilindroTitulo, "Data limite para a requalificação do cilindro de GNV", cilindro.ProximaRequalificacaoString));
                    }
                }
            }
            catch (DataPortalException ex)
            {
                // A DataPortalException caused by RowNotFoundException is swallowed, so a missing
                // GNV record yields whatever entries were added before the failure, usually none.
                if (!(ex.BusinessException is RowNotFoundException))
                {
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return listaEspecificos.ToArray();
        }

        /// <summary>
        /// Builds the five-field Sinistrado block for the service. A missing record gives an empty
        /// array, as in the GNV builder.
        /// </summary>
        private EmitirCsvSolicitacaoDadoEspecifico[] MontarDadosEspecificosSinistrado(int servicoId)
        {
            SIV.Library.Sinistrados.Sinistrado sinistrado = null;
            List<EmitirCsvSolicitacaoDadoEspecifico> listaEspecificos = new List<EmitirCsvSolicitacaoDadoEspecifico>();

            try
            {
                sinistrado = SIV.Library.Sinistrados.Sinistrado.GetSinistrado(servicoId);

                listaEspecificos.Add(CriarDadoEspecificoValorString("Sinistrados", "Tipo de Monta", sinistrado.TipoMonta));
                listaEspecificos.Add(CriarDadoEspecificoValorString("Sinistrados", "UF de origem do veículo", sinistrado.UfOrigem));
                // The three document numbers go through Validar: 0 becomes "N/E" and other values
                // are padded to six digits.
                listaEspecificos.Add(CriarDadoEspecificoValorString("Sinistrados", "N° Nota Fiscal de reparo", Validar(sinistrado.NumeroNotaFiscalReparo, 6)));
                listaEspecificos.Add(CriarDadoEspecificoValorString("Sinistrados", "N° do BO/Similar", Validar(sinistrado.NumeroBO, 6)));
                listaEspecificos.Add(CriarDadoEspecificoValorString("Sinistrados", "N° Nota Fiscal de compra", Validar(sinistrado.NumeroNotaFiscalCompra, 6)));
            }
            catch (DataPortalException ex)
            {
                if (!(ex.BusinessException is RowNotFoundException))
                {
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return listaEspecificos.ToArray();
        }

        /// <summary>
        /// Resets the issue time to now, then sets the due date by service type and document type.
        /// Every branch except the two early returns on a missing Serpro characteristic ends with
        /// AttributesHaveChanged. Service types not listed change only the issue time.
        /// </summary>
        public void AtualizarDatasDocumento(Servico servicoInstance)
        {
            // Written through the field, so no PropertyHasChanged is raised for the issue time.
            // The due-date setters below do notify.
            _inspecaoEmissaoDataHora = new SmartDate(InternalDateTime.Now);

            switch (servicoInstance.TipoServico)
            {

                case TipoServicoEnum.LaudoDravolin:

                    // The process opening date, without its time part, is the base for most due
                    // dates. Only the correction branch counts from today instead.
                    var processoDravolin = Processo.GetProcesso(this.ProcessoId);
                    // Type id 3 gets one year from the process opening date.
                    if (servicoInstance.TipoCsvId == 3)
                    {
                        InspecaoVencimentoData = processoDravolin.AberturaDataHora.Date.AddYears(1);
                    }
                    else if (servicoInstance.TipoCsvId == 101 || servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.ANTT.ToString())
                    {
                        Caracteristica caracteristicaAtual = Caracteristica.GetCaracteristica(servicoInstance.CaracteristicaAtualId);
                        // Same age rule as in ProcessarEmissaoCsv: 15 or fewer calendar years
                        // gives one year of validity and older vehicles get six months. Example:
                        // opened on a given day, a 20-year-old vehicle expires six months later on
                        // the same day of the month.
                        if (InternalDateTime.Now.Year - caracteristicaAtual.AnoFabricacao <= 15)
                        {
                            InspecaoVencimentoData = processoDravolin.AberturaDataHora.Date.AddYears(1);
                        }
                        else
                        {
                            InspecaoVencimentoData = processoDravolin.AberturaDataHora.Date.AddMonths(6);
                        }
                    }
                    else if (servicoInstance.TipoCsvId == 102 || servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.MERCOSUL.ToString())
                    {
                        InspecaoVencimentoData = processoDravolin.AberturaDataHora.Date.AddYears(1);
                    }
                    else if (this.CsvCorrecao)
                    {
                        InspecaoVencimentoData = InternalDateTime.Now.Date.AddDays(30);
                    }
                    else
                    {
                        // The default is 30 days from the process opening date.
                        InspecaoVencimentoData = processoDravolin.AberturaDataHora.Date.AddDays(30);
                    }
                    break;


                case TipoServicoEnum.LaudoSerpro:

                    var processo = Processo.GetProcesso(this.ProcessoId);
                    if (servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.GNV_PERIODICO.ToString())
                    {
                        InspecaoVencimentoData = processo.AberturaDataHora.Date.AddYears(1);
                    }
                    else if (servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.ANTT.ToString())
                    {
                        CaracteristicaSerpro caracteristicaAtual = null;
                        // If the Serpro characteristic cannot be loaded, the method returns at
                        // once: the due date is unchanged, the issue time has already been reset,
                        // and AttributesHaveChanged is not called.
                        if (!CaracteristicaSerpro.TryGet(servicoInstance.CaracteristicaAtualSerproId, out caracteristicaAtual).Sucesso)
                            return;
                        if (InternalDateTime.Now.Year - caracteristicaAtual.AnoFabricacao <= 15)
                        {
                            InspecaoVencimentoData = processo.AberturaDataHora.Date.AddYears(1);
                        }
                        else
                        {
                            InspecaoVencimentoData = processo.AberturaDataHora.Date.AddMonths(6);
                        }
                    }
                    else if (servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.MERCOSUL.ToString())
                    {
                        InspecaoVencimentoData = processo.AberturaDataHora.Date.AddYears(1);
                    }
                    else if (this.CsvCorrecao)// Corrigindo Laudo fora de DRAVOLIN.
                    {
                        InspecaoVencimentoData = InternalDateTime.Now.Date.AddDays(30);
                    }
                    else
                    {
                        InspecaoVencimentoData = processo.AberturaDataHora.Date.AddDays(30);
                    }

                    break;


                case TipoServicoEnum.LaudoSisLit:

                    // The project is found by the service's SisLit identification, re-fetching the
                    // Servico by this object's _servicoId rather than using the argument. Only the
                    // first match is used, and with no match the due date is unchanged.
                    var projetos = ProjetosViewListInfo.ObterPorNomeIdentificacaoRapida(Servico.GetServico(this._servicoId).ProjetoSisLitIdentificacao);

                    if (projetos.Count > 0)
                    {
                        switch (ValidadeProjetoListValue.GetEnum(projetos[0].ValidadeTipo))
                        {
                            case ValidadeProjetoEnum.Anos:
                                // Validity for SisLit projects counts from the current time
                                // including the time of day, unlike the other branches, which
                                // start from midnight.
                                InspecaoVencimentoData = InternalDateTime.Now.AddYears(projetos[0].ValidadeValor);
                                break;
                            case ValidadeProjetoEnum.Dias:
                                InspecaoVencimentoData = InternalDateTime.Now.AddDays(Convert.ToDouble(projetos[0].ValidadeValor));
                                break;
                            case ValidadeProjetoEnum.Meses:
                                InspecaoVencimentoData = InternalDateTime.Now.AddMonths(projetos[0].ValidadeValor);
                                break;
                            case ValidadeProjetoEnum.TempoDeFabricacao:
                                // For this type CalcularValidadeLaudo sets the due date from the
                                // vehicle or equipment age and may leave it unchanged.
                                this.CalcularValidadeLaudo(projetos[0]);
                                break;
                        }
                    }

                    break;

                case TipoServicoEnum.LaudoAuditoriaSerpro:

                    var processoSerpro = Processo.GetProcesso(this.ProcessoId);
                    if (servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.GNV_PERIODICO.ToString())
                    {
                        InspecaoVencimentoData = processoSerpro.AberturaDataHora.Date.AddYears(1);
                    }
                    else if (servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.ANTT.ToString())
                    {
                        CaracteristicaSerpro caracteristicaAtual = null;
                        if (!CaracteristicaSerpro.TryGet(servicoInstance.CaracteristicaAtualSerproId, out caracteristicaAtual).Sucesso)
                            return;
                        if (InternalDateTime.Now.Year - caracteristicaAtual.AnoFabricacao <= 15)
                        {
                            InspecaoVencimentoData = processoSerpro.AberturaDataHora.Date.AddYears(1);
                        }
                        else
                        {
                            InspecaoVencimentoData = processoSerpro.AberturaDataHora.Date.AddMonths(6);
                        }
                    }
                    else if (servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.MERCOSUL.ToString())
                    {
                        InspecaoVencimentoData = processoSerpro.AberturaDataHora.Date.AddYears(1);
                    }
                    else if (this.CsvCorrecao)// Corrigindo Laudo fora de DRAVOLIN.
                    {
                        InspecaoVencimentoData = InternalDateTime.Now.Date.AddDays(30);
                    }
                    else
                    {
                        InspecaoVencimentoData = processoSerpro.AberturaDataHora.Date.AddDays(30);
                    }
                    break;

                // NI changes nothing beyond the issue time already set.
                case TipoServicoEnum.NI:
                    break;

            }
            AttributesHaveChanged();
        }

        /// <summary>
        /// Sets the due date from the service's report subgroup: its Validade value is counted in
        /// days when ValidadeEmDias is true, otherwise in months, starting from the current time.
        /// </summary>
        public void AtualizarDatasLaudo(Servico servicoInstance)
        {
            SubGrupoLaudo subGrupo = SubGrupoLaudo.GetSubGrupoLaudo(servicoInstance.SubGrupoId);
            if (subGrupo.ValidadeEmDias)
            {
                this.InspecaoVencimentoData = InternalDateTime.Now.AddDays(subGrupo.Validade);
            }
            else
            {
                this.InspecaoVencimentoData = InternalDateTime.Now.AddMonths(subGrupo.Validade);
            }
        }

        /// <summary>
        /// Adds the group header entry once per group code. It returns true when the code is
        /// already in the working list and false when it was just added, which
        /// IncluirItemNaoConformidade does not use.
        /// </summary>
        private bool IncluirGrupoNaoConformidade(NaoConformidadeChild naoConformidade)
        {
            string codigo = naoConformidade.GrupoCodigo;
            foreach (EmitirCsvSolicitacaoNaoConformidade itemNaoConformidade in this.solicitacaoNaoConformidadeList)
            {
                // Duplicates are found by a linear scan over every entry already added, headers
                // and items alike.
                if (itemNaoConformidade.Codigo.Equals(codigo)) { return true; }
            }

            EmitirCsvSolicitacaoNaoConformidade nc = new EmitirCsvSolicitacaoNaoConformidade();
            {
                nc.Codigo = naoConformidade.GrupoCodigo;
                nc.Ordem = this.ObterOrdemNaoConformidade(naoConformidade.GrupoCodigo);
                // Group headers carry both Grupo and SubGrupo as true, no evidence text and a
                // value of 0.
                nc.Grupo = true;
                nc.SubGrupo = true;
                nc.Descricao = naoConformidade.GrupoDescricao;
                nc.Evidencia = string.Empty;
                nc.Valor = 0f;
            }

            this.solicitacaoNaoConformidadeList.Add(nc);
            return false;
        }

        /// <summary>
        /// Same dedupe as the group header, keyed by the element code. Element headers are also
        /// marked Grupo and SubGrupo true.
        /// </summary>
        private bool IncluirSubGrupoNaoConformidade(NaoConformidadeChild naoConformidade)
        {
            string codigo = naoConformidade.ElementoCodigo;
            foreach (EmitirCsvSolicitacaoNaoConformidade itemNaoConformidade in this.solicitacaoNaoConformidadeList)
            {
                if (itemNaoConformidade.Codigo.Equals(codigo)) { return true; }
            }

            EmitirCsvSolicitacaoNaoConformidade nc = new EmitirCsvSolicitacaoNaoConformidade
            {
                Codigo = naoConformidade.ElementoCodigo,
                Ordem = this.ObterOrdemNaoConformidade(naoConformidade.ElementoCodigo),
                Grupo = true,
                SubGrupo = true,
                Descricao = naoConformidade.ElementoDescricao,
                Evidencia = string.Empty,
                Valor = 0f
            };
            this.solicitacaoNaoConformidadeList.Add(nc);
            return false;
        }

        /// <summary>
        /// Each non-conformity adds its group and element headers if they are new, then always adds
        /// itself. Example: two items in the same group and element give four entries: group,
        /// element, item, item.
        /// </summary>
        private void IncluirItemNaoConformidade(NaoConformidadeChild naoConformidade)
        {
            this.IncluirGrupoNaoConformidade(naoConformidade);
            this.IncluirSubGrupoNaoConformidade(naoConformidade);

            EmitirCsvSolicitacaoNaoConformidade nc = new EmitirCsvSolicitacaoNaoConformidade();
            {
                nc.Codigo = naoConformidade.NaoConformidadeCodigo;
                // Every entry's order comes from the non-conformity table for its own code, so the
                // receiver can sort headers and items together.
                nc.Ordem = this.ObterOrdemNaoConformidade(naoConformidade.NaoConformidadeCodigo);
                nc.Grupo = false;
                nc.SubGrupo = false;
                nc.Descricao = naoConformidade.NaoConformidadeDescricao;
                // Only item entries carry evidence, taken from the additional description.
                nc.Evidencia = naoConformidade.DescricaoAdicional;
                nc.Valor = 0f;
            }

            this.solicitacaoNaoConformidadeList.Add(nc);
        }

        private int ObterOrdemNaoConformidade(string codigo)
        {
            // A table lookup for each code. Each call made while building the list queries the
            // table again.
            return NaoConformidadeTabelaInfo.GetTabelaNaoConformidadeInfo(codigo).Ordem;
        }

        private static string Validar(int numero, int digitos)
        {
            // Zero means not given and is sent as "N/E".
            if (numero == 0)
                return "N/E";

            // PadLeft only adds zeros. Example: 42 with six digits gives "000042", while a
            // seven-digit number is returned unchanged.
            return numero.ToString().PadLeft(digitos, '0');
        }

        private static EmitirCsvSolicitacaoDadoEspecifico CriarDadoEspecificoValorString(string grupoNome, string campoNome, string valor)
        {
            // String entries use TipoDado "S". The date and number slots are filled with
            // DateTime.MaxValue and 0.
            return new EmitirCsvSolicitacaoDadoEspecifico
            {
                GrupoNome = grupoNome,
                CampoNome = campoNome,
                TipoDado = "S",
                ValorData = DateTime.MaxValue,
                ValorFloat = 0,
                ValorString = valor
            };
        }

        private static EmitirCsvSolicitacaoDadoEspecifico CriarDadoEspecificoValorFloat(string grupoNome, string campoNome, TipoValorFloat tipo, float valor)
        {
            EmitirCsvSolicitacaoDadoEspecifico retorno = new EmitirCsvSolicitacaoDadoEspecifico();
            {
                retorno.GrupoNome = grupoNome;
                retorno.CampoNome = campoNome;
                // Maps the float kind to "B", "I" or "N". An enum value outside these three leaves
                // TipoDado at its default.
                switch (tipo)
                {
                    case TipoValorFloat.Boleano:
                        retorno.TipoDado = "B";
                        break;

                    case TipoValorFloat.inteiro:
                        retorno.TipoDado = "I";
                        break;

                    case TipoValorFloat.Real:
                        retorno.TipoDado = "N";
                        break;
                }
                retorno.ValorData = DateTime.MaxValue;
                retorno.ValorFloat = valor;
                retorno.ValorString = string.Empty;
            }

            return retorno;
        }

        private static EmitirCsvSolicitacaoDadoEspecifico CriarDadoEspecificoValorData(string grupoNome, string campoNome, TipoValorData tipo, DateTime valor)
        {
            EmitirCsvSolicitacaoDadoEspecifico retorno = new EmitirCsvSolicitacaoDadoEspecifico();
            {
                retorno.GrupoNome = grupoNome;
                retorno.CampoNome = campoNome;
                // Maps the date kind to "D", "DH" or "H". The string slot is empty and the number
                // slot is 0.
                switch (tipo)
                {
                    case TipoValorData.Data:
                        retorno.TipoDado = "D";
                        break;

                    case TipoValorData.DataHora:
                        retorno.TipoDado = "DH";
                        break;

                    case TipoValorData.Hora:
                        retorno.TipoDado = "H";
                        break;
                }
                retorno.ValorData = valor;
                retorno.ValorFloat = 0f;
                retorno.ValorString = string.Empty;
            }

            return retorno;
        }

        /// <summary>
        /// Opens a new remote document for this inspection and copies back its Guid, number and
        /// check digit. Only the organisation code from the unit's additional data goes into the
        /// credentials, with no user login.
        /// </summary>
        public void CriarCsvUgc()
        {
            var orgaoDravolin = UnidadeOrganizacionalDadosAdicionais.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            CslaCredentials credentials = new CslaCredentials
            {
                OrgaoCodigo = orgaoDravolin.DravolinCodigo
            };
            IniciarCsvSolicitacao request = new IniciarCsvSolicitacao
            {
                OrgaoNome = UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial,
                OrgaoCnpj = UnidadeOrganizacionalInfo.Instance.CpfCnpj
            };
            // The ref argument lets the service update the object's link id during the call.
            IniciarCsvResposta response = Portal.WsIniciarCsv(credentials, request, ref this._acessoLinkId);
            if (response.Retorno.CodigoRetorno > 0)
            {
                throw new Exception(response.Retorno.DescricaoRetorno);
            }
            else if (response.Dados.UgcCsvId == Guid.Empty)
            {
                throw new Exception(MensagemErro.FalhaAoAbrirInspecaoUGC2);
            }

            this.UgcCsvId = response.Dados.UgcCsvId;
            this.DravolinCsvNumero = response.Dados.DravolinCsvNumero;
            // Convert.ToByte throws OverflowException for check digits above 255 and
            // FormatException for non-numeric text, after UgcCsvId and the number have already
            // been set.
            this.DravolinCsvDigitoVerificador = Convert.ToByte(response.Dados.DravolinCsvDigitoVerificador);
        }

        public StatusDocumentoDravolin VerificarStatusDocumentoDravolin()
        {
            var orgaoDravolin = UnidadeOrganizacionalDadosAdicionais.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            CslaCredentials cslaCredentials = new CslaCredentials
            {
                OrgaoCodigo = orgaoDravolin.DravolinCodigo
            };

            // The lookup uses the Dravolin number, so an inspection whose number is still 0 is
            // queried with 0.
            ValidarStatusCsvResposta responseDravolin = Portal.WsValidarStatusCsv(cslaCredentials, this._dravolinCsvNumero, ref _acessoLinkId);
            if (responseDravolin.Retorno.CodigoRetorno > 0)// Houve algum erro no processamento da requisição.
            {
                throw new Exception(responseDravolin.Retorno.DescricaoRetorno);
            }

            // Verifica o status do documento para atualização do status aqui no MELMELIN.
            switch (responseDravolin.Dados.Status)
            {
                case "A":
                    return StatusDocumentoDravolin.Aceita;

                case "D":
                    return StatusDocumentoDravolin.CanceladaDesativada;

                case "N":
                    return StatusDocumentoDravolin.AguardandoPrazo;

                case "I":
                    return StatusDocumentoDravolin.NaoConforme;

                case "V":
                    return StatusDocumentoDravolin.Vencida;

                case "NE":
                    return StatusDocumentoDravolin.NaoEncontrado;

                default:
                    throw new Csla.Validation.ValidationException(MensagemAlerta.StatusCSVNaoIdentificado);

            }

        }

        /// <summary>
        /// Runs UpdateStatusDravolinCommand through the DataPortal, which may execute it on the
        /// server.
        /// </summary>
        public static void AtualizarStatusInspecoesVencidasDravolin()
        {
            DataPortal.Execute(new UpdateStatusDravolinCommand());
        }

        /// <summary>
        /// Runs UpdateStatusLaudoCommand through the DataPortal.
        /// </summary>
        public static void AtualizarStatusInspecoesVencidasLaudo()
        {
            DataPortal.Execute(new UpdateStatusLaudoCommand());
        }


        public bool PermiteCorrecao
        {
            get
            {
                // Correction is allowed only for an approved inspection, within 60 days of its
                // issue date, that is not itself a correction.
                if (_status == StatusInspecao.Aprovada)
                {
                    // The issue date without its time, plus 60 days, must be today or later.
                    // Example: issued on day D, correction is allowed through day D+60 inclusive.
                    if (_inspecaoEmissaoDataHora.Date.Date.AddDays(60) >= System.DateTime.Today)
                    {
                        return (_inspecaoSubstituidaId == 0);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Links a new inspection to the one it corrects. Copied fields are set first, the old
        /// inspection is set to EmCorrecao and saved, then the new one is saved with
        /// InspecaoSubstituidaId. Characteristics, SisLit data, documents, checklists, photos and
        /// videos follow.
        /// </summary>
        public static void IniciarCorrecao(Inspecao inspecaoSubstituida, Inspecao novaInspecao, int servicoId, TipoServicoEnum tipoServico)
        {
            novaInspecao.SituacaoVeiculo = inspecaoSubstituida.SituacaoVeiculo;
            novaInspecao.ProcessoId = inspecaoSubstituida.ProcessoId;
            novaInspecao.SisLItNumeroDocumentoSelo = inspecaoSubstituida.SisLItNumeroDocumentoSelo;
            novaInspecao.VideosValidados = inspecaoSubstituida.VideosValidados;
            novaInspecao.VideosValidadosDataHora = inspecaoSubstituida.VideosValidadosDataHora;
            novaInspecao.VideosValidadosUsuarioId = inspecaoSubstituida.VideosValidadosUsuarioId;

            // Through the Status setter, so this change is notified and persisted, unlike the
            // direct field writes in the workflow methods.
            inspecaoSubstituida.Status = StatusInspecao.EmCorrecao;
            inspecaoSubstituida.ApplyEdit();
            inspecaoSubstituida.Save();

            novaInspecao.InspecaoSubstituidaId = inspecaoSubstituida.Id;
            novaInspecao.ApplyEdit();
            novaInspecao.Save();

            // Every service type except SisLit gets a correction characteristic. For SisLit it
            // depends on the project.
            if (tipoServico != TipoServicoEnum.LaudoSisLit)
            {
                Caracteristica.GerarCaracteristicaParaCorrecao(servicoId);
            }
            else
            {
                var projetoSisLit = ProjetosViewListInfo.ObterPorNomeIdentificacaoRapida(Servico.GetServico(servicoId).ProjetoSisLitIdentificacao);
                // Reads the first matching project without checking the count, so an empty match
                // throws ArgumentOutOfRangeException after both inspections have already been
                // saved.
                if (projetoSisLit[0].ExigeInformacoesVeiculo)
                    Caracteristica.GerarCaracteristicaParaCorrecao(servicoId);

                novaInspecao.SislitCodigoInspecao = inspecaoSubstituida.SislitCodigoInspecao;
                novaInspecao.SisLItNumeroDocumentoSelo = inspecaoSubstituida.SisLItNumeroDocumentoSelo;
                novaInspecao.SisLitNumeroCertificadoAnterior = inspecaoSubstituida.SisLitNumeroCertificadoAnterior;
                novaInspecao.SislitNumeroCipp = inspecaoSubstituida.SislitNumeroCipp;
                novaInspecao.SislitNumeroCippAnterior = inspecaoSubstituida.SislitNumeroCippAnterior;
                novaInspecao.SislitNumeroCiv = inspecaoSubstituida.SislitNumeroCiv;
                novaInspecao.SislitNumeroCivAnterior = inspecaoSubstituida.SislitNumeroCivAnterior;
                novaInspecao.SislitNumeroPlacaInspecao = inspecaoSubstituida.SislitNumeroPlacaInspecao;
                novaInspecao.SislitNumeroSelo = inspecaoSubstituida.SislitNumeroSelo;
                // Assigning PrimeiraInspecao after the previous numbers means that a true value
                // clears the three "Anterior" numbers just copied.
                novaInspecao.PrimeiraInspecao = inspecaoSubstituida.PrimeiraInspecao;
                novaInspecao.ApplyEdit();
                novaInspecao.Save();

                // Documents are selected with a text filter on the old inspection's Id, and a new
                // record pointing at the new inspection is saved for each.
                DocumentoInspecaoViewListInfo documentos = DocumentoInspecaoViewListInfo.Get(string.Format(" InspecaoId = {0}", inspecaoSubstituida.Id));
                foreach (DocumentoInspecaoViewChildInfo documento in documentos)
                {
                    DocumentoInspecao documentoNovo = DocumentoInspecao.New(documento.ProjetoDocumentoAnexoId, novaInspecao.Id, documento.DiretorioPadraoDocAnexo);
                    documentoNovo.NomeArquivo = documento.NomeArquivo;
                    documentoNovo.TipoArquivo = documento.TipoArquivo;
                    documentoNovo.SubPasta = documento.SubPasta;
                    documentoNovo.ApplyEdit();
                    documentoNovo.Save();
                }

                // Each checklist line is copied field by field onto a new checklist for the new
                // inspection.
                var checklists = CheckListInspecaoViewListInfo.GetByInspecaoId(inspecaoSubstituida.Id);
                foreach (var checklist in checklists)
                {
                    var novoChecklist = CheckListInspecao.New(novaInspecao.Id);
                    novoChecklist.DescricaoAdicional = checklist.DescricaoAdicional;
                    novoChecklist.ElementoCodigo = checklist.ElementoCodigo;
                    novoChecklist.ElementoDescricao = checklist.ElementoDescricao;
                    novoChecklist.GrupoCodigo = checklist.GrupoCodigo;
                    novoChecklist.GrupoDescricao = checklist.GrupoDescricao;
                    novoChecklist.NaoConformidadeCodigo = checklist.NaoConformidadeCodigo;
                    novoChecklist.NaoConformidadeDescricao = checklist.NaoConformidadeDescricao;
                    novoChecklist.Ordem = checklist.Ordem;
                    novoChecklist.Reprovado = checklist.Reprovado;

                    novoChecklist.ApplyEdit();
                    novoChecklist.Save();
                }
            }

            // Photos are copied by the old inspection toward the new Id, while videos are pulled
            // by the new inspection from the old Id.
            inspecaoSubstituida.AtualizarFotoManualParaCorrecao(novaInspecao.Id);
            novaInspecao.AtualizarVideosParaCorrecao(inspecaoSubstituida.Id);
        }

        /// <summary>
        /// Copies every manual photo of this inspection into a new photo record for the given
        /// inspection, including hash and correction links.
        /// </summary>
        private void AtualizarFotoManualParaCorrecao(int inspecaoNovaId)
        {
            foreach (var foto in FotosManualList.Get(this._id))
            {
                var fotoNova = FotoManual.New();
                fotoNova.Altura = foto.Altura;
                fotoNova.Descricao = foto.Descricao;
                fotoNova.FotoTipoId = foto.FotoTipoId;
                fotoNova.ImagemTarjada = foto.ImagemTarjada;
                fotoNova.ImagemTipo = foto.ImagemTipo;
                fotoNova.InclusaoDataHora = foto.InclusaoDataHora;
                fotoNova.InspecaoId = inspecaoNovaId;
                fotoNova.Largura = foto.Largura;
                fotoNova.Nome = foto.Nome;
                fotoNova.SubPasta = foto.SubPasta;
                fotoNova.FotoChassi = foto.FotoChassi;
                fotoNova.FotoCITraseira = foto.FotoCITraseira;
                fotoNova.FotoCIDianteira = foto.FotoCIDianteira;
                fotoNova.FotoCorrigida = foto.FotoCorrigida;
                fotoNova.FotoCorrigidaId = foto.FotoCorrigidaId;
                fotoNova.Hash = foto.Hash;
                // A copy that CSLA does not consider savable (invalid or not dirty) is skipped
                // without raising an error.
                if (fotoNova.IsSavable)
                {
                    fotoNova.ApplyEdit();
                    fotoNova.Save();
                }
            }
        }

        /// <summary>
        /// Método de correção para vínkular os vídeos de acordo com os vídeo da correção.
        /// </summary>
        /// <param name="inspecaoAntigaId"></param>
        private void AtualizarVideosParaCorrecao(int inspecaoAntigaId)
        {
            //Obter vídeos da inspeção.
            var listVideoChild = VideoInspecaoViewListInfo.GetPorInspecaoId(inspecaoAntigaId);
            foreach (var videoChild in listVideoChild)
            {
                // Each copy is created for this inspection's RegistroId and the original camera,
                // and the file metadata is copied over.
                var videoInspecaoCorrigido = VideoInspecao.New(this.RegistroId, videoChild.CameraGravacaoId);
                videoInspecaoCorrigido.InspecaoId = this.Id;
                videoInspecaoCorrigido.ArquivoCaminhoOrigem = videoChild.ArquivoCaminhoOrigem;
                videoInspecaoCorrigido.ArquivoCopiadoDataHora = videoChild.ArquivoCopiadoDataHora;
                videoInspecaoCorrigido.ArquivoCriadoDataHora = videoChild.ArquivoCriadoDataHora;
                videoInspecaoCorrigido.ArquivoDuracao = videoChild.ArquivoDuracao;
                videoInspecaoCorrigido.ArquivoNome = videoChild.ArquivoNome;
                videoInspecaoCorrigido.ArquivoSubPastaDestino = videoChild.ArquivoSubPastaDestino;
                VideoInspecao.TrySave(ref videoInspecaoCorrigido);
            }
        }

        /// <summary>
        /// Undoes a correction in this order: the replaced inspection goes back to Aprovada, the
        /// service's characteristic is swapped back, the correction characteristic is cancelled,
        /// the not-yet-issued certificate number is deleted, and the last cancelled certificate is
        /// restored.
        /// </summary>
        public void CancelarCorrecao(Servico servicoInstance)
        {
            Inspecao inspecaoSubstituida = GetInspecao(InspecaoSubstituidaId, (servicoInstance.TipoServico == TipoServicoEnum.LaudoDravolin));

            inspecaoSubstituida.Status = StatusInspecao.Aprovada;
            inspecaoSubstituida.ApplyEdit();
            inspecaoSubstituida.Save();

            // The current characteristic id is kept so that CancelarCaracteristicaCorrecao can act
            // on the correction's characteristic after the swap.
            int caracteristicaId = servicoInstance.CaracteristicaAtualId;
            servicoInstance.CaracteristicaAtualId = servicoInstance.CaracteristicaSubstituidaId;
            servicoInstance.CaracteristicaSubstituidaId = 0;
            servicoInstance.ApplyEdit();
            servicoInstance.Save();

            Caracteristica.CancelarCaracteristicaCorrecao(servicoInstance, caracteristicaId);

            CertificadoViewListInfo certificados = CertificadoViewListInfo.GetPorServicoId(servicoInstance.Id);

            try
            {
                // Deletes the certificate number whose status is false. A missing row is ignored
                // and any other data-portal error is logged and rethrown.
                SIV.Library.Tabelas.TabelaCertificado.CertificadoNumero.Delete(certificados.ObterCertificadoPorStatus(false).Numero);
            }
            catch (DataPortalException ex)
            {
                if (!(ex.BusinessException is RowNotFoundException))
                {
                    LogEventViewer.Error(LogEventViewer.SIVWinApplicationName, ex.ToString(), MethodBase.GetCurrentMethod().Name, "Ordem de Servico - Deleta CI gerado.");
                    throw ex;
                }
            }
            catch (Csla.Validation.ValidationException)
            {
                // ainda não emitiu a ultima CI mais atualiza o ultimo como cancelado para não ficar faltando.
            }

            // Clears the cancelled flag and reason on the last cancelled certificate. When there
            // is none, the ValidationException is only logged.
            try
            {
                SIV.Library.Tabelas.TabelaCertificado.CertificadoNumero certificadoNumero = SIV.Library.Tabelas.TabelaCertificado.CertificadoNumero.Get(certificados.ObterUltimoCertificadoCancelado().Numero);
                certificadoNumero.Cancelado = false;
                certificadoNumero.CanceladoMotivo = string.Empty;
                certificadoNumero.ApplyEdit();
                certificadoNumero.Save();
            }
            catch (Csla.Validation.ValidationException ex)
            {
                LogEventViewer.Error(LogEventViewer.SIVWinApplicationName, ex.ToString(), MethodBase.GetCurrentMethod().Name, "Ordem de Servico - Restaura CI");
                // ainda não emitiu a ultima CI e não tem como atualizar o ultimo como cancelado.
            }
        }

        /// <summary>
        /// The same rollback as CancelarCorrecao without the certificate steps. The process link is
        /// also moved back to the replaced inspection.
        /// </summary>
        public void CancelarCorrecaoOutros(Servico servicoInstance)
        {
            Inspecao inspecaoSubstituida = GetInspecao(InspecaoSubstituidaId, (servicoInstance.TipoServico == TipoServicoEnum.LaudoDravolin));

            inspecaoSubstituida.Status = StatusInspecao.Aprovada;
            inspecaoSubstituida.ProcessoId = this._processoId;
            inspecaoSubstituida.ApplyEdit();
            inspecaoSubstituida.Save();

            int caracteristicaId = servicoInstance.CaracteristicaAtualId;
            servicoInstance.CaracteristicaAtualId = servicoInstance.CaracteristicaSubstituidaId;
            servicoInstance.CaracteristicaSubstituidaId = 0;
            servicoInstance.ApplyEdit();
            servicoInstance.Save();

            Caracteristica.CancelarCaracteristicaCorrecao(servicoInstance, caracteristicaId);

            CertificadoViewListInfo.GetPorServicoId(servicoInstance.Id);
        }

        /// <summary>
        /// Syncs the local status with the remote document status. When a status changes, the
        /// service and the inspection are saved and then a ValidationException carries the
        /// explanatory message, so callers receive the change as an exception. Returns true only
        /// when the document is not found remotely.
        /// </summary>
        public bool AtualizaStatusInspecao(Servico servico)
        {
            StatusDocumentoDravolin responseStatusDocumento = this.VerificarStatusDocumentoDravolin();

            string mensagem = string.Empty;
            switch (responseStatusDocumento)
            {
                case StatusDocumentoDravolin.Aceita:
                    mensagem = "Este CSV foi aceito no Dravolin. O status da Inspeção será atualizado para Aprovado.";
                    // Aceita and AguardandoPrazo both approve the inspection and conclude the
                    // service.
                    this.Status = StatusInspecao.Aprovada;
                    servico.Status = StatusServico.Concluída;
                    break;
                case StatusDocumentoDravolin.AguardandoPrazo:
                    mensagem = "Este CSV foi emitido para o Dravolin. O status da Inspeção será atualizado para Aprovado.";
                    this.Status = StatusInspecao.Aprovada;
                    servico.Status = StatusServico.Concluída;
                    break;
                case StatusDocumentoDravolin.NaoConforme:
                    mensagem = "Este CSV foi emitido para o Dravolin. O status da Inspeção será atualizado para Reprovado.";
                    this.Status = StatusInspecao.Reprovada;
                    servico.Status = StatusServico.Ativa;
                    break;
                case StatusDocumentoDravolin.CanceladaDesativada:
                    mensagem = "Este CSV está cancelado no Dravolin. O status da Inspeção será atualizado para Cancelado.";
                    // A remote cancellation changes only the inspection, but the service is still
                    // saved below.
                    this.Status = StatusInspecao.Cancelada;
                    break;
                case StatusDocumentoDravolin.NaoEncontrado:
                    return true;
            }

            // An expired document leaves the message empty, so nothing is saved and false is
            // returned.
            if (!mensagem.Equals(string.Empty))
            {
                servico.ApplyEdit();
                servico.Save();
                this.ApplyEdit();
                this.Save();
                throw new Csla.Validation.ValidationException(mensagem);
            }
            return false;
        }

        #endregion

        #region " Metodos Complementares "

        /// <summary>
        /// Shared text for a status. EmCorrecao, Aprovada and ReprovadaSisCsv get fixed texts, and
        /// every other value uses its enum name.
        /// </summary>
        internal static string ObterStatusString(StatusInspecao status, int inspecaoSubstituidaId)
        {
            if (status == StatusInspecao.EmCorrecao)
            {
                return "Correção solicitada";
            }
            if (status == StatusInspecao.Aprovada)
            {
                // An approved inspection that replaced another one reads "Aprovada com correção".
                if (inspecaoSubstituidaId > 0)
                {
                    return "Aprovada com correção";
                }
                return "Aprovada";
            }
            if (status == StatusInspecao.ReprovadaSisCsv)
            {
                return "Reprovada pelo SISCSV";
            }
            return status.ToString();
        }

        /// <summary>
        /// Maps a stored status code, compared with the names of the estado values, to display
        /// text. It covers fewer values than StatusCsvSerproString.
        /// </summary>
        internal static string ObterStatusCsvSerproString(string statusCsvSerpro)
        {
            if (statusCsvSerpro == estado.CANCELADO.ToString())
            {
                return "Cancelado";
            }
            if (statusCsvSerpro == estado.EMITIDO_NAO_ASSINADO.ToString() || statusCsvSerpro == estado.EMITIDO_ASSINADO.ToString())
            {
                return "Emitido";
            }
            if (statusCsvSerpro == estado.NAO_CONFIRMADO.ToString())
            {
                return string.Empty;
            }
            if (statusCsvSerpro == estado.NAO_EMITIDO.ToString())
            {
                return "Não Assinado";
            }
            // An unknown non-empty code gives blank text. Only an empty or null code gives "Não
            // Registrado".
            return string.IsNullOrEmpty(statusCsvSerpro) ? "Não Registrado" : string.Empty;
        }

        public void DesvincularProcesso()
        {
            // Zero is stored as NULL by the parameter builders, so saving removes the process link
            // in the database.
            ProcessoId = 0;
            ApplyEdit();
            Save();
        }

        /// <summary>
        /// Método para obter a primeira inspecao associada ao processo quando CSV é fora de validade.
        /// </summary>
        /// <returns>Inspecao</returns>
        public Inspecao ObterPrimeiraInspecaoEmitida()
        {
            // A process link is required. Without one, an exception with the ProcessoNaoObtido
            // alert is thrown.
            if (this._processoId == 0)
            {
                throw new Exception(MensagemAlerta.ProcessoNaoObtido);
            }

            // The view lookup selects by both service and process. A null result returns null, and
            // a match is fetched with the Dravolin flag set to true.
            var invecaoView = InspecaoViewListInfo.GetPrimeiraInspecaoEmitidaPorServico(this._servicoId, this._processoId);
            if (invecaoView == null) { return null; }
            return GetInspecao(invecaoView.Id, true);
        }

        /// <summary>
        /// Concluir inspeção de laudo.
        /// </summary>
        public void ConcluirInspecaoLaudo()
        {
            // Only an Aberta inspection is concluded. The conclusion time is kept if already set.
            if (this._status == StatusInspecao.Aberta)
            {
                // A situation other than Aprovado or Reprovado leaves the status Aberta, but the
                // conclusion time below is still filled.
                if (this._situacaoVeiculo == SituacaoVeiculoInspecao.Aprovado)
                {
                    this._status = StatusInspecao.Aprovada;
                }
                if (this._situacaoVeiculo == SituacaoVeiculoInspecao.Reprovado)
                {
                    this._status = StatusInspecao.Reprovada;
                }
                // DateTime.MaxValue is this field's empty value, so only an unset conclusion time
                // is replaced with now.
                if (this._concluidoDataHora.Date == DateTime.MaxValue)
                {
                    this._concluidoDataHora.Date = InternalDateTime.Now;
                }

                AttributesHaveChanged();
            }
        }

        #region " Métodos para sincronizar com o UGC - Acessibilidade "

        /// <summary>
        /// Builds the registration request for the accessibility service: placa without mask,
        /// chassis, organisation code, one-letter characteristic type, inspector data, and every
        /// manual photo with its image bytes.
        /// </summary>
        public RegistrarProcessoMelmelinSolicitacao ObterSolicitacaoProcessoUgcAcessibilidade(Servico servico, UsuarioAutenticado userInfo, ConsultarUsuarioDravolinRespostaDados consultarUsuarioDravolinRespostaDados)
        {
            var orgaoDravolin = UnidadeOrganizacionalDadosAdicionais.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            RegistrarProcessoMelmelinSolicitacao inspecao = new RegistrarProcessoMelmelinSolicitacao();
            {
                inspecao.DadosProcessoMelmelin = new ProcessoMelmelin();
                inspecao.DadosProcessoMelmelin.Placa = MaskedString.RemoveMask(servico.Placa);
                inspecao.DadosProcessoMelmelin.Chassi = servico.Chassi;
                inspecao.DadosProcessoMelmelin.InclusaoDataHora = InternalDateTime.Now;
                inspecao.DadosProcessoMelmelin.CodigoMelmelin = orgaoDravolin.DravolinCodigo;
                // The characteristic type is sent as the first letter of its enum name.
                inspecao.DadosProcessoMelmelin.CaracteristicaTipo = servico.TipoCaracteristicaAcessibilidade.ToString().Substring(0, 1);
                inspecao.DadosProcessoMelmelin.InspetorCpf = MaskedString.RemoveMask(userInfo.Cpf);
                inspecao.DadosProcessoMelmelin.InspetorNome = userInfo.NomeCompleto;
                inspecao.DadosProcessoMelmelin.UgcCsvId = this._ugcCsvId.ToString();
            }

            var listaFotos = new List<FotoMelmelin>();

            var fotosObrigatorias = FotosManualList.Get(_id);
            // With no photos at all the method throws before the detailed check, which would give
            // the ProcessoFotograficoIncompleto message instead.
            if (fotosObrigatorias.Count == 0) { throw new Exception(MensagemAlerta.VerifiqueFotosAcessibilidade); }

            // Reloads the photos and checks that each required type is present. Failures throw, so
            // the photo list is built only for a complete set.
            ValidarFotosObrigatoriasAcessibilidade(servico.TipoCaracteristicaAcessibilidade);

            foreach (var fotoAtual in fotosObrigatorias)
            {
                var foto = new FotoMelmelin();
                foto.Altura = fotoAtual.Altura;
                foto.ImagemDescricao = fotoAtual.FotoTipoInfo.TextoToolTip;
                foto.ImagemNumero = fotoAtual.FotoTipoInfo.FotoNumero;
                foto.ImagemTipo = fotoAtual.ImagemTipo;
                foto.InclusaoDataHora = fotoAtual.InclusaoDataHora;
                foto.Largura = fotoAtual.Largura;
                foto.Nome = fotoAtual.Nome;
                foto.Imagem = fotoAtual.Imagem;

                listaFotos.Add(foto);
            }
            inspecao.DadosProcessoMelmelin.ListaFoto = listaFotos.ToArray();
            return inspecao;
        }

        /// <summary>
        /// Throws at the first required photo type missing for this inspection. Photo number 10 is
        /// never required, and the service's portaria id exempts 9, or 8 and 9.
        /// </summary>
        public void ValidarFotosObrigatoriasAcessibilidade(TipoCaracteristicaAcessibilidade tipoCaracteristica)
        {
            var photos = FotosManualList.Get(this._id);
            var servico = Servico.GetServico(_servicoId);

            TabelaFotosTiposListInfo tabelaFotos;
            // The required types are read by the first letter of the service's own characteristic
            // type. A failed lookup throws with the lookup's description.
            var resposta = TabelaFotosTiposListInfo.TryGetCaracteristicaTipo(
                servico.TipoCaracteristicaAcessibilidade.ToString().Substring(0, 1),
                out tabelaFotos);
            if (!resposta.Sucesso)
                throw new Exception(resposta.Descricao);

            foreach (var itemtabelaFotos in tabelaFotos)
            {
                if (itemtabelaFotos.FotoNumero == 10) { continue; }
                if (servico.PortariaId == 9 && itemtabelaFotos.FotoNumero == 9) { continue; }
                if (servico.PortariaId == 8 && (itemtabelaFotos.FotoNumero == 8 || itemtabelaFotos.FotoNumero == 9)) { continue; }
                // The photo is found by its image number, and a null result means that type is
                // missing.
                if (photos.GetByImagemNumero(itemtabelaFotos.FotoNumero) == null)
                {
                    throw new Exception(MensagemAlerta.ProcessoFotograficoIncompleto);
                }
            }
        }

        #endregion

        #region " Data Access "

        /// <summary>
        /// Always throws. Error number 50000 becomes the "edited by another user" message, two
        /// named constraints get their own messages, and anything else is rethrown unchanged.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            else if (ex.Message.Contains("PK_Inspecoes"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, _id.ToString()));
            }
            else if (ex.Message.Contains("IX_Inspecoes_AberturaDataHora_Status"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_Inspecoes_AberturaDataHora_Status, _id.ToString()));
            }
            else
            {
                throw ex;
            }
        }

        /// <summary>
        /// Finds the date to use as the inspection date: the linked process's opening time if there
        /// is one, otherwise the replaced inspection's date for a correction, otherwise this
        /// inspection's opening time. Each call fetches the inspection with the Dravolin flag
        /// false.
        /// </summary>
        public static DateTime ObterDataInspecaoSisLit(int inspecaoId)
        {

            Inspecao inspecao = GetInspecao(inspecaoId, false);

            if (inspecao.ProcessoId > 0)
            {
                Processo processoLaudo = Processo.GetProcesso(inspecao.ProcessoId);

                return processoLaudo.AberturaDataHora;
            }
            else if (inspecao.CsvCorrecao)
            {
                // Follows the correction chain back. Example: C replaces B and B replaces A; with
                // no process links the result is A's opening time.
                return ObterDataInspecaoSisLit(inspecao.InspecaoSubstituidaId);
            }
            return inspecao.AberturaDataHora;
        }

        /// <summary>
        /// Sets the due date from the age of the vehicle or equipment, using the project's four
        /// validity bands in months. The date is written through the field and only
        /// AttributesHaveChanged is called.
        /// </summary>
        public void CalcularValidadeLaudo(ProjetosViewChildInfo projeto)
        {
            // Projects that need both vehicle and equipment data and belong to the organisation
            // named in the operational parameters, compared case-insensitively, keep the current
            // due date.
            if (projeto.ExigeInformacoesVeiculo &&
                projeto.ExigeInformacoesEquipamento &&
                projeto.OrgaoNomeIdentificacaoRapida.ToUpper() == ParametrosOperacionais.Instance.OrgaoIpemIdentificacao.ToUpper())
            {
                return;
            }

            DateTime dataVencimentoInspecao = DateTime.MinValue;
            DateTime dataInspecao = this._aberturaDataHora.Date;
            double anosFabricacao = 0;
            // For vehicle-only projects, age is the current year minus the manufacture year,
            // ignoring months.
            if (projeto.ExigeInformacoesVeiculo && !projeto.ExigeInformacoesEquipamento)
            {
                var servicoInfo = Servico.GetServico(this._servicoId);
                var caracteristicaVeiculo = Caracteristica.GetCaracteristica(servicoInfo.CaracteristicaAtualId);
                if (caracteristicaVeiculo != null)
                {
                    anosFabricacao = InternalDateTime.Now.Date.Year - caracteristicaVeiculo.AnoFabricacao;
                }
            }

            // When equipment data is required it overrides any vehicle age. With no equipment the
            // method returns without changing the date.
            if (projeto.ExigeInformacoesEquipamento)
            {
                SivWinEquipamentoViewListInfo equipamentos;
                SivWinEquipamentoViewListInfo.TryGetByServicoId(this._servicoId, out equipamentos);
                if (equipamentos.Count == 0) { return; }
                // Equipment age uses the inspection opening date with fractional months, and 12.00
                // keeps the division in floating point. Example: opened in month 3 of year Y, made
                // in month 9 of year Y−12, gives 12 + (3−9)/12 = 11.5, which falls in the 10-to-15
                // band.
                anosFabricacao = (dataInspecao.Year - equipamentos[0].DataFabricacao.Year) +
                    ((dataInspecao.Month - equipamentos[0].DataFabricacao.Month) / 12.00);
            }


            // Band limits: up to 10 years, above 10 up to 15, above 15 up to 20, and above 20. A
            // project needing neither vehicle nor equipment data has age 0 and falls in the first
            // band.
            if (anosFabricacao <= 10)
            {
                dataVencimentoInspecao = dataInspecao.AddMonths(projeto.ValidadeLaudoT10);
            }
            else if (anosFabricacao > 10 && anosFabricacao <= 15)
            {
                dataVencimentoInspecao = dataInspecao.AddMonths(projeto.ValidadeLaudoT10A15);
            }
            else if (anosFabricacao > 15 && anosFabricacao <= 20)
            {
                dataVencimentoInspecao = dataInspecao.AddMonths(projeto.ValidadeLaudoT15A20);
            }
            else
            {
                dataVencimentoInspecao = dataInspecao.AddMonths(projeto.ValidadeLaudoT20);
            }

            // Counted from the opening date's time of day, not from midnight.
            this._inspecaoVencimentoData.Date = dataVencimentoInspecao;
            this.AttributesHaveChanged();
        }

        /// <summary>
        /// Verificar se a resposta da consulta prévia possui CSV Pendente.
        /// </summary>
        /// <param name="respostaSerpro">Resposta ta Consulta Prévia do Serpro.</param>
        /// <param name="csvNumero">Retorno do Número do CSV pendente.</param>
        /// <returns></returns>
        public static bool VerificarExistenciaCsvPendenteSerpro(consultaPreviaResponse respostaSerpro, out string csvNumero)
        {
            csvNumero = string.Empty;
            bool retorno = false;
            try
            {
                foreach (var observacao in respostaSerpro.diagnostico.observacoes)
                {
                    if (observacao.Contains("MELMELIN requisitante possui CSV pendente") ||
                        observacao.Contains("MELMELIN requisitante possui CSVs pendentes"))
                    {
                        retorno = true;
                        if (observacao.Contains("MELMELIN requisitante possui CSV pendente"))
                        {
                            // Takes 17 characters from a fixed position. The "#########-##/####"
                            // mask is also 17 characters long: 9 + 1 + 2 + 1 + 4.
                            csvNumero = observacao.Substring(68, 17);
                            if (!string.IsNullOrEmpty(MaskedString.RenderMask(MaskedString.RemoveMask(csvNumero), "#########-##/####")))
                            {
                                break;
                            }
                            // A fragment that does not render under the mask is discarded and the
                            // scan goes on.
                            csvNumero = string.Empty;
                        }
                        else if (observacao.Contains("MELMELIN requisitante possui CSVs pendentes"))
                        {
                            csvNumero = observacao.Substring(72, 17);
                            if (!string.IsNullOrEmpty(MaskedString.RenderMask(MaskedString.RemoveMask(csvNumero), "#########-##/####")))
                            {
                                break;
                            }
                            csvNumero = string.Empty;
                        }
                    }
                }
            }
            catch { }

            return retorno;
        }

        /// <summary>
        /// Método para instanciar objeto de negócio. Método disponível somente para caso de correção de laudo.
        /// </summary>
        /// <param name="servicoId">Id do servico.</param>
        /// <param name="versaoAplicacao">Inspecao.</param>
        /// <returns></returns>
        public static Mensagem TryNew(int servicoId, string versaoAplicacao, out Inspecao businessObject)
        {
            // Wraps NewInspecao, and so the Dravolin overload, in the Mensagem pattern: failures
            // are turned into the returned message and the object stays null.
            Mensagem resultado = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = NewInspecao(servicoId, versaoAplicacao);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }
            return resultado;
        }

        /// <summary>
        /// Método para obter um objeto de negócio de um registro da tabela.
        /// </summary>
        /// <param name="id">Id do registro.</param>
        /// <param name="businessObject">Objeto com registro existente.</param>
        /// <param name="verificarHasData">Define se o método deverá retorna uma Mensagem caso o objeto não tenha dados retornados.</param>
        /// <returns></returns>
        public static Mensagem TryGet(int id, bool isServicoDravolin, out Inspecao businessObject, bool verificarHasData = true)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;
            try
            {
                // On an exception the message is returned and businessObject stays null.
                businessObject = GetInspecao(id, isServicoDravolin);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
                return resultado;
            }
            // A fetched object without data is reported as not found only when verificarHasData is
            // true.
            if (verificarHasData && !businessObject.HasData)
            {
                resultado = new Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return resultado;
            }
            return resultado;
        }

        public static Mensagem TrySave(ref Inspecao businessObject)
        {
            Mensagem resultado = new Mensagem();
            try
            {
                // A null reference is reported through the ArgumentoNulo message, which includes
                // the stack trace, instead of being thrown to the caller.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                resultado = new Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return resultado;
            }

            try
            {
                // An invalid object is not saved. Its broken rules are returned as text in the
                // message.
                if (!businessObject.IsValid)
                {
                    resultado = new Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return resultado;
                }
                businessObject.ApplyEdit();
                // Save's result replaces the caller's reference, which is why the parameter is
                // passed by ref.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref resultado);
            }
            return resultado;
        }

        public static Mensagem TryDelete(int id)
        {
            Mensagem resultado = new Mensagem();
            try
            {
                // Any error from the delete, including those mapped by CheckDataBaseRules, is
                // converted into the returned message.
                DeleteInspecao(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref resultado);
            }
            return resultado;
        }

        #endregion

        /// <summary>
        /// Bulk expiry for the service type codes LD and LA. It runs as a single UPDATE over all
        /// matching rows, without loading business objects.
        /// </summary>
        [Serializable()]
        private class UpdateStatusDravolinCommand : CommandBase
        {
            public UpdateStatusDravolinCommand()
            {
            }

            protected override void DataPortal_Execute()
            {
                // Uses a plain SqlConnection with no connection-error wrapping, so failures reach
                // the caller as raw SqlException.
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // Expires inspections of LD and LA services that are still Aberta and
                        // were opened before today (midnight), matching the on-read rule in
                        // Status.
                        string textoSql = "UPDATE Inspecoes " +
                                  "set Inspecoes.Status = @StatusVencida " +
                                  "FROM Servicos " +
                                  "INNER JOIN Inspecoes on Inspecoes.Servicoid = Servicos.Id " +
                                  "WHERE (Servicos.TipoServico = 'LD' OR Servicos.TipoServico = 'LA') " +
                                  " AND Inspecoes.AberturaDataHora < @DataLimite " +
                                  " AND Inspecoes.Status = @StatusEmitida";

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = textoSql;
                        // Status values are sent as int. Note that @StatusEmitida holds the Aberta
                        // value.
                        cm.Parameters.AddWithValue("@StatusVencida", (int)StatusInspecao.Vencida);
                        // The cutoff is today's midnight, so any open inspection opened before
                        // today is expired.
                        cm.Parameters.AddWithValue("@DataLimite", InternalDateTime.Now.Date);
                        cm.Parameters.AddWithValue("@StatusEmitida", (int)StatusInspecao.Aberta);
                        cm.ExecuteNonQuery();
                    }

                }
            }
        }

        /// <summary>
        /// Bulk expiry for the service type code LG, with its own error mapping.
        /// </summary>
        [Serializable()]
        private class UpdateStatusLaudoCommand : CommandBase
        {
            public UpdateStatusLaudoCommand()
            {
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        // A connection failure is wrapped in DatabaseConnectionException, unlike
                        // in the other command.
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sSQL = "UPDATE Inspecoes " +
                                      "set Inspecoes.Status = @StatusVencida " +
                                      "FROM Servicos " +
                                      "INNER JOIN Inspecoes on Inspecoes.Servicoid = Servicos.Id " +
                                      "WHERE Servicos.TipoServico = 'LG' " +
                                      " AND Inspecoes.AberturaDataHora < @DataLimite" +
                                      " AND Inspecoes.Status = @StatusEmitida";
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sSQL;
                        cm.Parameters.AddWithValue("@StatusVencida", (int)StatusInspecao.Vencida);
                        cm.Parameters.AddWithValue("@DataLimite", InternalDateTime.Now.AddHours(-VencimentoInspecaoLaudoDias));
                        cm.Parameters.AddWithValue("@StatusEmitida", (int)StatusInspecao.Aberta);

                        try
                        {
                            cm.ExecuteNonQuery();
                        }
                        catch (SqlException ex)
                        {
                            CheckDataBaseRules(ex);
                        }
                    }
                }
            }

            /// <summary>
            /// Only error number 50000 is mapped. Every other SqlException is rethrown unchanged.
            /// </summary>
            private void CheckDataBaseRules(SqlException ex)
            {
                if (ex.Number == 50000)
                {
                    throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
                }
                else
                {
                    throw ex;
                }
            }
        }


        #region " ENUM "

        /// <summary>
        /// Informar o tipo do dado.
        /// </summary>
        public enum TipoValorData
        {
            /// <summary>
            /// Each value maps to a TipoDado code in CriarDadoEspecificoValorData: DataHora to
            /// "DH", Data to "D" and Hora to "H".
            /// </summary>
            DataHora = 0,
            Data = 1,
            Hora = 2
        }

        /// <summary>
        /// Informar o tipo do dado.
        /// </summary>
        public enum TipoValorFloat
        {
            /// <summary>
            /// Each value maps to a TipoDado code in CriarDadoEspecificoValorFloat: Boleano to "B",
            /// inteiro to "I" and Real to "N".
            /// </summary>
            Boleano = 0,
            inteiro = 1,
            Real = 2
        }
        #endregion

        #endregion
    }
}
