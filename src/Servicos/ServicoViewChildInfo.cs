using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIV.Library.Listas.TipoServico;
using Csla.Validation;

namespace SIV.Library.Servicos
{
    /// <summary>
    /// ServicoViewChildInfo (read only).
    /// </summary>
    [Serializable]
    public class ServicoViewChildInfo : ReadOnlyBase<ServicoViewChildInfo>
    {
        #region Business Properties

        private int _id = 0;

        /// <summary>
        /// Gets the Id.
        /// </summary>
        /// <value>The Id.</value>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        private TipoServicoEnum _tipoServico = TipoServicoEnum.LaudoDravolin;

        /// <summary>
        /// Gets the Tipo Servico.
        /// </summary>
        /// <value>The Tipo Servico.</value>
        public TipoServicoEnum TipoServico
        {
            get { return _tipoServico; }
        }

        private int _notaFiscalId = 0;

        /// <summary>
        /// Gets the Nota Fiscal Id.
        /// </summary>
        /// <value>The Nota Fiscal Id.</value>
        public int NotaFiscalId
        {
            get { return _notaFiscalId; }
        }

        private int _servicoNumero = 0;

        /// <summary>
        /// Gets the Servico Numero.
        /// </summary>
        /// <value>The Servico Numero.</value>
        public int ServicoNumero
        {
            get { return _servicoNumero; }
        }
        
        /// <summary>
        /// Gets o número do serviço com padding com zeros
        /// </summary>
        public string ServicoNumeroString
        {
            // Pads to at least six digits, so 42 becomes "000042". Numbers with six or more digits
            // are left unchanged and never truncated.
            get { return _servicoNumero.ToString().PadLeft(6, '0'); }
        }

        /// <summary>
        /// All SmartDate fields start with EmptyIsMin false, so an empty value means MaxValue.
        /// FetchObject passes each field's own EmptyIsMin back to the reader, so a null column
        /// keeps that same convention.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(false);

