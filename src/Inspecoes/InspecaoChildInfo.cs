/*
 * Holds one inspection row read from a data reader as a read-only object. The private factory
 * passes a SafeDataReader to Fetch, which copies each column into a field. The properties then
 * only read those fields or format them. Most string properties turn empty dates into empty text
 * and pad document numbers into a fixed-width number and check digit pair. Status is the one
 * computed value: a stored Aberta status is re-evaluated on read against the opening time and the
 * laudo subgroup's validity, and a Vencida result is written back to the field so later reads keep
 * it.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using CoreLibrary;
using Csla;
using Csla.Data;
using Otimiza;
using SIV.Library.Listas.TipoServico;
using SIV.Library.Servicos;
using SIV.Library.SERPRO.Servicos;
using SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos;

#endregion

namespace SIV.Library.Inspecoes
{
    /// <summary>
    /// Serializable so instances can be moved by the CSLA data portal together with the list that
    /// holds them.
    /// </summary>
    [Serializable]
    public class InspecaoChildInfo : ReadOnlyBase<InspecaoChildInfo>
    {
        #region Campos de avaliação de status        

        /// <summary>
        /// The EmptyIsMin setting of each SmartDate initializer is passed to GetSmartDate in
        /// FetchObject, so it decides which end of the date range a null date column becomes; the
        /// initial values themselves are replaced on every fetch.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(DateTime.Today);
        private int _id;
        private int _inspecaoSubstituidaId;
        private SmartDate _inspecaoVencimentoData = new SmartDate(DateTime.Today);
        private int _dravolinCsvNumero;
        private byte _dravolinCsvDigitoVerificador;
        private SmartDate _concluidoDataHora = new SmartDate(false);
        private string _sisLItNumeroDocumentoSelo = string.Empty;
        private string _sisLitNaoConformidadeCodigo = string.Empty;
        private string _sisLitServidorOrigem = string.Empty;
        private string _sisLitLaudoURLCaminhoRelativo = string.Empty;
        private string _sisLitNomeArquivoLaudo = string.Empty;
        /// <summary>
        /// Parsed from a text column by TipoServicoListValue.GetEnum; ObterStatusInspecao uses it
        /// to choose the same-day expiry rule.
        /// </summary>
        private TipoServicoEnum _tipoServico;
        private SituacaoVeiculoInspecao _situacaoVeiculo;
        /// <summary>
        /// Starts as the status stored in the database and is overwritten by Status and
        /// StatusString when they re-evaluate an Aberta value.
        /// </summary>
        private StatusInspecao _status;
        /// <summary>
        /// Key of the laudo subgroup whose validity period ObterStatusInspecao looks up.
        /// </summary>
        private int _subGrupoId;
        private int _sisLitDocumentoProjetoNumero;
        private int _sisLitDocumentoProjetoDigitoVerificador;
        private int _numeroRQA;
        private int _digitoVerificadorRQA;
        private bool _csvRegistradoSerpro;
        private SmartDate _csvRegistradoSerproDataHora = new SmartDate(false);
        private bool _csvAssinadoSerpro;
        private SmartDate _csvAssinadoSerproDataHora = new SmartDate(false);
        private bool _enviadoTalberia;
        private SmartDate _enviadoTalberiaDataHora = new SmartDate(false);
        private string _numeroCsvSerpro = string.Empty;
        private string _statusCsvSerpro = string.Empty;
        private Guid _csvPdfStorageId = Guid.Empty;
        private string _csvPdfArquivoNome = string.Empty;
        private Guid _sisLitLaudoPdfStorageId = Guid.Empty;
        private string _sisLitLaudoPdfStorageNome = string.Empty;
        private long _certificadoNumero;
        private int _certificadoDigitoVerificador;
        private Guid _certificadoPdfStorageId = Guid.Empty;
        private string _certificadoPdfArquivoNome = string.Empty;
        private bool _certificadoPdfBaixado;
        private Guid _certificadoTalberiaId = Guid.Empty;
        private long _sislitNumeroCertificadoAnterior;
        private bool _primeiraInspecao;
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

        #endregion

        #region Propriedades de leitura

        /// <summary>
        /// Marks Id as the primary key for data-bound controls; the same value is returned by
        /// GetIdValue.
        /// </summary>
        [DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        public TipoServicoEnum TipoServico
        {
            get { return _tipoServico; }
        }

        public int InspecaoSubstituidaId
        {
            get { return _inspecaoSubstituidaId; }
        }

        public int DravolinCsvNumero
        {
            get { return _dravolinCsvNumero; }
        }

        public byte DravolinCsvDigitoVerificador
        {
            get { return _dravolinCsvDigitoVerificador; }
        }

        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora.Date; }
        }

        /// <summary>
        /// Uses the current culture's short date and short time pattern ("g") and gives empty text
        /// when no opening date was read.
        /// </summary>
        public string AberturaDataHoraString
        {
            get
            {
                if (_aberturaDataHora.IsEmpty)
                    return string.Empty;

                return _aberturaDataHora.Date.ToString("g");
            }
        }

        public DateTime InspecaoVencimentoData
        {
            get
            {
                return _inspecaoVencimentoData.Date;
            }
        }

        /// <summary>
        /// An empty SmartDate sits at DateTime.MinValue or DateTime.MaxValue, so text equal to
        /// either one rendered as dd/MM/yyyy is treated as having no due date and shown as empty;
        /// any other date is shown as the SmartDate's own text.
        /// </summary>
        public string InspecaoVencimentoDataString
        {
            get
            {
                if (_inspecaoVencimentoData.Text.Equals(DateTime.MaxValue.ToString("dd/MM/yyyy")) ||
                    _inspecaoVencimentoData.Text.Equals(DateTime.MinValue.ToString("dd/MM/yyyy")))
                    return string.Empty;

                return _inspecaoVencimentoData.Text;
            }
        }

        public SituacaoVeiculoInspecao SituacaoVeiculo
        {
            get
            {
                return _situacaoVeiculo;
            }            
        }

        public StatusInspecao Status
        {
            get
            {
                // Only an Aberta value is re-evaluated; any other stored status is returned as
                // read. A Vencida result is written back to _status, so later reads skip the
                // subgroup lookup, while a status that stays Aberta repeats the lookup on every
                // read.
                if (_status == StatusInspecao.Aberta)
                    _status = ObterStatusInspecao();

                return _status;
            }
        }

        public int SisLitDocumentoProjetoNumero
        {
            get { return _sisLitDocumentoProjetoNumero; }
        }

        public string SisLitDocumentoProjetoNumeroFormatado
        {
            get
            {
                // Nine-digit number, hyphen, two-digit check digit: number 4521 with check digit 7
                // gives 000004521-07. PadLeft never truncates, so a longer number keeps all its
                // digits.
                return string.Format("{0}-{1}",
                                     _sisLitDocumentoProjetoNumero.ToString().PadLeft(9, '0'),
                                     _sisLitDocumentoProjetoDigitoVerificador.ToString().PadLeft(2, '0'));                    
            }
        }

        public int SisLitDocumentoProjetoDigitoVerificador
        {
            get { return _sisLitDocumentoProjetoDigitoVerificador; }
        }

        public string SisLItNumeroDocumentoSelo
        {
            get { return _sisLItNumeroDocumentoSelo; }
        }

        public string SisLitNaoConformidadeCodigo
        {
            get { return _sisLitNaoConformidadeCodigo; }
        }

        public string SisLitServidorOrigem
        {
            get { return _sisLitServidorOrigem; }            
        }

        public string SisLitLaudoURLCaminhoRelativo
        {
            get { return _sisLitLaudoURLCaminhoRelativo; }
        }

        public string SisLitNomeArquivoLaudo
        {
            get { return _sisLitNomeArquivoLaudo; }
        }

        public bool CsvRegistradoSerpro
        {
            get { return _csvRegistradoSerpro; }
        }

        public SmartDate CsvRegistradoSerproDataHora
        {
            get { return _csvRegistradoSerproDataHora; }
        }        

        public string CsvRegistradoSerproDataHoraString
        {
            get
            {
                if (_csvRegistradoSerproDataHora.IsEmpty)
                    return string.Empty;

                return _csvRegistradoSerproDataHora.Date.ToString("g");
            }
        }

        public bool CsvAssinadoSerpro
        {
            get { return _csvAssinadoSerpro; }
        }

        public SmartDate CsvAssinadoSerproDataHora
        {
            get { return _csvAssinadoSerproDataHora; }
        }        

        public bool EnviadoTalberia
        {
            get { return _enviadoTalberia; }
        }

        public SmartDate EnviadoTalberiaDataHora
        {
            get { return _enviadoTalberiaDataHora; }
        }        

        public string CsvEmitidoSerproDataHoraString
        {
            get
            {
                // Formats the time held in _enviadoTalberiaDataHora, the same field exposed by
                // EnviadoTalberiaDataHora, and gives empty text when that date was not set.
                if (_enviadoTalberiaDataHora.IsEmpty)
                    return string.Empty;

                return _enviadoTalberiaDataHora.Date.ToString("g");
            }
        }

        /// <summary>
        /// Decides whether an inspection read as Aberta has expired, measured against
        /// InternalDateTime.Now; it returns only Vencida or Aberta.
        /// </summary>
        private StatusInspecao ObterStatusInspecao()
        {
            // For these service types the inspection lapses at the end of its opening day. Opened
            // at 14:00, the limit is 23:59:59 of that same day, and any later moment makes it
            // Vencida before the subgroup is checked.
            if ((TipoServico == TipoServicoEnum.LaudoDravolin) ||
                (TipoServico == TipoServicoEnum.LaudoAuditoria) ||
                (TipoServico == TipoServicoEnum.LaudoSerpro) ||
                (TipoServico == TipoServicoEnum.LaudoSisLit) ||
                (TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro) ||
                (TipoServico == TipoServicoEnum.Certificado))
            {
                if (_aberturaDataHora.Date.Date.AddDays(1).AddSeconds(-1) < InternalDateTime.Now)
                    return StatusInspecao.Vencida;
            }

            SubGrupoLaudoViewListInfo subgrupo;

            // The subgroup's validity is fetched on each call; with no matching row the inspection
            // stays Aberta.
            subgrupo = SubGrupoLaudoViewListInfo.GetSubGrupoLaudoPorId(_subGrupoId);

            if (subgrupo.Count > 0)
            {
                // Only the first returned row is used.
                var grupo = subgrupo[0];

                // ValidadeEmDias decides whether Validade counts days or months, measured from the
                // full opening date and time. An opening at 10:00 with Validade 30 in days expires
                // 30 days later at 10:00. AddMonths keeps the day of month and clamps it to the
                // month's end, so one month from the 31st, when the next month has 30 days, ends
                // on the 30th.
                if (grupo.ValidadeEmDias)
                {
                    if (_aberturaDataHora.Date.AddDays(grupo.Validade) < InternalDateTime.Now)
                        return StatusInspecao.Vencida;
                }
                else
                {
                    if (_aberturaDataHora.Date.AddMonths(grupo.Validade) < InternalDateTime.Now)
                        return StatusInspecao.Vencida;
                }
            }

            return StatusInspecao.Aberta;
        }

        public string StatusString
        {
            get
            {
                // Applies the same lazy re-evaluation as Status, then lets
                // Inspecao.ObterStatusString build the label from the status and the substituted
                // inspection id.
                if (_status == StatusInspecao.Aberta)
                    _status = ObterStatusInspecao();

                return Inspecao.ObterStatusString(_status, _inspecaoSubstituidaId);
            }
        }

        public DateTime ConcluidoDataHora
        {
            get { return _concluidoDataHora.Date; }
        }

        public string ConcluidoDataHoraString
        {
            get
            {
                if (_concluidoDataHora.IsEmpty)
                    return string.Empty;

                return _concluidoDataHora.Date.ToString("g");
            }
        }

        public int SubGrupoId
        {
            get { return _subGrupoId; }
        }

        public int NumeroRQA
        {
            get { return _numeroRQA; }
        }

        public int DigitoVerificadorRQA
        {
            get { return _digitoVerificadorRQA; }
        }

        public string NumeroLaudoRQAFormatado
        {
            get
            {
                // Same nine-plus-two padding as SisLitDocumentoProjetoNumeroFormatado: 123 with
                // check digit 4 gives 000000123-04.
                return
                    String.Format("{0}-{1}",
                        _numeroRQA.ToString().PadLeft(9, '0'),
                        _digitoVerificadorRQA.ToString().PadLeft(2, '0'));
            }
        }

        public string NumeroCsvSerpro
        {
            get { return _numeroCsvSerpro; }
        }

        public string StatusCsvSerpro
        {
            get
            {
                return _statusCsvSerpro;
            }
        }

        public CsvStatusSerproEnum StatusCsvSerproEnum
        {
            // Maps the raw status text through CsvStatusSerproListValue.GetEnum on every read;
            // StatusCsvSerproString calls it once for each check it makes.
            get { return CsvStatusSerproListValue.GetEnum(_statusCsvSerpro); }
        }

        public string StatusCsvSerproString
        {
            get
            {
                // The order of these checks decides the label. The NAO_CONFIRMADO value maps to an empty
                // string before the raw empty-string test, so "Não Registrado" is shown only when
                // GetEnum gives no NAO_CONFIRMADO for an empty value.
                if (StatusCsvSerproEnum == CsvStatusSerproEnum.CANCELADO)
                    return "Cancelado";

                // CONSUMIDO and EMITIDO share the same "Emitido" label.
                if (StatusCsvSerproEnum == CsvStatusSerproEnum.CONSUMIDO ||
                    StatusCsvSerproEnum == CsvStatusSerproEnum.EMITIDO)
                    return "Emitido";

                if (StatusCsvSerproEnum == CsvStatusSerproEnum.NAO_CONFIRMADO)
                    return String.Empty;

                if (StatusCsvSerproEnum == CsvStatusSerproEnum.NAO_EMITIDO)
                    return "Não Assinado";

                if (StatusCsvSerproEnum == CsvStatusSerproEnum.DESISTIDO)
                    return "Desistido";

                if (StatusCsvSerproEnum == CsvStatusSerproEnum.REAVALIADO)
                    return "Reavaliado";

                if (string.IsNullOrEmpty(_statusCsvSerpro))
                    return "Não Registrado";

                // Reached only when no enum value above matched and the raw text is not empty, so
                // unrecognized text also ends as empty.
                return string.Empty;
            }
        }

        public string NumeroCsvSerproFormatado
        {
            get
            {
                // With no stored number, a zero placeholder is shown together with the current
                // year from InternalDateTime.Now.
                if (string.IsNullOrEmpty(_numeroCsvSerpro))
                    return string.Format("000000000-00/{0}", InternalDateTime.Now.Year);

                // The mask splits a 15-character value into nine characters, a hyphen, two
                // characters, a slash and four characters; a value of any other length is returned
                // as stored.
                if (_numeroCsvSerpro.Length == 15)
                    return MaskedString.RenderMask(_numeroCsvSerpro, "#########-##/####");

                return _numeroCsvSerpro;
            }
        }

        public string DravolinCsvNumeroFormatado
        {
            get
            {
                // A zero number falls back to NumeroCsvSerproFormatado. Otherwise the number is
                // padded to eight digits rather than nine: 4521 with check digit 3 gives
                // 00004521-03.
                if (_dravolinCsvNumero == 0)
                    return NumeroCsvSerproFormatado;

                return String.Format("{0}-{1}", _dravolinCsvNumero.ToString().PadLeft(8, '0'), _dravolinCsvDigitoVerificador.ToString().PadLeft(2, '0'));
            }            
        }

        public Guid CsvPdfStorageId
        {
            get { return _csvPdfStorageId; }
        }        

        public string CsvPdfArquivoNome
        {
            get { return _csvPdfArquivoNome; }
        }

        public string ConcluidoDataHoraSerpoString
        {
            get
            {
                // Shows the conclusion time only when _enviadoTalberia is set; otherwise gives
                // empty text.
                if (!_enviadoTalberia)
                    return string.Empty;

                return _concluidoDataHora.Date.ToString("g");
            }
        }

        public Guid SisLitLaudoPdfStorageId
        {
            get { return _sisLitLaudoPdfStorageId; }
        }

        public string SisLitLaudoPdfStorageNome
        {
            get
            {
                return _sisLitLaudoPdfStorageNome;
            }
        }

        public long CertificadoNumero
        {
            get { return _certificadoNumero; }
        }

        public int CertificadoDigitoVerificador
        {
            get { return _certificadoDigitoVerificador; }
        }

        public string CertificadoNumeroFormatado
        {
            // Pads through the public properties without truncating: 1234567890 with check digit 5
            // gives 1234567890-05.
            get { return string.Format("{0}-{1}", CertificadoNumero.ToString().PadLeft(9, '0'), CertificadoDigitoVerificador.ToString().PadLeft(2, '0')); }
        }

        public Guid CertificadoPdfStorageId
        {
            get { return _certificadoPdfStorageId; }
        }

        public string CertificadoPdfArquivoNome
        {
            get { return _certificadoPdfArquivoNome; }
        }

        public bool CertificadoPdfBaixado
        {
            get { return _certificadoPdfBaixado; }
        }

        public Guid CertificadoTalberiaId
        {
            get { return _certificadoTalberiaId; }
        }

        public long SisLitNumeroCertificadoAnterior
        {
            get { return _sislitNumeroCertificadoAnterior; }
        }

        public Guid SislitBoletoStorageId
        {
            get { return _sislitBoletoStorageId; }
        }

        public string SislitBoletoStorageNome
        {
            get { return _sislitBoletoStorageNome; }
        }

        public long SislitBoletoNumero
        {
            get { return _sislitBoletoNumero; }
        }

        public Guid SislitAutenticadorStorageId
        {
            get { return _sislitAutenticadorStorageId; }
        }

        public string SislitAutenticadorNome
        {
            get
            {
                return _sislitAutenticadorNome;
            }
        }

        public string SisLitLaudoId
        {
            get { return _sisLitLaudoId; }
        }

        public bool BiometriaPendente
        {
            get { return _biometriaPendente; }
        }

        public bool CsvCorrigido
        {
            get { return _csvCorrigido; }
        }

        public int CsvCorrigidoQuantidade
        {
            get { return _csvCorrigidoQuantidade; }
        }

        public DateTime CsvCorrigidoDataHora
        {
            get { return _csvCorrigidoDataHora.Date; }
        }

        public string CsvCorrigidoDataHoraString
        {
            get
            {
                if (_csvCorrigidoDataHora.IsEmpty)
                    return string.Empty;

                return _csvCorrigidoDataHora.Date.ToString("g");
            }
        }

        #endregion

        /// <summary>
        /// Gives CSLA the identity value of this object, which is the database Id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #region Construtores

        internal static InspecaoChildInfo GetInspecaoChildInfo(SafeDataReader dr)
        {
            // Called once per row by InspecaoListInfo.ExecuteFetch; the reader must already be
            // positioned on a row by Read.
            return new InspecaoChildInfo(dr);
        }

        private InspecaoChildInfo(SafeDataReader dr)
        {
            // The constructor is private, so instances are created only through
            // GetInspecaoChildInfo.
            Fetch(dr);
        }

        #endregion

        #region Métodos de acesso a dados

        private void Fetch(SafeDataReader dr)
        {
            // Fills the fields first, then runs FetchChildren on the same reader row.
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Loads an InspecaoChildInfo object from the
        /// current row in the specified IDataReader.
        /// </summary>
        /// <param name="dr">The open IDataReader.</param>        
        private void FetchObject(SafeDataReader dr)
        {
            // Columns are read by name, so their order in the result set does not matter, but
            // every named column must exist. SafeDataReader turns nulls into default values, so
            // missing text arrives as empty and missing numbers as zero.
            _id = dr.GetInt32("Id");
            // The service type arrives as text and is converted by TipoServicoListValue.GetEnum.
            _tipoServico = TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
            _inspecaoSubstituidaId = dr.GetInt32("InspecaoSubstituidaId");
            _inspecaoVencimentoData = dr.GetSmartDate("InspecaoVencimentoData", _inspecaoVencimentoData.EmptyIsMin);
            _dravolinCsvNumero = dr.GetInt32("DravolinCsvNumero");
            _dravolinCsvDigitoVerificador = dr.GetByte("DravolinCsvDigitoVerificador");
            _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
            // Vehicle situation and status are stored as bytes and cast straight to the enums, so
            // the stored byte values must match the enum members.
            _situacaoVeiculo = (SituacaoVeiculoInspecao)dr.GetByte("SituacaoVeiculo");
            _status = (StatusInspecao)dr.GetByte("Status");
            _concluidoDataHora = dr.GetSmartDate("ConcluidoDataHora", _concluidoDataHora.EmptyIsMin, DateTimeKind.Local);
            _subGrupoId = dr.GetInt32("SubGrupoId");
            _sisLitDocumentoProjetoNumero = dr.GetInt32("SisLitDocumentoProjetoNumero");
            _sisLitDocumentoProjetoDigitoVerificador = dr.GetInt32("SisLitDocumentoProjetoDigitoVerificador");
            _sisLItNumeroDocumentoSelo = dr.GetString("SisLItNumeroDocumentoSelo");
            _sisLitNaoConformidadeCodigo = dr.GetString("SisLitNaoConformidadeCodigo");
            _sisLitServidorOrigem = dr.GetString("SisLitServidorOrigem");
            _sisLitLaudoURLCaminhoRelativo = dr.GetString("SisLitLaudoURLCaminhoRelativo");
            _sisLitNomeArquivoLaudo = dr.GetString("SisLitNomeArquivoLaudo");
            _numeroRQA = dr.GetInt32("NumeroRQA");
            _digitoVerificadorRQA = dr.GetInt32("DigitoVerificadorRQA");
            _csvRegistradoSerpro = dr.GetBoolean("CsvRegistradoSerpro");
            _csvRegistradoSerproDataHora = dr.GetSmartDate("CsvRegistradoSerproDataHora", _csvRegistradoSerproDataHora.EmptyIsMin, DateTimeKind.Local);
            _csvAssinadoSerpro = dr.GetBoolean("CsvAssinadoSerpro");
            _csvAssinadoSerproDataHora = dr.GetSmartDate("CsvAssinadoSerproDataHora", _csvAssinadoSerproDataHora.EmptyIsMin, DateTimeKind.Local);
            // From here on, some fields read columns whose names differ from the field names. This
            // flag, its date, the certificate number and the certificate id all do, so the column
            // names in these calls must be kept in step with the procedure, whatever the fields
            // are called.
            _enviadoTalberia = dr.GetBoolean("EnviadoOtimiza");
            _enviadoTalberiaDataHora = dr.GetSmartDate("EnviadoOtimizaDataHora", _enviadoTalberiaDataHora.EmptyIsMin, DateTimeKind.Local);
            _numeroCsvSerpro = dr.GetString("NumeroCsvSerpro");
            _statusCsvSerpro = dr.GetString("StatusCsvSerpro");
            _csvPdfStorageId = dr.GetGuid("CsvPdfStorageId");
            _csvPdfArquivoNome = dr.GetString("CsvPdfArquivoNome");
            _sisLitLaudoPdfStorageId = dr.GetGuid("SisLitLaudoPdfStorageId");
            _sisLitLaudoPdfStorageNome = dr.GetString("SisLitLaudoPdfStorageNome");
            _certificadoNumero = dr.GetInt64("CertificadoNumeroDetran");
            _certificadoDigitoVerificador = dr.GetInt32("CertificadoDigitoVerificador");
            _certificadoPdfStorageId = dr.GetGuid("CertificadoPdfStorageId");
            _certificadoPdfArquivoNome = dr.GetString("CertificadoPdfArquivoNome");
            _certificadoPdfBaixado = dr.GetBoolean("CertificadoPdfBaixado");
            _certificadoTalberiaId = dr.GetGuid("CertificadoOtimizaId");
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

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
