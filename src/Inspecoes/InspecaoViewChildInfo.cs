/*
 * Holds one read-only row describing an inspection request and exposes it, with derived text, for
 * listing and display. Instances are created only through GetInspecaoViewChildInfo, which hands a
 * positioned SafeDataReader to FetchObject. FetchObject copies every column into private fields
 * and wraps any read failure in DataReaderException. After loading, only the Status getter changes
 * a field: it marks an open request as Vencida once its opening day has passed. Members that read
 * _status directly see that change only after Status has been read. Every other member is either a
 * plain getter or builds text from loaded fields, such as zero-padded number and digit pairs, a
 * description picked by service type code, and masked or placeholder strings.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIV.Library.Servicos;
using Otimiza;

namespace SIV.Library.Inspecoes
{
    /// <summary>
    /// Serializable is required by CSLA's base classes, which copy objects by serialization when
    /// they cross the data portal or are cloned.
    /// </summary>
    [Serializable()]
    public class InspecaoViewChildInfo : ReadOnlyBase<InspecaoViewChildInfo>
    {
        #region Business Methods

        /// <summary>
        /// String fields start empty, and SafeDataReader returns an empty string for a null column,
        /// so a missing value shows up as empty rather than null.
        /// </summary>
        private string _tipoServico = string.Empty;
        private int _id;
        private int _servicoId;
        private int _servicoNumero;
        private int _processoId;
        private int _inspecaoSubstituidaId;
        /// <summary>
        /// Guid fields default to Guid.Empty, which is also what SafeDataReader returns for a null
        /// column, so Guid.Empty means no linked record here.
        /// </summary>
        private Guid _ugcCsvId = Guid.Empty;
        private int _dravolinCsvNumero;
        private byte _dravolinCsvDigitoVerificador;
        /// <summary>
        /// Dates built with SmartDate(false) treat an empty value as the latest possible date, and
        /// FetchObject passes each field's EmptyIsMin back to GetSmartDate so a null column keeps
        /// that convention.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(false);
        private SmartDate _inspecaoVencimentoData = new SmartDate(false);
        private SmartDate _inspecaoEmissaoDataHora = new SmartDate(false);
        private int _usuarioId;
        private string _usuarioCpf = string.Empty;
        private string _usuarioNome = string.Empty;
        /// <summary>
        /// Loaded as a byte and cast; it is the only field that a getter may rewrite after loading.
        /// </summary>
        private StatusInspecao _status;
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
        private byte _situacaoVeiculo;
        private Guid _acessoLinkId = Guid.Empty;
        private int _sisLitDocumentoProjetoNumero;
        private int _sisLitDocumentoProjetoDigitoVerificador;
        private string _sisLItNumeroDocumentoSelo = string.Empty;
        private string _sisLitNaoConformidadeCodigo = string.Empty;
        private string _sisLitServidorOrigem = string.Empty;
        private string _sisLitLaudoURLCaminhoRelativo = string.Empty;
        private string _sisLitNomeArquivoLaudo = string.Empty;
        private bool _videosValidados;
        private SmartDate _videosValidadosDataHora = new SmartDate();
        private Guid _videosValidadosUsuarioId = Guid.Empty;
        private Guid _rTLaudoGeralId = Guid.Empty;
        private Guid _inspetorLaudoGeralId = Guid.Empty;
        private int _numeroRQA;
        private int _digitoVerificadorRQA;
        private string _emitidoVersaoPonta = string.Empty;
        private string _rtNome = string.Empty;
        private string _rtCrea = string.Empty;
        private string _rtCPF = string.Empty;
        private string _inspetorNome = string.Empty;
        private string _inspetorCrea = string.Empty;
        private string _inspetorCPF = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private string _tipoLaudoNome = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _projetoRQAIdentificacao = string.Empty;
        private string _placa = string.Empty;
        private bool _csvRegistradoSerpro;
        private SmartDate _csvRegistradoSerproDataHora = new SmartDate(false);
        private bool _csvAssinadoSerpro;
        private SmartDate _csvAssinadoSerproDataHora = new SmartDate(false);
        private bool _enviadoOtimiza;
        private SmartDate _enviadoOtimizaDataHora = new SmartDate(false);
        private string _numeroCsvSerpro = string.Empty;
        private string _statusCsvSerpro = string.Empty;
        private Guid _csvPdfStorageId = Guid.Empty;
        private string _csvPdfArquivoNome = string.Empty;
        private string _tipoCsvNomeSerpro = string.Empty;
        private bool _pdfCsvSerproBaixado;
        private Guid _sisLitLaudoPdfStorageId = Guid.Empty;
        private string _sisLitLaudoPdfStorageNome = string.Empty;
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
        /// When set, it overrides both previous-number strings in the certificate region, which
        /// then show the first-inspection label instead of any stored number.
        /// </summary>
        private bool _primeiraInspecao;
        private Guid _sislitBoletoStorageId = Guid.Empty;
        private string _sislitBoletoStorageNome = string.Empty;
        private long _sislitBoletoNumero;
        private Guid _sislitAutenticadorStorageId = Guid.Empty;
        private string _sislitAutenticadorNome = string.Empty;
        private string _sisLitLaudoId = string.Empty;
        private bool _biometriaPendente;
        private string _certificadoTipo = string.Empty;
        private bool _csvCorrigido;
        private int _csvCorrigidoQuantidade;
        private SmartDate _csvCorrigidoDataHora = new SmartDate(false);

        /// <summary>
        /// Marks Id as the primary key and not an identity column, for data-bound controls that
        /// read DataObjectFieldAttribute.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return this._id; }
        }

        public string TipoServico
        {
            get { return this._tipoServico; }
        }

        public string Placa
        {
            get { return this._placa; }
        }

        public int ServicoId
        {
            get { return this._servicoId; }
        }

        public int ServicoNumero
        {
            get { return this._servicoNumero; }
        }

        public int ProcessoId
        {
            get { return this._processoId; }
        }

        public int InspecaoSubstituidaId
        {
            get { return this._inspecaoSubstituidaId; }
        }

        public Guid UgcCsvId
        {
            get { return this._ugcCsvId; }
        }

        public int DravolinCsvNumero
        {
            get { return this._dravolinCsvNumero; }
        }

        public byte DravolinCsvDigitoVerificador
        {
            get { return this._dravolinCsvDigitoVerificador; }
        }

        public string DravolinCsvNumeroFormatado
        {
            // Pads the number to nine digits and the check digit to two, joined by a hyphen: 42
            // with digit 7 gives "000000042-07". PadLeft never truncates, so a number longer than
            // nine digits is shown in full.
            get { return string.Format("{0}-{1}", _dravolinCsvNumero.ToString().PadLeft(9, '0'), _dravolinCsvDigitoVerificador.ToString().PadLeft(2, '0')); }
        }

        public DateTime AberturaDataHora
        {
            // SmartDate.Date returns a marker date when nothing was loaded; for these
            // SmartDate(false) fields that is DateTime.MaxValue, so callers wanting a blank for
            // display should use the matching String property.
            get { return this._aberturaDataHora.Date; }
        }

        public string AberturaDataHoraString
        {
            // Text is an empty string when the date is empty, which is why each date has this
            // companion property for display.
            get { return this._aberturaDataHora.Text; }
        }

        public DateTime InspecaoVencimentoData
        {
            get { return this._inspecaoVencimentoData.Date; }
        }

        public string InspecaoVencimentoDataString
        {
            get { return this._inspecaoVencimentoData.Text; }
        }

        public DateTime InspecaoEmissaoDataHora
        {
            get { return this._inspecaoEmissaoDataHora.Date; }
        }

        public string InspecaoEmissaoDataHoraString
        {
            get { return this._inspecaoEmissaoDataHora.Text; }
        }

        public int UsuarioId
        {
            get { return this._usuarioId; }
        }

        public string UsuarioCpf
        {
            get { return this._usuarioCpf; }
        }

        public string UsuarioNome
        {
            get { return this._usuarioNome; }
        }

        public StatusInspecao Status
        {
            get
            {
                // This getter changes _status in place the first time it finds the request
                // expired. Later reads, and members that read _status directly, then see Vencida.
                // Only Aberta can be turned into Vencida here; every other stored
                // status is returned as loaded.
                if (this._status == StatusInspecao.Aberta)
                {
                    // The deadline is the last second of the opening day. A request opened on day
                    // D at 14:30 has a limit of D at 23:59:59, and any later time from
                    // InternalDateTime.Now makes it Vencida.
                    if (this._aberturaDataHora.Date.Date.AddDays(1).AddSeconds(-1) < InternalDateTime.Now) this._status = StatusInspecao.Vencida;
                }

                return this._status;
            }
        }

        public string StatusString
        {
            // Passes the raw field instead of Status, so an expired open request still yields the
            // open text here unless Status was read earlier on this instance. The substituted
            // inspection id is passed along as well.
            get { return Inspecao.ObterStatusString(this._status, this._inspecaoSubstituidaId); }
        }

        public DateTime ConcluidoDataHora
        {
            get { return this._concluidoDataHora.Date; }
        }

        public string ConcluidoDataHoraString
        {
            get { return this._concluidoDataHora.Text; }
        }

        public int ConfirmadoDravolinId
        {
            get { return this._confirmadoDravolinId; }
        }

        public string ConfirmadoCpf
        {
            get { return this._confirmadoCpf; }
        }

        public string ConfirmadoNome
        {
            get { return this._confirmadoNome; }
        }

        public string ConfirmadoCrea
        {
            get { return this._confirmadoCrea; }
        }

        public string CanceladoMotivo
        {
            get { return this._canceladoMotivo; }
        }

        public DateTime CanceladoDataHora
        {
            get { return this._canceladoDataHora.Date; }
        }

        public string CanceladoDataHoraString
        {
            get { return this._canceladoDataHora.Text; }
        }

        public int CanceladoDravolinId
        {
            get { return this._canceladoDravolinId; }
        }

        public string CanceladoCpf
        {
            get { return this._canceladoCpf; }
        }

        public string CanceladoNome
        {
            get { return this._canceladoNome; }
        }

        public string CanceladoCrea
        {
            get { return this._canceladoCrea; }
        }

        public byte SituacaoVeiculo
        {
            get { return this._situacaoVeiculo; }
        }

        public bool Concluido
        {
            // A conclusion counts only when the loaded SmartDate is not empty; a null
            // ConcluidoDataHora column leaves it empty, and this returns false.
            get { return !this._concluidoDataHora.IsEmpty; }
        }

        public int SisLitDocumentoProjetoNumero
        {
            get { return this._sisLitDocumentoProjetoNumero; }
        }

        public string SisLitDocumentoProjetoNumeroFormatado
        {
            // Same 9-digit + 2-digit layout as the Dravolin number. For example, 987 with digit 3
            // gives "000000987-03".
            get { return string.Format("{0}-{1}", _sisLitDocumentoProjetoNumero.ToString().PadLeft(9, '0'), _sisLitDocumentoProjetoDigitoVerificador.ToString().PadLeft(2, '0')); }
        }

        public int SisLitDocumentoProjetoDigitoVerificador
        {
            get { return this._sisLitDocumentoProjetoDigitoVerificador; }
        }

        public string SisLItNumeroDocumentoSelo
        {
            get { return this._sisLItNumeroDocumentoSelo; }
        }

        public string SisLitNaoConformidadeCodigo
        {
            get { return this._sisLitNaoConformidadeCodigo; }
        }

        public string SisLitServidorOrigem
        {
            get { return this._sisLitServidorOrigem; }
        }

        public string SisLitLaudoURLCaminhoRelativo
        {
            get { return this._sisLitLaudoURLCaminhoRelativo; }
        }

        public string SisLitNomeArquivoLaudo
        {
            get { return this._sisLitNomeArquivoLaudo; }
        }

        public bool PermiteCorrecao
        {
            get
            {
                // Reads the field, not the Status getter, and allows correction only for Aprovada.
                // The expiry rewrite in Status cannot matter here because it only affects Aberta.
                if (this._status == StatusInspecao.Aprovada)
                {
                    // The window is inclusive and counts calendar days from the emission date,
                    // ignoring its time. For an emission on day D, corrections are allowed through
                    // D + 90 and refused from D + 91. The comparison uses DateTime.Today, not the
                    // clock used by Status.
                    if (this._inspecaoEmissaoDataHora.Date.Date.AddDays(90) >= DateTime.Today) return true;
                }

                return false;
            }
        }

        public bool VideosValidados
        {
            get { return this._videosValidados; }
        }

        public DateTime VideosValidadosDataHora
        {
            get { return this._videosValidadosDataHora.Date; }
        }

        public Guid VideosValidadosUsuarioId
        {
            get { return this._videosValidadosUsuarioId; }
        }

        public Guid AcessoLinkId
        {
            get { return this._acessoLinkId; }
        }

        public Guid RTLaudoGeralId
        {
            get { return this._rTLaudoGeralId; }
        }

        public Guid InspetorLaudoGeralId
        {
            get { return this._inspetorLaudoGeralId; }
        }

        public int NumeroRQA
        {
            get { return this._numeroRQA; }
        }

        public int DigitoVerificadorRQA
        {
            get { return this._digitoVerificadorRQA; }
        }

        public string LaudoNumeroRQAFormatado
        {
            get { return string.Format("{0}-{1}", _numeroRQA.ToString().PadLeft(9, '0'), _digitoVerificadorRQA.ToString().PadLeft(2, '0')); }
        }

        public string EmitidoVersaoPonta
        {
            get { return this._emitidoVersaoPonta; }
        }

        public string RTNome
        {
            get { return this._rtNome; }
        }

        public string RTCrea
        {
            get { return this._rtCrea; }
        }

        public string RTCpf
        {
            get { return this._rtCPF; }
        }

        public string InspetorNome
        {
            get { return this._inspetorNome; }
        }

        public string InspetorCrea
        {
            get { return this._inspetorCrea; }
        }

        public string InspetorCpf
        {
            get { return this._inspetorCPF; }
        }

        public string ProjetoSisLitIdentificacao
        {
            get { return this._projetoSisLitIdentificacao; }
        }

        public string TipoLaudoNome
        {
            get { return this._tipoLaudoNome; }
        }

        public string ProjetoRQAIdentificacao
        {
            get { return this._projetoRQAIdentificacao; }
        }

        public string TipoCsvNome
        {
            get { return this._tipoCsvNome; }
        }

        public bool CsvRegistradoSerpro
        {
            get { return this._csvRegistradoSerpro; }
        }

        public SmartDate CsvRegistradoSerproDataHora
        {
            // Returns the SmartDate itself, so callers can check IsEmpty instead of comparing
            // against a marker date.
            get { return this._csvRegistradoSerproDataHora; }
        }

        public string CsvRegistradoSerproDataHoraString
        {
            get
            {
                // An empty date gives an empty string. Otherwise the "g" format yields the short
                // date and short time of the current culture, unlike the other date strings, which
                // use SmartDate.Text.
                if (this._csvRegistradoSerproDataHora.IsEmpty) return string.Empty;
                return this._csvRegistradoSerproDataHora.Date.ToString("g");
            }
        }

        public bool CsvAssinadoSerpro
        {
            get { return this._csvAssinadoSerpro; }
        }

        public SmartDate CsvAssinadoSerproDataHora
        {
            get { return this._csvAssinadoSerproDataHora; }
        }

        public bool EnviadoOtimiza
        {
            get { return this._enviadoOtimiza; }
        }

        public SmartDate EnviadoOtimizaDataHora
        {
            get { return this._enviadoOtimizaDataHora; }
        }

        public string DescricaoServicoFormatada
        {
            get
            {
                // Picks which loaded name describes the service from the type code. Matching is
                // exact and case-sensitive, and two pairs of codes share a source. Any other code,
                // including an empty one, gives an empty description.
                switch (this._tipoServico)
                {
                    case "LD":
                    case "LA":
                        return this._tipoCsvNome;
                    case "LG":
                        return this._tipoLaudoNome;
                    case "LR":
                        return this._projetoRQAIdentificacao;
                    case "LS":
                        return this._projetoSisLitIdentificacao;
                    case "SR":
                    case "SA":
                        return this._tipoCsvNomeSerpro;
                    case "CD":
                        return this._certificadoTipo;
                    default: return string.Empty;
                }
            }
        }

        public string DescricaoServicoPlacaVeiculo
        {
            get
            {
                // Joins the service number, the plate and the upper-cased description, adding each
                // of the last two with a " - " prefix only when non-empty. Number 1234, plate
                // "XYZ0000" and description "tipo" give "1234 - XYZ0000 - TIPO"; with both empty
                // the result is just "1234". ToUpper follows the current culture.
                return string.Concat(this._servicoNumero, string.IsNullOrEmpty(this._placa) ? string.Empty : " - " + this._placa, string.IsNullOrEmpty(this.DescricaoServicoFormatada) ? string.Empty : " - " + this.DescricaoServicoFormatada.ToUpper());
            }
        }

        protected override object GetIdValue()
        {
            // CSLA's base class uses this value as the object's identity, so it must stay the
            // row's Id loaded in FetchObject.
            return this._id;
        }

        #endregion

        #region Serpro
        public string NumeroCsvSerpro
        {
            get { return this._numeroCsvSerpro; }
        }

        public string StatusCsvSerpro
        {
            get { return this._statusCsvSerpro; }
        }

        public string NumeroCsvSerproFormatado
        {
            get
            {
                // Null columns reach here as empty strings and stay empty.
                if (string.IsNullOrEmpty(this._numeroCsvSerpro)) return string.Empty;
                // Only a value of exactly fifteen characters is masked, matching the fifteen
                // placeholders in the mask. Any other length is returned unchanged rather than
                // partly formatted.
                if (this._numeroCsvSerpro.Length == 15) return Otimiza.MaskedString.RenderMask(this._numeroCsvSerpro, "#########-##/####");
                return this._numeroCsvSerpro;
            }
        }

        public Guid CsvPdfStorageId { get { return this._csvPdfStorageId; } }
        public string CsvPdfArquivoNome { get { return this._csvPdfArquivoNome; } }
        public string TipoCsvNomeSerpro { get { return this._tipoCsvNomeSerpro; } }
        public bool PdfCsvSerproBaixado { get { return this._pdfCsvSerproBaixado; } }
        #endregion

        #region Sislit
        public Guid SisLitLaudoPdfStorageId { get { return this._sisLitLaudoPdfStorageId; } }
        public string SisLitLaudoPdfStorageNome { get { return this._sisLitLaudoPdfStorageNome; } }

        #endregion

        #region Certificado
        public long CertificadoNumero { get { return this._certificadoNumero; } }
        public string SislitCodigoInspecao { get { return this._sislitCodigoInspecao; } }                
        public long SislitNumeroCiv { get { return this._sislitNumeroCiv; } }
        public long SislitNumeroCipp { get { return this._sislitNumeroCipp; } }
        public long SislitNumeroCivAnterior { get { return this._sislitNumeroCivAnterior; } }
        public long SislitNumeroCippAnterior { get { return this._sislitNumeroCippAnterior; } }
        public string SislitNumeroCivAnteriorString
        {
            get
            {
                // The first-inspection flag is checked first, so it wins even when a previous
                // number was also loaded.
                if (this._primeiraInspecao) return "1ª INSP";
                // Zero, which is also what a null column reads as, means no previous number and
                // gives an empty string.
                if (this._sislitNumeroCivAnterior == 0) return string.Empty;
                return this._sislitNumeroCivAnterior.ToString();
            }
        }

        public string SislitNumeroCippAnteriorString
        {
            get
            {
                // Same precedence as SislitNumeroCivAnteriorString: first the first-inspection
                // label, then empty for zero, then the stored number.
                if (this._primeiraInspecao) return "1ª INSP";
                if (this._sislitNumeroCippAnterior == 0) return string.Empty;
                return this._sislitNumeroCippAnterior.ToString();
            }
        }

        public long SislitNumeroSelo { get { return this._sislitNumeroSelo; } }
        public long SislitNumeroPlacaInspecao { get { return this._sislitNumeroPlacaInspecao; } }
        public string SislitNumeroRelatorioInspecao { get { return this._sislitNumeroRelatorioInspecao; } }
        public bool SislitBoletoEmitido { get { return this._sislitBoletoEmitido; } }
        public int CertificadoDigitoVerificador { get { return this._certificadoDigitoVerificador; } }
        public string CertificadoNumeroFormatado
        {
            // Same nine-plus-two layout, read through the public properties. The number is a long,
            // so a value past nine digits, such as 1234567890 with digit 5, prints in full as
            // "1234567890-05".
            get { return string.Format("{0}-{1}", this.CertificadoNumero.ToString().PadLeft(9, '0'), this.CertificadoDigitoVerificador.ToString().PadLeft(2, '0')); }
        }
        public Guid CertificadoPdfStorageId { get { return this._certificadoPdfStorageId; } }
        public string CertificadoPdfArquivoNome { get { return this._certificadoPdfArquivoNome; } }
        public bool CertificadoPdfBaixado { get { return this._certificadoPdfBaixado; } }
        public Guid CertificadoOtimizaId { get { return this._certificadoOtimizaId; } }
        public long SislitNumeroCertificadoAnterior { get { return this._sislitNumeroCertificadoAnterior; } }
        public bool PrimeiraInspecao { get { return this._primeiraInspecao; } }
        public Guid SislitBoletoStorageId { get { return this._sislitBoletoStorageId; } }
        public string SislitBoletoStorageNome { get { return this._sislitBoletoStorageNome; } }
        public long SislitBoletoNumero { get { return this._sislitBoletoNumero; } }
        public Guid SislitAutenticadorStorageId { get { return this._sislitAutenticadorStorageId; } }
        public string SislitAutenticadorNome { get { return this._sislitAutenticadorNome; } }
        public string SisLitLaudoId { get { return this._sisLitLaudoId; } }
        #endregion
        public bool BiometriaPendente { get { return this._biometriaPendente; } }
        public bool CsvCorrigido { get { return this._csvCorrigido; } }
        public int CsvCorrigidoQuantidade { get { return this._csvCorrigidoQuantidade; } }
        public System.DateTime CsvCorrigidoDataHora { get { return this._csvCorrigidoDataHora.Date; } }
        public string CsvCorrigidoDataHoraString { get { return this._csvCorrigidoDataHora.Text; } }
        public string CertificadoTipo { get { return this._certificadoTipo; } }

        #region Factory Methods

        /// <summary>
        /// The constructor is private, so this is the only way to create an instance. The reader
        /// must already be positioned on the row to load, and it is not advanced here.
        /// </summary>
        internal static InspecaoViewChildInfo GetInspecaoViewChildInfo(SafeDataReader dr)
        {
            return new InspecaoViewChildInfo(dr);
        }

        private InspecaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
            this.FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Each read names its column, so column order in the query does not matter, but
                // every name must exist in the result set; a missing one throws and is wrapped
                // below. SafeDataReader maps null to 0, false, an empty string or Guid.Empty.
                this._id = dr.GetInt32("Id");
                this._tipoServico = dr.GetString("TipoServico");
                this._servicoId = dr.GetInt32("ServicoId");
                this._servicoNumero = dr.GetInt32("ServicoNumero");
                this._processoId = dr.GetInt32("ProcessoId");
                this._inspecaoSubstituidaId = dr.GetInt32("InspecaoSubstituidaId");
                this._ugcCsvId = dr.GetGuid("UgcCsvId");
                this._dravolinCsvNumero = dr.GetInt32("DravolinCsvNumero");
                // The Dravolin check digit is a byte column, so GetByte must match the database
                // type or the read throws and is wrapped below.
                this._dravolinCsvDigitoVerificador = dr.GetByte("DravolinCsvDigitoVerificador");
                // Passing the field's own EmptyIsMin keeps the SmartDate(false) convention for a
                // null column, and DateTimeKind.Local tags the loaded value as local time.
                this._aberturaDataHora = dr.GetSmartDate("AberturaDataHora", this._aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                this._inspecaoVencimentoData = dr.GetSmartDate("InspecaoVencimentoData", this._inspecaoVencimentoData.EmptyIsMin, DateTimeKind.Local);
                this._inspecaoEmissaoDataHora = dr.GetSmartDate("InspecaoEmissaoDataHora", this._inspecaoEmissaoDataHora.EmptyIsMin, DateTimeKind.Local);
                this._usuarioId = dr.GetInt32("UsuarioId");
                this._usuarioCpf = dr.GetString("UsuarioCpf");
                this._usuarioNome = dr.GetString("UsuarioNome");
                // The byte is cast straight to StatusInspecao; a value with no named member is
                // stored as is, without error.
                this._status = (StatusInspecao)dr.GetByte("Status");
                this._concluidoDataHora = dr.GetSmartDate("ConcluidoDataHora", this._concluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                this._confirmadoDravolinId = dr.GetInt32("ConfirmadoDravolinId");
                this._confirmadoCpf = dr.GetString("ConfirmadoCpf");
                this._confirmadoNome = dr.GetString("ConfirmadoNome");
                this._confirmadoCrea = dr.GetString("ConfirmadoCrea");
                this._canceladoMotivo = dr.GetString("CanceladoMotivo");
                this._canceladoDataHora = dr.GetSmartDate("CanceladoDataHora", this._canceladoDataHora.EmptyIsMin, DateTimeKind.Local);
                this._canceladoDravolinId = dr.GetInt32("CanceladoDravolinId");
                this._canceladoCpf = dr.GetString("CanceladoCpf");
                this._canceladoNome = dr.GetString("CanceladoNome");
                this._canceladoCrea = dr.GetString("CanceladoCrea");
                // Read as a byte, so the column must hold a byte-sized type, or the read throws.
                this._situacaoVeiculo = dr.GetByte("SituacaoVeiculo");
                this._acessoLinkId = dr.GetGuid("AcessoLinkId");
                this._sisLitDocumentoProjetoNumero = dr.GetInt32("SisLitDocumentoProjetoNumero");
                // Unlike the Dravolin check digit, this one is an int column.
                this._sisLitDocumentoProjetoDigitoVerificador = dr.GetInt32("SisLitDocumentoProjetoDigitoVerificador");
                this._sisLItNumeroDocumentoSelo = dr.GetString("SisLItNumeroDocumentoSelo");
                this._sisLitNaoConformidadeCodigo = dr.GetString("SisLitNaoConformidadeCodigo");
                this._sisLitServidorOrigem = dr.GetString("SisLitServidorOrigem");
                this._sisLitLaudoURLCaminhoRelativo = dr.GetString("SisLitLaudoURLCaminhoRelativo");
                this._sisLitNomeArquivoLaudo = dr.GetString("SisLitNomeArquivoLaudo");
                this._videosValidados = dr.GetBoolean("VideosValidados");
                this._videosValidadosDataHora = dr.GetSmartDate("VideosValidadosDataHora", this._videosValidadosDataHora.EmptyIsMin, DateTimeKind.Local);
                this._videosValidadosUsuarioId = dr.GetGuid("VideosValidadosUsuarioId");
                this._rTLaudoGeralId = dr.GetGuid("RTLaudoGeralId");
                this._inspetorLaudoGeralId = dr.GetGuid("InspetorLaudoGeralId");
                this._numeroRQA = dr.GetInt32("NumeroRQA");
                // Like the project check digit, the RQA digit is read as an int.
                this._digitoVerificadorRQA = dr.GetInt32("DigitoVerificadorRQA");
                this._emitidoVersaoPonta = dr.GetString("EmitidoVersaoPonta");
                this._rtNome = dr.GetString("RTNome");
                this._rtCrea = dr.GetString("RTCrea");
                this._rtCPF = dr.GetString("RTCpf");
                this._inspetorNome = dr.GetString("InspetorNome");
                this._inspetorCrea = dr.GetString("InspetorCrea");
                this._inspetorCPF = dr.GetString("InspetorCpf");
                this._tipoCsvNome = dr.GetString("TipoCsvNome");
                this._tipoLaudoNome = dr.GetString("TipoLaudoNome");
                this._projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
                this._projetoRQAIdentificacao = dr.GetString("ProjetoRQAIdentificacao");
                this._placa = dr.GetString("Placa");
                this._csvRegistradoSerpro = dr.GetBoolean("CsvRegistradoSerpro");
                this._csvRegistradoSerproDataHora = dr.GetSmartDate("CsvRegistradoSerproDataHora", this._csvRegistradoSerproDataHora.EmptyIsMin, DateTimeKind.Local);
                this._csvAssinadoSerpro = dr.GetBoolean("CsvAssinadoSerpro");
                this._csvAssinadoSerproDataHora = dr.GetSmartDate("CsvAssinadoSerproDataHora", this._csvAssinadoSerproDataHora.EmptyIsMin, DateTimeKind.Local);
                this._enviadoOtimiza = dr.GetBoolean("EnviadoOtimiza");
                this._enviadoOtimizaDataHora = dr.GetSmartDate("EnviadoOtimizaDataHora", this._enviadoOtimizaDataHora.EmptyIsMin, DateTimeKind.Local);
                this._numeroCsvSerpro = dr.GetString("NumeroCsvSerpro");
                this._statusCsvSerpro = dr.GetString("StatusCsvSerpro");
                this._csvPdfStorageId = dr.GetGuid("CsvPdfStorageId");
                this._csvPdfArquivoNome = dr.GetString("CsvPdfArquivoNome");
                // The column name puts the words in a different order from the field and property
                // names, so a rename must keep this string in line with the query.
                this._tipoCsvNomeSerpro = dr.GetString("TipoCsvSerproNome");
                this._pdfCsvSerproBaixado = dr.GetBoolean("PdfCsvSerproBaixado");
                this._sisLitLaudoPdfStorageId = dr.GetGuid("SisLitLaudoPdfStorageId");
                this._sisLitLaudoPdfStorageNome = dr.GetString("SisLitLaudoPdfStorageNome");
                // The certificate number comes from a column whose name differs from the field and
                // is read as a 64-bit value, matching the long field.
                this._certificadoNumero = dr.GetInt64("CertificadoNumeroDetran");
                this._certificadoDigitoVerificador = dr.GetInt32("CertificadoDigitoVerificador");
                this._certificadoPdfStorageId = dr.GetGuid("CertificadoPdfStorageId");
                this._certificadoPdfArquivoNome = dr.GetString("CertificadoPdfArquivoNome");
                this._certificadoPdfBaixado = dr.GetBoolean("CertificadoPdfBaixado");
                this._certificadoOtimizaId = dr.GetGuid("CertificadoOtimizaId");
                this._sislitCodigoInspecao = dr.GetString("SislitCodigoInspecao");
                this._sislitNumeroCiv = dr.GetInt64("SislitNumeroCiv");
                this._sislitNumeroCipp = dr.GetInt64("SislitNumeroCipp");
                this._sislitNumeroCivAnterior = dr.GetInt64("SislitNumeroCivAnterior");
                this._sislitNumeroCippAnterior = dr.GetInt64("SislitNumeroCippAnterior");
                this._sislitNumeroSelo = dr.GetInt64("SislitNumeroSelo");
                this._sislitNumeroPlacaInspecao = dr.GetInt64("SislitNumeroPlacaInspecao");
                this._sislitNumeroRelatorioInspecao = dr.GetString("SislitNumeroRelatorioInspecao");
                this._sislitBoletoEmitido = dr.GetBoolean("SislitBoletoEmitido");
                this._sislitNumeroCertificadoAnterior = dr.GetInt64("SislitNumeroCertificadoAnterior");
                // Drives the first-inspection label in the two previous-number strings.
                this._primeiraInspecao = dr.GetBoolean("PrimeiraInspecao");
                this._sislitBoletoStorageId = dr.GetGuid("SislitBoletoStorageId");
                this._sislitBoletoStorageNome = dr.GetString("SislitBoletoStorageNome");
                this._sislitBoletoNumero = dr.GetInt64("SislitBoletoNumero");
                this._sislitAutenticadorStorageId = dr.GetGuid("SislitAutenticadorStorageId");
                this._sislitAutenticadorNome = dr.GetString("SislitAutenticadorNome");
                this._sisLitLaudoId = dr.GetString("SisLitLaudoId");
                this._biometriaPendente = dr.GetBoolean("BiometriaPendente");
                this._certificadoTipo = dr.GetString("CertificadoTipo");
                this._csvCorrigido = dr.GetBoolean("CsvCorrigido");
                this._csvCorrigidoQuantidade = dr.GetInt32("CsvCorrigidoQuantidade");
                this._csvCorrigidoDataHora = dr.GetSmartDate("CsvCorrigidoDataHora", this._csvCorrigidoDataHora.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                // Any failure while reading, such as a missing column or a type mismatch, surfaces
                // as DataReaderException. Because this runs inside the constructor, no half-loaded
                // instance reaches the caller.
                throw new DataReaderException(ex);
            }

        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