        /// <summary>
        /// Gets o Abertura Data Hora.
        /// </summary>
        /// <value>The Abertura Data Hora.</value>
        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora.Date; }
        }

        public string AberturaDataHoraString
        {
            // SmartDate.Text gives an empty string for an empty date, unlike the DateTime property
            // above, which yields the empty-date sentinel.
            get { return _aberturaDataHora.Text; }
        }

        private SmartDate _dataLimiteRetorno = new SmartDate(false);

        /// <summary>
        /// Gets a data limite máxima para retorno de laudo Dravolin.
        /// </summary>
        public DateTime DataLimiteRetorno
        {
            get { return _dataLimiteRetorno.Date; }
        }

        /// <summary>
        /// Gets a data limite máxima para retorno de laudo Dravolin.
        /// </summary>
        public string DataLimiteRetornoString
        {
            // This formats the raw Date, so an empty deadline prints the DateTime.MaxValue day,
            // "31/12/9999", rather than a blank.
            get { return _dataLimiteRetorno.Date.ToString("dd/MM/yyyy"); }
        }

        private string _placa = string.Empty;

        /// <summary>
        /// Gets the Placa.
        /// </summary>
        /// <value>The Placa.</value>
        public string Placa
        {
            get { return _placa; }
        }

        private string _chassi = string.Empty;

        /// <summary>
        /// Gets the Chassi.
        /// </summary>
        /// <value>The Chassi.</value>
        public string Chassi
        {
            get { return _chassi; }
        }

        private bool _chassiRemarcado = false;

        /// <summary>
        /// Gets the Chassi Remarcado.
        /// </summary>
        /// <value><c>true</c> if Chassi Remarcado; otherwise, <c>false</c>.</value>
        public bool ChassiRemarcado
        {
            get { return _chassiRemarcado; }
        }

        private Guid _clienteId = Guid.Empty;

        /// <summary>
        /// Gets the Cliente Id.
        /// </summary>
        /// <value>The Cliente Id.</value>
        public Guid ClienteId
        {
            get { return _clienteId; }
        }

        private Guid _proprietarioId = Guid.Empty;

        /// <summary>
        /// Gets the Proprietario Id.
        /// </summary>
        /// <value>The Proprietario Id.</value>
        public Guid ProprietarioId
        {
            get { return _proprietarioId; }
        }

        private Guid _condutorId = Guid.Empty;

        /// <summary>
        /// Gets the Condutor Id.
        /// </summary>
        /// <value>The Condutor Id.</value>
        public Guid CondutorId
        {
            get { return _condutorId; }
        }

        private int _caracteristicaAnteriorId = 0;

        /// <summary>
        /// Gets the Caracteristica Anterior Id.
        /// </summary>
        /// <value>The Caracteristica Anterior Id.</value>
        public int CaracteristicaAnteriorId
        {
            get { return _caracteristicaAnteriorId; }
        }

        private int _caracteristicaAtualId = 0;

        /// <summary>
        /// Gets the Caracteristica Atual Id.
        /// </summary>
        /// <value>The Caracteristica Atual Id.</value>
        public int CaracteristicaAtualId
        {
            get { return _caracteristicaAtualId; }
        }

        private int _caracteristicaSubstituidaId = 0;

        /// <summary>
        /// Gets the Caracteristica Substituida Id.
        /// </summary>
        /// <value>The Caracteristica Substituida Id.</value>
        public int CaracteristicaSubstituidaId
        {
            get { return _caracteristicaSubstituidaId; }
        }

        private int _caracteristicaCrlvId = 0;

        /// <summary>
        /// Gets the Caracteristica Crlv Id.
        /// </summary>
        /// <value>The Caracteristica Crlv Id.</value>
        public int CaracteristicaCrlvId
        {
            get { return _caracteristicaCrlvId; }
        }

        private string _observacoes = string.Empty;

        /// <summary>
        /// Gets the Observacoes.
        /// </summary>
        /// <value>The Observacoes.</value>
        public string Observacoes
        {
            get { return _observacoes; }
        }

        private int _tipoCsvId = 0;

        /// <summary>
        /// Gets the Tipo Csv Id.
        /// </summary>
        /// <value>The Tipo Csv Id.</value>
        public int TipoCsvId
        {
            get { return _tipoCsvId; }
        }

        private string _tipoCsvNome = string.Empty;

        /// <summary>
        /// Gets the Tipo Csv Nome.
        /// </summary>
        /// <value>The Tipo Csv Nome.</value>
        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }

        private int _subGrupoId = 0;

        /// <summary>
        /// Gets the Sub Grupo Id.
        /// </summary>
        /// <value>The Sub Grupo Id.</value>
        public int SubGrupoId
        {
            get { return _subGrupoId; }
        }

        private string _subGrupoDescricao = string.Empty;

        /// <summary>
        /// Gets the Sub Grupo Descricao.
        /// </summary>
        /// <value>The Sub Grupo Descricao.</value>
        public string SubGrupoDescricao
        {
            get { return _subGrupoDescricao; }
        }

        private int _tipoLaudoId = 0;

        /// <summary>
        /// Gets the Tipo Laudo Id.
        /// </summary>
        /// <value>The Tipo Laudo Id.</value>
        public int TipoLaudoId
        {
            get { return _tipoLaudoId; }
        }

        private string _tipoLaudoNome = string.Empty;

        /// <summary>
        /// Gets the Tipo Laudo Nome.
        /// </summary>
        /// <value>The Tipo Laudo Nome.</value>
        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
        }

        private bool _requerAutorizacao = false;

        /// <summary>
        /// Gets the Requer Autorizacao.
        /// </summary>
        /// <value>The Requer Autorizacao.</value>
        public bool RequerAutorizacao
        {
            get { return _requerAutorizacao; }
        }

        private int _autorizacaoNumero = 0;

        /// <summary>
        /// Gets the Autorizacao Numero.
        /// </summary>
        /// <value>The Autorizacao Numero.</value>
        public int AutorizacaoNumero
        {
            get { return _autorizacaoNumero; }
        }

        private string _autorizacaoDescricao = string.Empty;

        /// <summary>
        /// Gets the Autorizacao Descricao.
        /// </summary>
        /// <value>The Autorizacao Descricao.</value>
        public string AutorizacaoDescricao
        {
            get { return _autorizacaoDescricao; }
        }

        private SmartDate _autorizacaoDataVencimento = new SmartDate(false);

        public string AutorizacaoDataVencimentoString
        {
            // This has the same behaviour as the deadline text. An empty expiry date formats
            // DateTime.MaxValue instead of a blank string.
            get { return _autorizacaoDataVencimento.Date.ToString("dd/MM/yyyy"); }
        }

        private int _portariaId = 0;

        /// <summary>
        /// Gets the Portaria Id.
        /// </summary>
        /// <value>The Portaria Id.</value>
        public int PortariaId
        {
            get { return _portariaId; }
        }

        private int _prisma = 0;

        /// <summary>
        /// Gets the Prisma.
        /// </summary>
        /// <value>The Prisma.</value>
        public int Prisma
        {
            get { return _prisma; }
        }

        private bool _analiseGases = false;

        /// <summary>
        /// Gets the Analisegases.
        /// </summary>
        /// <value>The Analisegases.</value>
        public bool AnaliseGases
        {
            get { return _analiseGases; }
        }

        private StatusServico _status = StatusServico.Ativa;

        /// <summary>
        /// Gets o Status.
        /// </summary>
        /// <value>The Status.</value>
        public StatusServico Status
        {
            //Verifica se o laudo pode estar vencido, a data limite é menor que o sysdate
            get
            {
                // An order only becomes overdue while it is still open, is a Dravolin report, and
                // its return deadline falls strictly before today's date. An order due today is
                // not yet overdue. The deadline field is built with SmartDate(false), so an empty
                // deadline reads as DateTime.MaxValue and never trips this check.
                if (_status == StatusServico.Ativa && _tipoServico == TipoServicoEnum.LaudoDravolin && _dataLimiteRetorno.Date < DateTime.Today)
                    _status = StatusServico.Vencida;

                return _status;
            }
        }

        /// <summary>
        /// This returns the stored status text as loaded, or as already changed by a previous read
        /// of Status. It does not run the overdue check itself, so read Status first if the text
        /// must reflect it.
        /// </summary>
        public string StatusString
        {
            get { return _status.ToString(); }
        }

        private Guid _indicacaoId = Guid.Empty;

        /// <summary>
        /// Gets the Indicacao Id.
        /// </summary>
        /// <value>The Indicacao Id.</value>
        public Guid IndicacaoId
        {
            get { return _indicacaoId; }
        }

        private decimal _valorServico = 0;

        /// <summary>
        /// Gets the Valor Servico.
        /// </summary>
        /// <value>The Valor Servico.</value>
        public decimal ValorServico
        {
            get { return _valorServico; }
        }

        private Guid _ordemServicoEmitidoUsuarioId = Guid.Empty;

        /// <summary>
        /// Gets the Emitido Usuario Id.
        /// </summary>
        /// <value>The Emitido Usuario Id.</value>
        public string OrdemServicoEmitidoUsuarioId
        {
            // The Guid is exposed as text, so a missing user reads as the all-zero Guid string
            // rather than null or empty.
            get { return _ordemServicoEmitidoUsuarioId.ToString(); }
        }

        private SmartDate _ordemServicoEmitidoDataHora = new SmartDate(false);

        /// <summary>
        /// Gets the Ordem de Serviço Emitido Data Hora.
        /// </summary>
        /// <value>The Emitido Data Hora.</value>
        public DateTime OrdemServicoEmitidoDataHora
        {
            get { return _ordemServicoEmitidoDataHora.Date; }
        }

        private Guid _csvEmitidoUsuarioId = Guid.Empty;

        /// <summary>
        /// Gets the Csv Emitido Usuario Id.
        /// </summary>
        /// <value>The Csv Emitido Usuario Id.</value>
        public string CsvEmitidoUsuarioId
        {
            get { return _csvEmitidoUsuarioId.ToString(); }
        }

        private SmartDate _csvEmitidoDataHora = new SmartDate(false);

        /// <summary>
        /// Gets o Csv Emitido Data Hora.
        /// </summary>
        /// <value>The Emitido Data Hora.</value>
        public DateTime CsvEmitidoDataHora
        {
            get { return _csvEmitidoDataHora.Date; }
        }

        private Guid _seloEmitidoUsuarioId = Guid.Empty;

        /// <summary>
        /// Gets the Selo Emitido Usuario Id.
        /// </summary>
        /// <value>The Selo Emitido Usuario Id.</value>
        public string SeloEmitidoUsuarioId
        {
            get { return _seloEmitidoUsuarioId.ToString(); }
        }

        private SmartDate _seloEmitidoDataHora = new SmartDate(false);

        /// <summary>
        /// Gets the Selo Emitido Data Hora.
        /// </summary>
        /// <value>The Selo Emitido Data Hora.</value>
        public DateTime SeloEmitidoDataHora
        {
            get { return _seloEmitidoDataHora.Date; }
        }

        private decimal _valorNotaFiscalDesconto = 0;

        /// <summary>
        /// Gets the Valor Nota Fiscal Desconto.
        /// </summary>
        /// <value>The Valor Nota Fiscal Desconto.</value>
        public decimal ValorNotaFiscalDesconto
        {
            get { return _valorNotaFiscalDesconto; }
        }

        private string _canceladoMotivo = string.Empty;

        /// <summary>
        /// Gets the Cancelado Motivo.
        /// </summary>
        /// <value>The Cancelado Motivo.</value>
        public string CanceladoMotivo
        {
            get { return _canceladoMotivo; }
        }

        private SmartDate _canceladoDataHora = new SmartDate(false);

        /// <summary>
        /// Gets the Cancelado Data Hora.
        /// </summary>
        /// <value>The Cancelado Data Hora.</value>
        public DateTime CanceladoDataHora
        {
            get { return _canceladoDataHora.Date; }
        }

        public string CanceladoDataHoraString
        {
            get { return _canceladoDataHora.Text; }
        }

        private string _canceladoPor = string.Empty;

        /// <summary>
        /// Gets the Cancelado por.
        /// </summary>
        /// <value>The Cancelado por.</value>
        public string CanceladoPor
        {
            get { return _canceladoPor; }
        }

        private string _projetoSisLitIdentificacao = string.Empty;

        /// <summary>
        /// Gets the Projeto Sislit Identificacao.
        /// </summary>
        /// <value>The Projeto Sislit Identificacao.</value>
        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
        }

        private string _projetoRQAIdentificacao = string.Empty;

        /// <summary>
        /// Gets the Projeto RQA Identificacao.
        /// </summary>
        /// <value>The Projeto RQA Identificacao.</value>
        public string ProjetoRQAIdentificacao
        {
            get { return _projetoRQAIdentificacao; }
        }

        /// <summary>
        /// Gets la descrição formatada do serviço conforma seu tipo, para exibir grid de listas no programa.
        /// </summary>
        public string DescricaoServicoFormatada
        {
            get
            {
                // The grid text comes from a different column for each service type. A new
                // TipoServicoEnum value falls into the default branch and shows an empty
                // description until a case is added here.
                switch (_tipoServico)              

                {                    
                    case TipoServicoEnum.LaudoDravolin:                        
                        return _tipoCsvNome;                   
                    case TipoServicoEnum.LaudoSerpro:                              
                        // Serpro reports use the Serpro CSV type name rather than the local one,
                        // because each type fills its own column.
                        return  _tipoCsvSerproNome;
                    case TipoServicoEnum.LaudoGeral:                        
                        return _tipoLaudoNome;
                    case TipoServicoEnum.LaudoRQA:                        
                        return _projetoRQAIdentificacao;
                    case TipoServicoEnum.LaudoSisLit:                        
                        return _projetoSisLitIdentificacao;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Decorator com o número, placa do veículo e descrição do serviço.
        /// </summary>
        public string DescricaoServicoPlacaVeiculo
        {
            get
            {
                // For example, number 42, plate "ABC1234" and CSV name "X" produce "42 - ABC1234 -
                // X". The number is printed here without the zero padding that ServicoNumeroString
                // applies.
                return string.Format("{0} - {1} - {2}", _servicoNumero, _placa, DescricaoServicoFormatada);
            }
        }

        public bool IsPortariaAcessibilidade
        {
            get
            {
                // Only portaria ids 8 and 9 count as accessibility portarias. These same two ids
                // are mapped again in TipoCaracteristicaAcessibilidade, so both places must change
                // together.
                if (_portariaId == 8 ||
                    _portariaId == 9)
                { return true; }
                else { return false; }
            }
        }

        /// <summary>
        /// Descobre se o serviço se refere a uma portaria de acessibilidade, trata-se de uma variável auxiliar que depende da existência da portaria na base
        /// das portarias de acessibilidade. 
        /// </summary>
        public TipoCaracteristicaAcessibilidade TipoCaracteristicaAcessibilidade
        {
            get
            {
                // Id 8 maps to Urbano and id 9 to Rodoviario. Any other id, including 0 when no
                // portaria was loaded, gives ND.
                if (_portariaId == 8)
                { return TipoCaracteristicaAcessibilidade.Urbano; }

                else if (_portariaId == 9)
                { return TipoCaracteristicaAcessibilidade.Rodoviario; }

                else
                { return TipoCaracteristicaAcessibilidade.ND; }
            }
        }

        private SmartDate _concluidoDataHora = new SmartDate(false);

        public DateTime ConcluidoDataHora
        {
            get { return _concluidoDataHora.Date; }
        }

        public string ConcluidoDataHoraString
        {
            get { return _concluidoDataHora.Text; }
        }

        private string _tipoCsvSerproId = string.Empty;

        /// <summary>
        /// Gets has Tipo CSV Serpro ID content.
        /// </summary>
        public string TipoCsvSerproId
        {
            get { return _tipoCsvSerproId; }
        }

        private string _tipoCsvSerproNome = string.Empty;

        /// <summary>
        /// Gets has Tipo CSV Serpro nome.
        /// </summary>
        public string TipoCsvSerproNome
        {
            get { return _tipoCsvSerproNome; }
        }

        private string _descricaoNovaMarcaModeloSerpro = string.Empty;

        /// <summary>
        /// Gets has Descricao NOVA marca modelo Serpro, para serviços onde há mudança de marca dos versos.
        /// </summary>
        public string DescricaoNovaMarcaModeloSerpro
        {
            get { return _descricaoNovaMarcaModeloSerpro; }
        }

        /// <summary>
        /// Essa propriedade é usada no cat_portaria acessibilidade, para verificar se a característica digitada que deu erro veio do serpro ou da base própria.
        /// </summary>
        private Guid _caracteristicaAnteriorSerproId = Guid.Empty;

        public Guid CaracteristicaAnteriorSerproId
        {
            get { return _caracteristicaAnteriorSerproId; }
        }

        private Guid _caracteristicaAtualSerproId = Guid.Empty;

        public Guid CaracteristicaAtualSerproId
        {
            get { return _caracteristicaAtualSerproId; }
        }

        private Guid _caracteristicaSubstituidaSerproId = Guid.Empty;

        public Guid CaracteristicaSubstituidaSerproId
        {
            get { return _caracteristicaSubstituidaSerproId; }
        }

        private Guid _caracteristicaCrlvSerproId = Guid.Empty;

        public Guid CaracteristicaCrlvSerproId
        {
            get { return _caracteristicaCrlvSerproId; }
        }

        private string _veiculoEmplacadoRenavam = string.Empty;

        /// <summary>
        /// Gets has Veiculo_emplacado_ Renavam.
        /// </summary>
        public string VeiculoEmplacadoRenavam
        {
            get { return _veiculoEmplacadoRenavam; }
        }

        private string _veiculoEmplacadoUf = string.Empty;

        /// <summary>
        /// Gets has veiculo emplacado UF.
        /// </summary>
        public string VeiculoEmplacadoUf
        {
            get { return _veiculoEmplacadoUf; }
        }

        private bool _ordemServicoVinculada = false;

        public bool OrdemServicoVinculada
        {
            get { return _ordemServicoVinculada; }
        }

        private int _ordemServicoVinculadaSisCsv = 0;

        public int OrdemServicoVinculadaSisCsv
        {
            get { return _ordemServicoVinculadaSisCsv; }
        }

        private SmartDate _ordemServicoVinculadaDataHora = new SmartDate(false);

        /// <summary>
        /// Unlike most date properties, this one returns the SmartDate itself, so callers can test
        /// IsEmpty instead of comparing against MaxValue.
        /// </summary>
        public SmartDate OrdemServicoVinculadaDataHora
        {
            get { return _ordemServicoVinculadaDataHora; }
        }

        private Guid _ordemServicoVinculadaUsuarioId = Guid.Empty;

        public Guid OrdemServicoVinculadaUsuarioId
        {
            get { return _ordemServicoVinculadaUsuarioId; }
        }

        private string _ordemServicoVinculadaUsuarioNome = string.Empty;

        public string OrdemServicoVinculadaUsuarioNome
        {
            get { return _ordemServicoVinculadaUsuarioNome; }
        }

        public string TipoCSVUniversal
        {
            get
            {
                // The local CSV type name wins whenever it is non-empty. The Serpro name is used
                // only as a fallback, so a row with both filled shows the local name.
                if (!string.IsNullOrEmpty(_tipoCsvNome))
                    return _tipoCsvNome;
                else
                    return _tipoCsvSerproNome;
            }
        }

        public bool RequerAutorizacaoByTipoCsv
        {
            // The comparison is exact and case-sensitive against the Serpro CSV type id. An empty
            // id, or one with different casing or extra spaces, gives false.
            get { return _tipoCsvSerproId == "NORMAL" || _tipoCsvSerproId == "ARTESANAL" || _tipoCsvSerproId == "SINISTRADO"; }
        }

        private TipoCertificado _certificadoTipo = TipoCertificado.CPSV;

        public string CertificadoTipoString
        {
            get { return TipoCertificadoListValue.GetValor(_certificadoTipo); }
        }

        public TipoCertificado CertificadoTipo
        {
            get { return _certificadoTipo; }
        }

        private Guid _rtConsultouBinId = Guid.Empty;

        public Guid RtConsultouBinId
        {
            get { return _rtConsultouBinId; }
        }

        private SmartDate _ciEmitidoDataHora = new SmartDate(false);

        public SmartDate CiEmitidoDataHora
        {
            get { return _ciEmitidoDataHora; }
        }

        private Guid _ciEmitidoUsuarioId = Guid.Empty;

        public Guid CiEmitidoUsuarioId
        {
            get { return _ciEmitidoUsuarioId; }
        }

        private string _ciEmitidoUsuarioNome = string.Empty;

        public string CiEmitidoUsuarioNome
        {
            get { return _ciEmitidoUsuarioNome; }
        }

        private bool _ciEmitido2Via = false;

        public bool CiEmitido2Via
        {
            get { return _ciEmitido2Via; }
        }

        private bool _csvEmitido2Via = false;

        public bool CsvEmitido2Via
        {
            get { return _csvEmitido2Via; }
        }

        private bool _anttEmitido2Via = false;

        public bool AnttEmitido2Via
        {
            get { return _anttEmitido2Via; }
        }

        private SmartDate _anttEmitidoDataHora = new SmartDate(false);

        public SmartDate AnttEmitidoDataHora
        {
            get { return _anttEmitidoDataHora; }
        }

        private Guid _anttEmitidoUsuarioId = Guid.Empty;

        public Guid AnttEmitidoUsuarioId
        {
            get { return _anttEmitidoUsuarioId; }
        }

        private bool _servicoIntegradoAlterdata = false;

        public bool ServicoIntegradoAlterdata
        {
            get { return _servicoIntegradoAlterdata; }
        }

        private string _csvNumeroDesistido = string.Empty;

        public string CsvNumeroDesistido
        {
            get { return _csvNumeroDesistido; }
        }

        private string _csvNumeroReavaliado = string.Empty;

        public string CsvNumeroReavaliado
        {
            get { return _csvNumeroReavaliado; }
        }

        /// <summary>
        /// CSLA uses this value for equality and hashing of the read-only object. Two instances
        /// loaded with the same Id therefore compare as equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion
        #region Factory Methods

        /// <summary>
        /// Only code inside this assembly can build an instance from a reader positioned on a row.
        /// The reader is not advanced here.
        /// </summary>
        internal static ServicoViewChildInfo GetServicoViewChildInfo(SafeDataReader dr)
        {
            return new ServicoViewChildInfo(dr);
        }

        #endregion
        #region Constructor

        private ServicoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion
        #region Factory Methods

        /// <summary>
        /// Factory method. Creates an empty <see cref="ServicoViewChildInfo"/> object.
        /// </summary>
        /// <returns>A reference to the new <see cref="ServicoViewChildInfo"/> object.</returns>
        public static ServicoViewChildInfo GetBlankObject()
        {
            // A null reader makes Fetch return at once, so every field keeps its declared default.
            // In that case Status stays EmAberto and TipoServico stays LaudoDravolin, while the
            // deadline is empty (MaxValue), so Status does not report it as overdue.
            return new ServicoViewChildInfo(null);
        }

        #endregion
        #region Data Access

        /// <summary>
        /// Loads a <see cref="ServicoViewChildInfo"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader dr)
        {
            // A null reader is the signal for a blank object, not an error. It leaves the object
            // with its defaults.
            if (dr == null) { return; }

            // Scalar columns are read before children so that child loading can rely on the
            // parent's fields being set.
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetInt32("Id");
                // The type column is stored as text and converted through the list-value helper.
                // What an unknown text produces depends on that helper.
                _tipoServico = TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
                _notaFiscalId = dr.GetInt32("NotaFiscalId");
                _servicoNumero = dr.GetInt32("ServicoNumero");
                // Opening and deadline times are read as local time. Callers comparing them with
                // DateTime.Today, as Status does, depend on that.
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                _dataLimiteRetorno = dr.GetSmartDate("DataLimiteRetorno", _dataLimiteRetorno.EmptyIsMin, DateTimeKind.Local);
                _placa = dr.GetString("Placa");
                _chassi = dr.GetString("Chassi");
                _chassiRemarcado = dr.GetBoolean("ChassiRemarcado");
                _clienteId = dr.GetGuid("ClienteId");
                _proprietarioId = dr.GetGuid("ProprietarioId");
                _condutorId = dr.GetGuid("CondutorId");
                _caracteristicaAnteriorId = dr.GetInt32("CaracteristicaAnteriorId");
                _caracteristicaAtualId = dr.GetInt32("CaracteristicaAtualId");
                _caracteristicaSubstituidaId = dr.GetInt32("CaracteristicaSubstituidaId");
                _caracteristicaCrlvId = dr.GetInt32("CaracteristicaCrlvId");
                _observacoes = dr.GetString("Observacoes");
                _tipoCsvId = dr.GetInt32("TipoCsvId");
                _tipoCsvNome = dr.GetString("TipoCsvNome");
                _subGrupoId = dr.GetInt32("SubGrupoId");
                _subGrupoDescricao = dr.GetString("SubGrupoDescricao");
                _tipoLaudoId = dr.GetInt32("TipoLaudoId");
                _tipoLaudoNome = dr.GetString("TipoLaudoNome");
                _requerAutorizacao = dr.GetBoolean("RequerAutorizacao");
                _autorizacaoNumero = dr.GetInt32("AutorizacaoNumero");
                _autorizacaoDescricao = dr.GetString("AutorizacaoDescricao");
                _autorizacaoDataVencimento = dr.GetSmartDate("AutorizacaoDataVencimento", _autorizacaoDataVencimento.EmptyIsMin, DateTimeKind.Local);
                _portariaId = dr.GetInt32("PortariaId");
                _prisma = dr.GetInt32("Prisma");
                _analiseGases = dr.GetBoolean("Analisegases");
                // Status is stored as a byte and cast straight to the enum. A byte with no
                // matching member still casts, and then falls outside every named status.
                _status = (StatusServico)dr.GetByte("Status");
                _indicacaoId = dr.GetGuid("IndicacaoId");
                _valorServico = dr.GetDecimal("ValorServico");
                _ordemServicoEmitidoUsuarioId = dr.GetGuid("OrdemServicoEmitidoUsuarioId");
                _ordemServicoEmitidoDataHora = dr.GetSmartDate("OrdemServicoEmitidoDataHora", _ordemServicoEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _csvEmitidoUsuarioId = dr.GetGuid("CsvEmitidoUsuarioId");
                _csvEmitidoDataHora = dr.GetSmartDate("CsvEmitidoDataHora", _csvEmitidoDataHora.EmptyIsMin);
                _seloEmitidoUsuarioId = dr.GetGuid("SeloEmitidoUsuarioId");
                _seloEmitidoDataHora = dr.GetSmartDate("SeloEmitidoDataHora", _seloEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _valorNotaFiscalDesconto = dr.GetDecimal("ValorNotaFiscalDesconto");
                _canceladoMotivo = dr.GetString("CanceladoMotivo");
                _canceladoDataHora = dr.GetSmartDate("CanceladoDataHora", _canceladoDataHora.EmptyIsMin);
                _canceladoPor = dr.GetString("CanceladoPor");
                _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
                _projetoRQAIdentificacao = dr.GetString("ProjetoRQAIdentificacao");
                _concluidoDataHora = dr.GetSmartDate("ConcluidoDataHora", _concluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _tipoCsvSerproId = dr.GetString("TipoCsvSerproId");
                _tipoCsvSerproNome = dr.GetString("TipoCsvSerproNome");
                _descricaoNovaMarcaModeloSerpro = dr.GetString("DescricaoNovaMarcaModeloSerpro");
                _caracteristicaAnteriorSerproId = dr.GetGuid("CaracteristicaAnteriorSerproId");
                _caracteristicaAtualSerproId = dr.GetGuid("CaracteristicaAtualSerproId");
                _caracteristicaSubstituidaSerproId = dr.GetGuid("CaracteristicaSubstituidaSerproId");
                _caracteristicaCrlvSerproId = dr.GetGuid("CaracteristicaCrlvSerproId");
                _veiculoEmplacadoRenavam = dr.GetString("VeiculoEmplacadoRenavam");
                _veiculoEmplacadoUf = dr.GetString("VeiculoEmplacadoUf");
                _ordemServicoVinculada = dr.GetBoolean("OrdemServicoVinculada");
                _ordemServicoVinculadaSisCsv = dr.GetInt32("OrdemServicoVinculadaSisCsv");
                _ordemServicoVinculadaDataHora = dr.GetSmartDate("OrdemServicoVinculadaDataHora", _ordemServicoVinculadaDataHora.EmptyIsMin, DateTimeKind.Local);
                _ordemServicoVinculadaUsuarioId = dr.GetGuid("OrdemServicoVinculadaUsuarioId");
                _ordemServicoVinculadaUsuarioNome = dr.GetString("OrdemServicoVinculadaUsuarioNome");
                // The certificate type is read as text and mapped to the enum, the same way
                // TipoServico is mapped.
                _certificadoTipo = TipoCertificadoListValue.GetEnum(dr.GetString("CertificadoTipo"));
                _rtConsultouBinId = dr.GetGuid("RtConsultouBinId");
                _ciEmitidoDataHora = dr.GetSmartDate("CiEmitidoDataHora", _ciEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _ciEmitidoUsuarioId = dr.GetGuid("CiEmitidoUsuarioId");
                _ciEmitidoUsuarioNome = dr.GetString("CiEmitidoUsuarioNome");
                _ciEmitido2Via = dr.GetBoolean("CiEmitido2Via");
                _csvEmitido2Via = dr.GetBoolean("CsvEmitido2Via");
                _anttEmitido2Via = dr.GetBoolean("AnttEmitido2Via");
                _anttEmitidoDataHora = dr.GetSmartDate("AnttEmitidoDataHora", _anttEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _anttEmitidoUsuarioId = dr.GetGuid("AnttEmitidoUsuarioId");
                _servicoIntegradoAlterdata = dr.GetBoolean("ServicoIntegradoAlterdata");
                _csvNumeroDesistido = dr.GetString("CsvNumeroDesistido");
                _csvNumeroReavaliado = dr.GetString("CsvNumeroReavaliado");
            }
            catch (Exception ex)
            {
                // Any failure while reading, such as a missing column or a wrong type, is wrapped
                // in DataReaderException with the original as the inner exception. The object may
                // then be left partly filled.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// No child collections are loaded. The method exists as the second step of Fetch.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
