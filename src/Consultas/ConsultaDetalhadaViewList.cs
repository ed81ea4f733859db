/*
 * Loads rows of the ViewConsultaDetalhada SQL view into read-only CSLA objects, one per distinct
 * ServicoId, and counts matching rows. The public lookups GetByNumeroCsvSerpro and
 * GetByNumeroRelatorioInspecao build a WHERE fragment and pass it with a row limit to
 * GetConsultaDetalhadaViewListInfo. That method hands a FilterCriteria to DataPortal.Fetch, which
 * runs DataPortal_Fetch and then ExecuteFetch. ExecuteFetch builds the SELECT, reads it through a
 * SafeDataReader and creates each child from the current row.
 * GetCountConsultaDetalhadaViewListInfo runs the same filter through GetCountCommand to get a
 * COUNT(*) without loading any rows.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;

namespace SIV.Library.Consultas
{
    /// <summary>
    /// Read-only snapshot of one view row, built only from a SafeDataReader positioned on that row;
    /// every property is a getter, so values never change after Fetch.
    /// </summary>
    [Serializable()]
    public class ConsultaDetalhadaViewChildInfo : ReadOnlyBase<ConsultaDetalhadaViewChildInfo>
    {
        #region Campos

        /// <summary>
        /// Identity of the item: GetIdValue returns it, and the parent list uses it to skip rows
        /// that repeat the same service.
        /// </summary>
        private int _servicoId;
        /// <summary>
        /// Set from the view's OsTipoServico text code through TipoServicoListValue.GetEnum;
        /// OsTipoServicoValor and IdentificacaoServico both switch on it.
        /// </summary>
        private Servicos.TipoServicoEnum _osTipoServico;
        /// <summary>
        /// Raw status byte, turned into a name only on demand by OsStatusString.
        /// </summary>
        private byte _osStatus;
        private string _osPlacaVeiculo = string.Empty;
        private int _osNumero;
        private string _osObservacoes = string.Empty;
        /// <summary>
        /// Both dates start at today, but FetchObject overwrites them; the initial value matters
        /// only because its EmptyIsMin setting is passed on when the column is read.
        /// </summary>
        private SmartDate _osDataAbertura = new SmartDate(DateTime.Today);
        private SmartDate _osDataLimiteRetorno = new SmartDate(DateTime.Today);
        private string _osChassiVeiculo = string.Empty;
        private int _osAutorizacaoNumero;
        private int _osTipoLaudoId;
        private string _osTipoLaudoNome = string.Empty;
        private string _proprietarioUf = string.Empty;
        private string _proprietarioTelefoneDDD = string.Empty;
        private string _proprietarioTelefone = string.Empty;
        private string _proprietarioNomeRazaoSocial = string.Empty;
        private string _proprietarioMunicipio = string.Empty;
        private string _proprietarioLogradouro = string.Empty;
        private string _proprietarioInscricaoMunicipal = string.Empty;
        private string _proprietarioInscricaoEstadual = string.Empty;
        private string _proprietarioFaxDDD = string.Empty;
        private string _proprietarioFax = string.Empty;
        private string _proprietarioEmail = string.Empty;
        private string _proprietarioCpfCnpj = string.Empty;
        private string _proprietarioCep = string.Empty;
        private string _proprietarioCelularDDD = string.Empty;
        private string _proprietarioCelular = string.Empty;
        private string _proprietarioBairro = string.Empty;
        /// <summary>
        /// Vehicle characteristics as plain columns: each numeric code sits next to its description
        /// text, and SafeDataReader leaves unset codes at 0 and texts empty.
        /// </summary>
        private string _caracteristicaUf = string.Empty;
        private int _caracteristicaTipoVeiculoCodigo;
        private string _caracteristicaTipoVeiculo = string.Empty;
        private string _caracteristicaRenavam = string.Empty;
        private int _caracteristicaMarcaModeloCodigo;
        private string _caracteristicaMarcaModelo = string.Empty;
        private int _caracteristicaEspecieVeiculoCodigo;
        private string _caracteristicaEspecieVeiculo = string.Empty;
        private int _caracteristicaCorCodigo;
        private string _caracteristicaCor = string.Empty;
        private int _caracteristicaCombustivelCodigo;
        private string _caracteristicaCombustivel = string.Empty;
        private int _caracteristicaCarrocariaCodigo;
        private string _caracteristicaCarrocaria = string.Empty;
        private int _caracteristicaAnoModelo;
        private int _caracteristicaAnoFabricacao;
        private int _osTipoCsvId;
        private string _osTipoCsvNome = string.Empty;
        /// <summary>
        /// The two quick-identification names come from the ProjetoSisLitIdentificacao and
        /// ProjetoRQAIdentificacao columns, not from columns of the same name.
        /// </summary>
        private string _nomeIdentificacaoRapidaSisLit = string.Empty;
        private string _nomeIdentificacaoRapidaRQA = string.Empty;
        /// <summary>
        /// Serpro-side characteristics use Guid ids instead of int codes; a null id column leaves
        /// Guid.Empty, which is also the field default.
        /// </summary>
        private string _caracteristicaSerproRenavam = string.Empty;
        private Guid _caracteristicaSerproEspecieVeiculoId = Guid.Empty;
        private string _caracteristicaSerproEspecieVeiculo = string.Empty;
        private Guid _caracteristicaSerproTipoVeiculoId = Guid.Empty;
        private string _caracteristicaSerproTipoVeiculo = string.Empty;
        private Guid _caracteristicaSerproMarcaModeloId = Guid.Empty;
        private string _caracteristicaSerproMarcaModelo = string.Empty;
        private Guid _caracteristicaSerproCorId = Guid.Empty;
        private string _caracteristicaSerproCor = string.Empty;
        private Guid _caracteristicaSerproCombustivelId = Guid.Empty;
        private string _caracteristicaSerproCombustivel = string.Empty;
        private int _caracteristicaSerproAnoFabricacao;
        private int _caracteristicaSerproAnoModelo;
        private Guid _caracteristicaSerproCarrocariaId = Guid.Empty;
        private string _caracteristicaSerproCarrocaria = string.Empty;
        private string _caracteristicaSerproUf = string.Empty;
        private string _tipoCsvSerproId = string.Empty;
        private string _tipoCsvSerproNome = string.Empty;
        /// <summary>
        /// CertificadoTipo is what IdentificacaoServico shows for Certificado services.
        /// </summary>
        private string _certificadoTipo = string.Empty;
        private string _sislitNumeroRelatorioInspecao = string.Empty;

        #endregion

        #region Propriedades

        /// <summary>
        /// Marks ServicoId as the key column for data-binding designers, not as an identity column,
        /// matching its role in GetIdValue.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int ServicoId
        {
            get { return _servicoId; }
        }

        public SIV.Library.Servicos.TipoServicoEnum OsTipoServico
        {
            get { return _osTipoServico; }
        }

        /// <summary>
        /// Display label for the service type; any enum value without a case here, including unset
        /// ones, shows "N/I".
        /// </summary>
        public string OsTipoServicoValor
        {
            get
            {
                switch (_osTipoServico)
                {
                    case Servicos.TipoServicoEnum.Certificado: return "Certificado DETRAN";
                    case Servicos.TipoServicoEnum.LaudoAuditoria: return "Auditoria DRAVOLIN";
                    case Servicos.TipoServicoEnum.LaudoAuditoriaSerpro: return "Auditoria SISCSV";
                    case Servicos.TipoServicoEnum.LaudoDravolin: return "Antigo DRAVOLIN";
                    case Servicos.TipoServicoEnum.LaudoGeral: return "Laudo Geral";
                    case Servicos.TipoServicoEnum.LaudoRQA: return "Laudo RQA";
                    case Servicos.TipoServicoEnum.LaudoSerpro: return "SISCSV";
                    case Servicos.TipoServicoEnum.LaudoSisLit: return "Laudo SISLIT";
                    default: return "N/I";
                }
            }
        }

        public byte OsStatus
        {
            get { return _osStatus; }
        }

        /// <summary>
        /// Casts the stored byte to StatusServico and returns its name; a byte with no matching
        /// enum member comes back as its number in text, e.g. 7 gives "7".
        /// </summary>
        public string OsStatusString
        {
            get { return ((Servicos.StatusServico)_osStatus).ToString(); }
        }

        public string OsPlacaVeiculo
        {
            get { return _osPlacaVeiculo; }
        }

        public string OsObservacoes
        {
            get { return _osObservacoes; }
        }

        public int OsNumero
        {
            get { return _osNumero; }
        }

        /// <summary>
        /// Date comes from SmartDate; when the column was null the result follows the EmptyIsMin
        /// rule carried over in FetchObject.
        /// </summary>
        public DateTime OsDataAbertura
        {
            get { return _osDataAbertura.Date; }
        }

        /// <summary>
        /// Text form of the same SmartDate, so an empty date renders as an empty string rather than
        /// as a minimum or maximum date.
        /// </summary>
        public string OsDataAberturaString
        {
            get { return _osDataAbertura.Text; }
        }

        public DateTime OsDataLimiteRetorno
        {
            get { return _osDataLimiteRetorno.Date; }
        }

        public string OsDataLimiteRetornoString
        {
            get { return _osDataLimiteRetorno.Text; }
        }

        public string OsChassiVeiculo
        {
            get { return _osChassiVeiculo; }
        }

        public int OsAutorizacaoNumero
        {
            get { return _osAutorizacaoNumero; }
        }

        public int OsTipoLaudoId
        {
            get { return _osTipoLaudoId; }
        }

        public string OsTipoLaudoNome
        {
            get { return _osTipoLaudoNome; }
        }

        public string ProprietarioUf
        {
            get { return _proprietarioUf; }
        }

        public string ProprietarioTelefoneDDD
        {
            get { return _proprietarioTelefoneDDD; }
        }

        public string ProprietarioTelefone
        {
            get { return _proprietarioTelefone; }
        }

        public string ProprietarioNomeRazaoSocial
        {
            get { return _proprietarioNomeRazaoSocial; }
        }

        public string ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
        }

        public string ProprietarioLogradouro
        {
            get { return _proprietarioLogradouro; }
        }

        public string ProprietarioInscricaoMunicipal
        {
            get { return _proprietarioInscricaoMunicipal; }
        }

        public string ProprietarioInscricaoEstadual
        {
            get { return _proprietarioInscricaoEstadual; }
        }

        public string ProprietarioFaxDDD
        {
            get { return _proprietarioFaxDDD; }
        }

        public string ProprietarioFax
        {
            get { return _proprietarioFax; }
        }

        public string ProprietarioEmail
        {
            get { return _proprietarioEmail; }
        }

        public string ProprietarioCpfCnpj
        {
            get { return _proprietarioCpfCnpj; }
        }

        public string ProprietarioCep
        {
            get { return _proprietarioCep; }
        }

        public string ProprietarioCelularDDD
        {
            get { return _proprietarioCelularDDD; }
        }

        public string ProprietarioCelular
        {
            get { return _proprietarioCelular; }
        }

        public string ProprietarioBairro
        {
            get { return _proprietarioBairro; }
        }

        public string CaracteristicaUf
        {
            get { return _caracteristicaUf; }
        }

        public int CaracteristicaTipoVeiculoCodigo
        {
            get { return _caracteristicaTipoVeiculoCodigo; }
        }

        public string CaracteristicaTipoVeiculo
        {
            get { return _caracteristicaTipoVeiculo; }
        }

        public string CaracteristicaRenavam
        {
            get { return _caracteristicaRenavam; }
        }

        public int CaracteristicaMarcaModeloCodigo
        {
            get { return _caracteristicaMarcaModeloCodigo; }
        }

        public string CaracteristicaMarcaModelo
        {
            get { return _caracteristicaMarcaModelo; }
        }

        public int CaracteristicaEspecieVeiculoCodigo
        {
            get { return _caracteristicaEspecieVeiculoCodigo; }
        }

        public string CaracteristicaEspecieVeiculo
        {
            get { return _caracteristicaEspecieVeiculo; }
        }

        public int CaracteristicaCorCodigo
        {
            get { return _caracteristicaCorCodigo; }
        }

        public string CaracteristicaCor
        {
            get { return _caracteristicaCor; }
        }

        public int CaracteristicaCombustivelCodigo
        {
            get { return _caracteristicaCombustivelCodigo; }
        }

        public string CaracteristicaCombustivel
        {
            get { return _caracteristicaCombustivel; }
        }

        public int CaracteristicaCarrocariaCodigo
        {
            get { return _caracteristicaCarrocariaCodigo; }
        }

        public string CaracteristicaCarrocaria
        {
            get { return _caracteristicaCarrocaria; }
        }

        public int CaracteristicaAnoModelo
        {
            get { return _caracteristicaAnoModelo; }
        }

        public int CaracteristicaAnoFabricacao
        {
            get { return _caracteristicaAnoFabricacao; }
        }

        public int OsTipoCsvId
        {
            get { return _osTipoCsvId; }
        }

        public string OsTipoCsvNome
        {
            get { return _osTipoCsvNome; }
        }

        public string NomeIdentificacaoRapidaSisLit
        {
            get { return _nomeIdentificacaoRapidaSisLit; }
        }

        public string NomeIdentificacaoRapidaRQA
        {
            get { return _nomeIdentificacaoRapidaRQA; }
        }

        /// <summary>
        /// Picks which stored name identifies the service, by type: LaudoDravolin and
        /// LaudoAuditoria use the CSV type name, LaudoGeral the laudo type name, LaudoSisLit and
        /// LaudoRQA their quick-identification names, LaudoSerpro and LaudoAuditoriaSerpro the
        /// Serpro CSV name, and Certificado the certificate type. Any other type returns a fixed
        /// "not informed" message, never an empty field.
        /// </summary>
        public string IdentificacaoServico
        {
            get
            {
                switch (_osTipoServico)
                {
                    case Servicos.TipoServicoEnum.LaudoDravolin:
                    case Servicos.TipoServicoEnum.LaudoAuditoria:
                        return _osTipoCsvNome;

                    case Servicos.TipoServicoEnum.LaudoGeral:
                        return _osTipoLaudoNome;

                    case Servicos.TipoServicoEnum.LaudoSisLit:
                        return _nomeIdentificacaoRapidaSisLit;

                    case Servicos.TipoServicoEnum.LaudoRQA:
                        return _nomeIdentificacaoRapidaRQA;

                    case Servicos.TipoServicoEnum.LaudoSerpro:
                        return _tipoCsvSerproNome;

                    case Servicos.TipoServicoEnum.Certificado:
                        return _certificadoTipo;

                    case Servicos.TipoServicoEnum.LaudoAuditoriaSerpro:
                        return _tipoCsvSerproNome;

                    default:
                        return "Tipo de serviço não informado";
                }
            }
        }

        public string CaracteristicaSerproRenavam
        {
            get { return _caracteristicaSerproRenavam; }
        }

        public System.Guid CaracteristicaSerproEspecieVeiculoId
        {
            get { return _caracteristicaSerproEspecieVeiculoId; }
        }

        public string CaracteristicaSerproEspecieVeiculo
        {
            get { return _caracteristicaSerproEspecieVeiculo; }
        }

        public System.Guid CaracteristicaSerproTipoVeiculoId
        {
            get { return _caracteristicaSerproTipoVeiculoId; }
        }

        public string CaracteristicaSerproTipoVeiculo
        {
            get { return _caracteristicaSerproTipoVeiculo; }
        }

        public System.Guid CaracteristicaSerproMarcaModeloId
        {
            get { return _caracteristicaSerproMarcaModeloId; }
        }

        public string CaracteristicaSerproMarcaModelo
        {
            get { return _caracteristicaSerproMarcaModelo; }
        }

        public System.Guid CaracteristicaSerproCorId
        {
            get { return _caracteristicaSerproCorId; }
        }

        public string CaracteristicaSerproCor
        {
            get { return _caracteristicaSerproCor; }
        }

        public System.Guid CaracteristicaSerproCombustivelId
        {
            get { return _caracteristicaSerproCombustivelId; }
        }

        public string CaracteristicaSerproCombustivel
        {
            get { return _caracteristicaSerproCombustivel; }
        }

        public int CaracteristicaSerproAnoFabricacao
        {
            get { return _caracteristicaSerproAnoFabricacao; }
        }

        public int CaracteristicaSerproAnoModelo
        {
            get { return _caracteristicaSerproAnoModelo; }
        }

        public string CaracteristicaSerproCarrocaria
        {
            get { return _caracteristicaSerproCarrocaria; }
        }

        public System.Guid CaracteristicaSerproCarrocariaId
        {
            get { return _caracteristicaSerproCarrocariaId; }
        }

        public string CaracteristicaSerproUf
        {
            get { return _caracteristicaSerproUf; }
        }

        public string TipoCsvSerproId
        {
            get { return _tipoCsvSerproId; }
        }

        public string TipoCsvSerproNome
        {
            get { return _tipoCsvSerproNome; }
        }

        public string CertificadoTipo
        {
            get { return _certificadoTipo; }
        }

        public string SislitNumeroRelatorioInspecao
        {
            get { return _sislitNumeroRelatorioInspecao; }
        }

        #endregion

        #region Métodos de Comparação

        /// <summary>
        /// Gives CSLA the identity used for equality between items, so two objects read from rows
        /// with the same ServicoId are treated as equal by the list's Contains check.
        /// </summary>
        protected override object GetIdValue()
        {
            return _servicoId;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Only entry point for creating an item; the reader must already be on a row, since the
        /// constructor reads it at once.
        /// </summary>
        internal static ConsultaDetalhadaViewChildInfo GetConsultaDetalhadaViewChildInfo(SafeDataReader dr)
        {
            return new ConsultaDetalhadaViewChildInfo(dr);
        }

        private ConsultaDetalhadaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Object fields are read first and then children; FetchChildren currently adds nothing, so
        /// the item holds only the row's columns.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);

            FetchChildren(dr);
        }

        /// <summary>
        /// Reads every column by name; SafeDataReader returns empty strings, zeros or Guid.Empty
        /// for nulls, so only a missing column or a type mismatch makes this throw.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _servicoId = dr.GetInt32("ServicoId");
                // The text code is translated here; an unknown code results in whatever GetEnum
                // returns, which then falls to the default branches of both switches.
                _osTipoServico = Listas.TipoServico.TipoServicoListValue.GetEnum(dr.GetString("OsTipoServico"));
                _osStatus = dr.GetByte("OsStatus");
                _osPlacaVeiculo = dr.GetString("OsPlacaVeiculo");
                _osNumero = dr.GetInt32("OsNumero");
                // Passes the field's current EmptyIsMin so a null date is read under the same
                // empty-date convention, and marks the DateTime as local time.
                _osDataAbertura = dr.GetSmartDate("OsDataAbertura", _osDataAbertura.EmptyIsMin, DateTimeKind.Local);
                _osDataLimiteRetorno = dr.GetSmartDate("OsDataLimiteRetorno", _osDataLimiteRetorno.EmptyIsMin, DateTimeKind.Local);
                _osChassiVeiculo = dr.GetString("OsChassiVeiculo");
                _osAutorizacaoNumero = dr.GetInt32("OsAutorizacaoNumero");
                _osTipoLaudoId = dr.GetInt32("OsTipoLaudoId");
                _osTipoLaudoNome = dr.GetString("OsTipoLaudoNome");
                _proprietarioUf = dr.GetString("ProprietarioUf");
                _proprietarioTelefoneDDD = dr.GetString("ProprietarioTelefoneDDD");
                _proprietarioTelefone = dr.GetString("ProprietarioTelefone");
                _proprietarioNomeRazaoSocial = dr.GetString("ProprietarioNomeRazaoSocial");
                _proprietarioMunicipio = dr.GetString("ProprietarioMunicipio");
                _proprietarioLogradouro = dr.GetString("ProprietarioLogradouro");
                _proprietarioInscricaoMunicipal = dr.GetString("ProprietarioInscricaoMunicipal");
                _proprietarioInscricaoEstadual = dr.GetString("ProprietarioInscricaoEstadual");
                _proprietarioFaxDDD = dr.GetString("ProprietarioFaxDDD");
                _proprietarioFax = dr.GetString("ProprietarioFax");
                _proprietarioEmail = dr.GetString("ProprietarioEmail");
                _proprietarioCpfCnpj = dr.GetString("ProprietarioCpfCnpj");
                _proprietarioCep = dr.GetString("ProprietarioCep");
                _proprietarioCelularDDD = dr.GetString("ProprietarioCelularDDD");
                _proprietarioCelular = dr.GetString("ProprietarioCelular");
                _proprietarioBairro = dr.GetString("ProprietarioBairro");
                _caracteristicaUf = dr.GetString("CaracteristicaUf");
                _caracteristicaTipoVeiculoCodigo = dr.GetInt32("CaracteristicaTipoVeiculoCodigo");
                _caracteristicaTipoVeiculo = dr.GetString("CaracteristicaTipoVeiculo");
                _caracteristicaRenavam = dr.GetString("CaracteristicaRenavam");
                _caracteristicaMarcaModeloCodigo = dr.GetInt32("CaracteristicaMarcaModeloCodigo");
                _caracteristicaMarcaModelo = dr.GetString("CaracteristicaMarcaModelo");
                _caracteristicaEspecieVeiculoCodigo = dr.GetInt32("CaracteristicaEspecieVeiculoCodigo");
                _caracteristicaEspecieVeiculo = dr.GetString("CaracteristicaEspecieVeiculo");
                _caracteristicaCorCodigo = dr.GetInt32("CaracteristicaCorCodigo");
                _caracteristicaCor = dr.GetString("CaracteristicaCor");
                _caracteristicaCombustivelCodigo = dr.GetInt32("CaracteristicaCombustivelCodigo");
                _caracteristicaCombustivel = dr.GetString("CaracteristicaCombustivel");
                _caracteristicaCarrocariaCodigo = dr.GetInt32("CaracteristicaCarrocariaCodigo");
                _caracteristicaCarrocaria = dr.GetString("CaracteristicaCarrocaria");
                _caracteristicaAnoModelo = dr.GetInt32("CaracteristicaAnoModelo");
                _caracteristicaAnoFabricacao = dr.GetInt32("CaracteristicaAnoFabricacao");
                _osTipoCsvId = dr.GetInt32("OsTipoCsvId");
                _osTipoCsvNome = dr.GetString("OsTipoCsvNome");
                _nomeIdentificacaoRapidaSisLit = dr.GetString("ProjetoSisLitIdentificacao");
                _nomeIdentificacaoRapidaRQA = dr.GetString("ProjetoRQAIdentificacao");
                _caracteristicaSerproRenavam = dr.GetString("CaracteristicaSerproRenavam");
                _caracteristicaSerproEspecieVeiculoId = dr.GetGuid("CaracteristicaSerproEspecieVeiculoId");
                _caracteristicaSerproEspecieVeiculo = dr.GetString("CaracteristicaSerproEspecieVeiculo");
                _caracteristicaSerproTipoVeiculoId = dr.GetGuid("CaracteristicaSerproTipoVeiculoId");
                _caracteristicaSerproTipoVeiculo = dr.GetString("CaracteristicaSerproTipoVeiculo");
                _caracteristicaSerproMarcaModeloId = dr.GetGuid("CaracteristicaSerproMarcaModeloId");
                _caracteristicaSerproMarcaModelo = dr.GetString("CaracteristicaSerproMarcaModelo");
                _caracteristicaSerproCorId = dr.GetGuid("CaracteristicaSerproCorId");
                _caracteristicaSerproCor = dr.GetString("CaracteristicaSerproCor");
                _caracteristicaSerproCombustivelId = dr.GetGuid("CaracteristicaSerproCombustivelId");
                _caracteristicaSerproCombustivel = dr.GetString("CaracteristicaSerproCombustivel");
                _caracteristicaSerproAnoFabricacao = dr.GetInt32("CaracteristicaSerproAnoFabricacao");
                _caracteristicaSerproAnoModelo = dr.GetInt32("CaracteristicaSerproAnoModelo");
                _caracteristicaSerproCarrocaria = dr.GetString("CaracteristicaSerproCarrocaria");
                _caracteristicaSerproCarrocariaId = dr.GetGuid("CaracteristicaSerproCarrocariaId");
                _caracteristicaSerproUf = dr.GetString("CaracteristicaSerproUf");
                _tipoCsvSerproId = dr.GetString("TipoCsvSerproId");
                _tipoCsvSerproNome = dr.GetString("TipoCsvSerproNome");
                _certificadoTipo = dr.GetString("CertificadoTipo");
                _sislitNumeroRelatorioInspecao = dr.GetString("SislitNumeroRelatorioInspecao");
            }
            catch (Exception ex)
            {
                // Any read failure, whichever column caused it, surfaces as a single
                // DataReaderException wrapping the original error.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }

    /// <summary>
    /// Read-only, duplicate-free list of view rows ordered by opening date, newest first; instances
    /// come only from DataPortal.Fetch, since the constructor is private.
    /// </summary>
    [Serializable]
    public class ConsultaDetalhadaViewListInfo : ReadOnlyListBase<ConsultaDetalhadaViewListInfo, ConsultaDetalhadaViewChildInfo>
    {
        private ConsultaDetalhadaViewListInfo()
        {
        }

        /// <summary>
        /// Criteria object passed through DataPortal.Fetch; its type selects the DataPortal_Fetch
        /// overload, and it is serializable so it can cross the data portal.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            /// <summary>
            /// Raw SQL condition appended after WHERE; an empty string means no WHERE clause at
            /// all.
            /// </summary>
            public string Filter = string.Empty;
            /// <summary>
            /// Maximum number of distinct items; 0 means no TOP clause and no early stop.
            /// </summary>
            public int RowsLimit = 0;

            public FilterCriteria(string filter, int rowsLimit)
            {
                this.Filter = filter;
                this.RowsLimit = rowsLimit;
            }
        }

        #region Métodos da classe

        /// <summary>
        /// Runs the fetch through the data portal with the given filter and limit; the result may
        /// be empty but is never null, unlike the public GetBy methods that call it.
        /// </summary>
        internal static ConsultaDetalhadaViewListInfo GetConsultaDetalhadaViewListInfo(string filter, int rowsLimit)
        {
            return DataPortal.Fetch<ConsultaDetalhadaViewListInfo>(new FilterCriteria(filter, rowsLimit));
        }

        /// <summary>
        /// Returns how many view rows match the filter without loading them, by executing
        /// GetCountCommand and reading its Count. This counts raw rows, so it can be higher than
        /// the number of distinct ServicoId items a fetch would return.
        /// </summary>
        public static int GetCountConsultaDetalhadaViewListInfo(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Command object run by DataPortal.Execute; it carries the filter in, and carries the
        /// count back out in _count.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            private string _filter;

            public int Count
            {
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Opens its own connection, builds "SELECT count(*) FROM ViewConsultaDetalhada" plus
            /// an optional WHERE from the filter, and stores the scalar result.
            /// </summary>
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
                        // A failed Open is rethrown as CSLA's DatabaseConnectionException carrying
                        // the connection, so callers can tell connection faults from query faults.
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string comandoSql = "SELECT count(*) FROM ViewConsultaDetalhada";

                        if (_filter != string.Empty)
                        {
                            comandoSql += " WHERE " + _filter;
                        }
                        
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = comandoSql;

                        try
                        {
                            // COUNT(*) comes back from SQL Server as a boxed int, so the direct
                            // unboxing cast matches its type.
                            _count = (int)cm.ExecuteScalar();
                        }
                        catch
                        {
                            // Resets the count before rethrowing, so the command never keeps a
                            // partial value; the exception still reaches the caller.
                            _count = 0;
                            throw;
                        }
                    }
                }
            }
        }

        #endregion

        #region Métodos DataPortal

        /// <summary>
        /// The list is normally read-only, so IsReadOnly is lifted while items are added and set
        /// again afterwards; ListChanged events are muted during loading so bound controls see one
        /// finished list instead of one event per row.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                // The connection stays open only for ExecuteFetch and is disposed by the using
                // block before the list is locked again.
                ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Builds the SELECT from the criteria, then reads rows in date order, adding each new
        /// ServicoId until the limit is reached.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string comandoSql;
            if (criteria.RowsLimit != 0)
            {
                // Asks for six times the limit because several view rows can share a ServicoId and
                // duplicates are dropped below; with RowsLimit 10 the query reads TOP 60 rows, and
                // the loop stops once 10 distinct items are in the list.
                comandoSql = string.Format("SELECT TOP {0} * FROM ViewConsultaDetalhada", ((int)(criteria.RowsLimit * 6)).ToString());
            }
            else
            {
                comandoSql = "SELECT * FROM ViewConsultaDetalhada";
            }
            if (criteria.Filter != string.Empty)
            {
                comandoSql += " WHERE " + criteria.Filter;
            }
            // Ordering by opening date descending makes both TOP and the early break keep the most
            // recently opened services.
            comandoSql += " ORDER BY OsDataAbertura DESC";

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = comandoSql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        ConsultaDetalhadaViewChildInfo item = ConsultaDetalhadaViewChildInfo.GetConsultaDetalhadaViewChildInfo(dr);
                        // Contains compares by GetIdValue, so a row whose ServicoId is already in
                        // the list is skipped and does not count toward the limit.
                        if (!this.Contains(item))
                        {
                            this.Add(item);
                            // Checked only after an add, so with RowsLimit 0 the count never
                            // matches and every row of the query is loaded; with a limit, reading
                            // stops as soon as the list holds exactly that many items.
                            if (this.Count == criteria.RowsLimit)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Searches for a partial match on NumeroCsvSerpro, with the input passed through
        /// OtimizaCsla.FilterParser.Parse before it is placed inside the LIKE pattern. Returns null
        /// instead of an empty list when nothing matches, so callers must check for null; e.g.
        /// "123" becomes the condition NumeroCsvSerpro LIKE '%123%'.
        /// </summary>
        public static ConsultaDetalhadaViewListInfo GetByNumeroCsvSerpro(string numeroCsvSerpro, int rowsLimit)
        {
            ConsultaDetalhadaViewListInfo retorno = GetConsultaDetalhadaViewListInfo(
                string.Format("NumeroCsvSerpro LIKE '%{0}%' \r\n", 
                    OtimizaCsla.FilterParser.Parse(numeroCsvSerpro)), rowsLimit);
            return (retorno.Count > 0) ? retorno : null;
        }

        /// <summary>
        /// Same partial-match search on SislitNumeroRelatorioInspecao, further restricted to rows
        /// whose OsTipoServico code is 'LS'. It also returns null when no row matches, and
        /// otherwise the list is limited to rowsLimit distinct services.
        /// </summary>
        public static ConsultaDetalhadaViewListInfo GetByNumeroRelatorioInspecao(string numeroRelatorioInspecao, int rowsLimit)
        {
            ConsultaDetalhadaViewListInfo retorno = GetConsultaDetalhadaViewListInfo(
                string.Format("SislitNumeroRelatorioInspecao LIKE '%{0}%' AND OsTipoServico = 'LS' \r\n",
                    OtimizaCsla.FilterParser.Parse(numeroRelatorioInspecao)), rowsLimit);
            return (retorno.Count > 0) ? retorno : null;
        }
    }
}
