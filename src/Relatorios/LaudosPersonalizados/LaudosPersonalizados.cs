/*
 * Gathers the data for one service report into a single flat, read-only object. The private
 * constructor takes a Servico and its Inspecao and runs a fixed sequence of lookups, covering
 * authorisations, certificates, invoices, contacts, vehicle characteristics, GNV, photos and more,
 * copying each result into private fields. Most strings pass through ValidateIsEmpty, so an empty
 * source becomes "ND", while a field whose lookup found no row stays empty. The getters format
 * those fields for printing. After construction, GetDataSetRepresentation turns this object and
 * three of its collections into named DataSet tables.
 */
using System;
using System.Collections.Generic;
using Csla;
using System.Data;
using System.Xml.Serialization;
using SIV.Library.Relatorios.NaoConformidades;
using SIV.Library.Relatorios.Certificado;
using System.Windows.Forms;
using SIV.Library.Eventos;
using OtimizaCsla.Data;
using ClientDeployment.Library;
using Otimiza;
using FinanceiroLibrary.Indicacoes;
using SIV.Library.UnidadeOrganizacionalDados;
using SIV.Library.Parametros;
using SIV.Library.Tabelas.TabelaPortarias;
using SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos;
using FiscalLibrary.NotaFiscal;
using SIV.Library.AnaliseGases;
using FiscalLibrary;
using PrincipalLibrary.Contatos;
using SIV.Library.Observacoes;
using SIV.Library.Gnv;
using SIV.Library.Fotos.Laudo;
using FinanceiroLibrary.ResponsaveisInspecao;
using SIV.Library.SERPRO.ProcedimentosEscoposServicos;
using SIV.Library.SERPRO.ProcedimentosEscopos;
using SIV.Library.ProcedimentosEscoposServicos;
using SIV.Library.ProcedimentosEscopos;
using SIV.Library.Sinistrados;
using SIV.Library.SERPRO.Caracteristicas;
using SIV.Library.SERPRO.Relatorios.Defeitos;
using SIV.Library.InspecoesMecanizadas;
using SIV.Library.Servicos;

namespace SIV.Library.Relatorios.LaudosPersonalizados
{
    /// <summary>
    /// Serializável.
    /// </summary>
    [Serializable()]
    public class LaudosPersonalizados : DataReport, IDataReport
    {
        #region Variáveis Privadas

        /// <summary>
        /// Service fields are written only by the private constructor. Where a value goes through
        /// ValidateIsEmpty, an empty source becomes "ND". A field whose source was never read keeps
        /// the empty string it starts with, so the report can show either form.
        /// </summary>
        private int _servicoId = 0;
        private string _servicoTipoCsvNome = string.Empty;
        private int _servicoAutorizacaoNumero = 0;
        private string _servicoAutorizacaoNumeroString = string.Empty;
        private string _servicoAutorizacaoDescricao = string.Empty;
        private string _servicoSubGrupoLaudo = string.Empty;
        private int _servicoNumero = 0;
        private string _servicoPrismaString = string.Empty;
        private string _servicoNumeroString = string.Empty;
        /// <summary>
        /// Starts at InternalDateTime.Now and is replaced with servico.AberturaDataHora in the
        /// private constructor, so only an instance from the public constructor keeps the
        /// initializer value.
        /// </summary>
        private DateTime _servicoAberturaDataHora = InternalDateTime.Now;
        private string _servicoDataLimiteRetorno = string.Empty;
        private string _servicoConcluidoDataHora = string.Empty;
        private string _servicoPlacaNotaFiscalVeiculo = string.Empty;
        private string _servicoChassi = string.Empty;
        private string _servicoPortariaInmetro = string.Empty;
        private string _servicoRegulamento = string.Empty;
        private string _servicoPortariaRegulamento = string.Empty;
        private string _servicoLaudoGrupo = string.Empty;
        private string _servicoLaudoSubGrupo = string.Empty;
        private string _servicoStatus = string.Empty;
        private decimal _servicoValor = 0;
        private string _servicoObservacoes = string.Empty;
        private string _servicoEmitidoUsuarioNome = string.Empty;
        private DateTime _servicoEmitidoDataHora = InternalDateTime.Now;
        private DateTime _servicoLaudoEmitidoDataHora = InternalDateTime.Now;
        
        /// <summary>
        /// Inspection DateTime fields start at DateTime.MinValue, so their dd/MM/yyyy string
        /// getters print MinValue's date for any field the constructor does not assign.
        /// </summary>
        private string _inspecaoUsuarioNome = string.Empty;
        private string _inspecaoUsuarioCpf = string.Empty;
        private string _inspecaoDravolinCsvNumero = string.Empty;
        private string _inspecaoDravolinCsvDigito = string.Empty;
        private DateTime _inspecaoAberturaDataHora = DateTime.MinValue;
        private string _inspecaoAberturaDataHoraString = string.Empty;
        private DateTime _inspecaoVencimentoDataHora = DateTime.MinValue;
        private string _inspecaoVencimentoDataHoraString = string.Empty;
        private DateTime _inspecaoEmissaoDataHora = DateTime.MinValue;
        private string _inspecaoEmissaoDataHoraString = string.Empty;
        private string _inspecaoSituacaoVeiculo = string.Empty;
        private string _inspecaoStatus = string.Empty;
        private string _inspecaoConcluidoDataHora = string.Empty;
        private string _inspecaoConfirmadoCpf = string.Empty;
        private string _inspecaoConfirmadoNome = string.Empty;
        private string _inspecaoConfirmadoCrea = string.Empty;
        private string _inspecaoCanceladoMotivo = string.Empty;
        private DateTime _inspecaoCanceladoDataHora = DateTime.MinValue;
        private string _inspecaoCanceladoDataHoraString = string.Empty;
        private string _inspecaoCanceladoCpf = string.Empty;
        private string _inspecaoCanceladoNome = string.Empty;
        private string _inspecaoCanceladoCrea = string.Empty;

        /// <summary>
        /// Filled from the first row of IndicacaoViewListInfo.GetById(servico.IndicacaoId). With no
        /// row all five stay empty rather than "ND", because they are copied directly without
        /// ValidateIsEmpty.
        /// </summary>
        private string _indicacaoNomeRazaoSocial = string.Empty;
        private string _indicacaoCpfCnpj = string.Empty;
        private string _indicacaoTelefoneDDD = string.Empty;
        private string _indicacaoTelefone = string.Empty;
        private string _indicacaoSituacao = string.Empty;

        /// <summary>
        /// Snapshot read through servico.CaracteristicaAnteriorId, or
        /// CaracteristicaAnteriorSerproId for the Serpro types. Numbers arrive already formatted:
        /// weights with N2, counts and years with plain ToString. That text is never empty, so for
        /// those fields "ND" comes only from the getters' zero check.
        /// </summary>
        private string _caracteristicaPlacaAnterior = string.Empty;
        private string _caracteristicaChassiAnterior = string.Empty;
        private string _caracteristicaEspecieAnterior = string.Empty;
        private string _caracteristicaTipoVeiculoAnterior = string.Empty;
        private string _caracteristicaRenavamAnterior = string.Empty;
        private string _CaracteristicaCarrocariaAnterior = string.Empty;
        private string _caracteristicaMarcaModeloAnterior = string.Empty;
        private string _caracteristicaVersaoAnterior = string.Empty;
        private string _caracteristicaCorAnterior = string.Empty;
        private string _caracteristicaAnoFabricacaoStringAnterior = string.Empty;
        private string _caracteristicaAnoModeloAnteriorString = string.Empty;
        private string _caracteristicaCombustivelAnterior = string.Empty;
        private string _caracteristicaPotenciaAnteriorString = string.Empty;
        private string _caracteristicaCilindradasAnteriorString = string.Empty;
        private string _caracteristicaTaraAnteriorString = string.Empty;
        private string _caracteristicaPbtAnteriorString = string.Empty;
        private string _caracteristicaCmtAnterior = string.Empty;
        private string _caracteristicaCapacidadePassageirosAnteriorString = string.Empty;
        private string _caracteristicaCapacidadeCargaAnteriorString = string.Empty;

        /// <summary>
        /// Same shape as the anterior block, filled from the characteristic read through the CRLV
        /// id by the same sequence of ValidateIsEmpty calls.
        /// </summary>
        private string _caracteristicaPlacaCRLV = string.Empty;
        private string _caracteristicaChassiCRLV = string.Empty;
        private string _caracteristicaEspecieCRLV = string.Empty;
        private string _caracteristicaTipoVeiculoCRLV = string.Empty;
        private string _caracteristicaRenavamCRLV = string.Empty;
        private string _caracteristicaCarrocariaCRLV = string.Empty;
        private string _caracteristicaMarcaModeloCRLV = string.Empty;
        private string _caracteristicaVersaoCRLV = string.Empty;
        private string _caracteristicaCorCRLV = string.Empty;
        private string _caracteristicaAnoFabricacaoStringCRLV = string.Empty;
        private string _caracteristicaAnoModeloCRLVString = string.Empty;
        private string _caracteristicaCombustivelCRLV = string.Empty;
        private string _caracteristicaPotenciaCRLVString = string.Empty;
        private string _caracteristicaCilindradasCRLVString = string.Empty;
        private string _caracteristicaTaraCRLVString = string.Empty;
        private string _caracteristicaPbtCRLVString = string.Empty;
        private string _caracteristicaCmtCRLV = string.Empty;
        private string _caracteristicaCapacidadePassageirosCRLVString = string.Empty;
        private string _caracteristicaCapacidadeCargaCRLVString = string.Empty;

        /// <summary>
        /// Filled last of the three snapshots, from the atual characteristic id. The block that
        /// fills it is also the one that settles _servicoPlacaNotaFiscalVeiculo.
        /// </summary>
        private string _caracteristicaPlacaAtual = string.Empty;
        private string _caracteristicaChassiAtual = string.Empty;
        private string _caracteristicaEspecieAtual = string.Empty;
        private string _caracteristicaTipoVeiculoAtual = string.Empty;
        private string _caracteristicaRenavamAtual = string.Empty;
        private string _caracteristicaCarrocariaAtual = string.Empty;
        private string _caracteristicaMarcaModeloAtual = string.Empty;
        private string _caracteristicaVersaoAtual = string.Empty;
        private string _caracteristicaCorAtual = string.Empty;
        private string _caracteristicaAnoFabricacaoStringAtual = string.Empty;
        private string _caracteristicaAnoModeloAtualString = string.Empty;
        private string _caracteristicaCombustivelAtual = string.Empty;
        private string _caracteristicaPotenciaAtualString = string.Empty;
        private string _caracteristicaCilindradasAtualString = string.Empty;
        private string _caracteristicaTaraAtualString = string.Empty;
        private string _caracteristicaPbtAtualString = string.Empty;
        private string _caracteristicaCmtAtual = string.Empty;
        private string _caracteristicaCapacidadePassageirosAtualString = string.Empty;
        private string _caracteristicaCapacidadeCargaAtualString = string.Empty;

        /// <summary>
        /// Built by appending each observation's Descricao followed by "\r\n". It ends with a line
        /// break when any observation exists, and stays empty (not "ND") when none does.
        /// </summary>
        private string _observacoesCsv = string.Empty;
        /// <summary>
        /// Null until the private constructor runs. That constructor assigns it on both paths: it
        /// builds a new list for the Serpro types and loads it directly for the others.
        /// </summary>
        [XmlIgnore]
        private DadosNaoConformidadeList _naoConformidades = null;

        /// <summary>
        /// Starts as an empty array and is replaced by ParametrosOperacionais.Instance.Logomarca
        /// near the end of the private constructor.
        /// </summary>
        private byte[] _logoMarca = new byte[] { };
        private string _orgaoNome = string.Empty;        
        private string _orgaoEndereco = string.Empty;
        private string _orgaoCnpj = string.Empty;
        private string _orgaoCodigoInmetro = string.Empty;
        private string _orgaoCarimbo = string.Empty;
        private string _orgaoNumeroAnoPortaria = string.Empty;
        /// <summary>
        /// Stays at DateTime.MinValue until the organisational unit data is read.
        /// OrgaoDataValidadePortariaString prints it with the default ToString.
        /// </summary>
        private DateTime _orgaoDataValidadePortaria = DateTime.MinValue;

        /// <summary>
        /// Contratante fields come from the contact found by servico.ClienteId. When that id is
        /// Guid.Empty or the lookup returns no row, every one of them stays empty, including
        /// CpfCnpj, which otherwise falls back to "ND".
        /// </summary>
        private string _contratanteCpfCnpj = string.Empty;
        private string _contratanteNomeRazaosocial = string.Empty;
        private string _contratanteSituacao = string.Empty;
        private string _contratanteDocumentoTipo = string.Empty;
        private string _contratanteDocumentoNumero = string.Empty;
        private string _contratanteInscricaoEstadual = string.Empty;
        private string _contratanteInscricaoMunicipal = string.Empty;
        private string _contratanteCep = string.Empty;
        private string _contratanteLogradouro = string.Empty;
        private string _contratanteNumero = string.Empty;
        private string _contratanteComplemento = string.Empty;
        private string _contratanteBairro = string.Empty;
        private string _contratanteMunicipio = string.Empty;
        private string _contratanteEnderecoCompleto = string.Empty;
        private string _contratanteUf = string.Empty;
        private string _contratanteTelefoneDDD = string.Empty;
        private string _contratanteTelefone = string.Empty;
        private string _contratanteTelefoneCompleto = string.Empty;
        private string _contratanteCelularCompleto = string.Empty;
        private string _contratanteEmail = string.Empty;
        private string _contratanteCelularDDD = string.Empty;
        private string _contratanteCelular = string.Empty;
        private string _contratanteFaxDDD = string.Empty;
        private string _contratanteFax = string.Empty;
        private string _contratanteFaxCompleto = string.Empty;

        /// <summary>
        /// Condutor fields follow the same rules as the contratante block, from servico.CondutorId.
        /// </summary>
        private string _condutorCpfCnpj = string.Empty;
        private string _condutorNomeRazaosocial = string.Empty;
        private string _condutorSituacao = string.Empty;
        private string _condutorDocumentoTipo = string.Empty;
        private string _condutorDocumentoNumero = string.Empty;
        private string _condutorInscricaoEstadual = string.Empty;
        private string _condutorInscricaoMunicipal = string.Empty;
        private string _condutorCep = string.Empty;
        private string _condutorLogradouro = string.Empty;
        private string _condutorNumero = string.Empty;
        private string _condutorComplemento = string.Empty;
        private string _condutorBairro = string.Empty;
        private string _condutorMunicipio = string.Empty;
        private string _condutorEnderecoCompleto = string.Empty;
        private string _condutorUf = string.Empty;
        private string _condutorTelefoneDDD = string.Empty;
        private string _condutorTelefone = string.Empty;
        private string _condutorTelefoneCompleto = string.Empty;
        private string _condutorEmail = string.Empty;
        private string _condutorCelularDDD = string.Empty;
        private string _condutorCelular = string.Empty;
        private string _condutorCelularCompleto = string.Empty;
        private string _condutorFaxDDD = string.Empty;
        private string _condutorFax = string.Empty;
        private string _condutorFaxCompleto = string.Empty;

        /// <summary>
        /// Proprietario fields follow the same rules, from servico.ProprietarioId.
        /// </summary>
        private string _proprietarioCpfCnpj = string.Empty;
        private string _proprietarioNomeRazaosocial = string.Empty;
        private string _proprietarioSituacao = string.Empty;
        private string _proprietarioDocumentoTipo = string.Empty;
        private string _proprietarioDocumentoNumero = string.Empty;
        private string _proprietarioInscricaoEstadual = string.Empty;
        private string _proprietarioInscricaoMunicipal = string.Empty;
        private string _proprietarioCep = string.Empty;
        private string _proprietarioLogradouro = string.Empty;
        private string _proprietarioNumero = string.Empty;
        private string _proprietarioComplemento = string.Empty;
        private string _proprietarioBairro = string.Empty;
        private string _proprietarioMunicipio = string.Empty;
        private string _proprietarioEnderecoCompleto = string.Empty;
        private string _proprietarioUf = string.Empty;
        private string _proprietarioTelefoneDDD = string.Empty;
        private string _proprietarioTelefone = string.Empty;
        private string _proprietarioTelefoneCompleto = string.Empty;
        private string _proprietarioEmail = string.Empty;
        private string _proprietarioCelularDDD = string.Empty;
        private string _proprietarioCelular = string.Empty;
        private string _proprietarioCelularCompleto = string.Empty;
        private string _proprietarioFaxDDD = string.Empty;
        private string _proprietarioFax = string.Empty;
        private string _proprietarioFaxCompleto = string.Empty;

        private string _parametroContratoText = string.Empty;
        private string _notaFiscalNumeroString = string.Empty;

        /// <summary>
        /// Certificate fields take the chosen certificate's number, issuer name and issue time.
        /// With no certificate, _cINumero stays 0 and _cIEmitidoDataHora keeps its initializer,
        /// which is where CINumeroString then takes its year.
        /// </summary>
        private int _cINumero = 0;
        private string _cIEmitidoUsuarioNome = string.Empty;
        private DateTime _cIEmitidoDataHora = InternalDateTime.Now;
        private string _cIEmitidoDataHoraString = string.Empty;
        private string _seloNumeroString = string.Empty;
        private string _declaracaoRecebimento = string.Empty;

        /// <summary>
        /// Gas-analysis readings are copied from the first row with plain ToString, so they are
        /// never "ND". They are empty when no row exists, and otherwise hold the value's default
        /// formatting.
        /// </summary>
        private string _analiseGasesCombustivelMarchaLentaCO = string.Empty;
        private string _analiseGasesCombustivelMarchaLentaDL = string.Empty;
        private string _analiseGasesCombustivelMarchaLentaHC = string.Empty;
        private string _analiseGasesCombustivelMarchaLentaRPM = string.Empty;
        private string _analiseGasesCombustivelMarchaAceleradaCO = string.Empty;
        private string _analiseGasesCombustivelMarchaAceleradaDL = string.Empty;
        private string _analiseGasesCombustivelMarchaAceleradaHC = string.Empty;
        private string _analiseGasesCombustivelMarchaAceleradaRPM = string.Empty;
        private string _analiseGasesGnvMarchaLentaCO = string.Empty;
        private string _analiseGasesGnvMarchaLentaDL = string.Empty;
        private string _analiseGasesGnvMarchaLentaHC = string.Empty;
        private string _analiseGasesGnvMarchaLentaRPM = string.Empty;
        private string _analiseGasesGnvMarchaAceleradaCO = string.Empty;
        private string _analiseGasesGnvMarchaAceleradaDL = string.Empty;
        private string _analiseGasesGnvMarchaAceleradaHC = string.Empty;
        private string _analiseGasesGnvMarchaAceleradaRPM = string.Empty;

        /// <summary>
        /// GNV fields come from the first GNV row through ValidateIsEmpty. The two combined fields
        /// are built afterwards whether or not a row was found.
        /// </summary>
        private string _gnvSeloNumero = string.Empty;
        private string _gnvNumeroCertificacaoOutros = string.Empty;
        private string _gnvInstaladorIdentificacao = string.Empty;
        private string _gnvInstaladorNome = string.Empty;
        private string _gnvInstaladorIdentificacaoNome = string.Empty;
        private string _gnvNumeroAtestadoQualidadeString = string.Empty;
        private string _gnvFabricante = string.Empty;
        private string _gnvDataProximaRequalificacaoString = string.Empty;
        private string _gnvMarcaRedutor = string.Empty;
        private string _gnvNumeroSerieRedutor = string.Empty;
        private string _gnvMarcaRedutorNumeroSerie = string.Empty;

        /// <summary>
        /// Not serialised to XML. Returns the cylinder list the private constructor loads, or the
        /// list from the field initializer for an instance built with the public constructor.
        /// </summary>
        [XmlIgnore()]
        public DadosCertificadoCilindrosListInfo DadosCilindros { get { return this._dadosCilindros; } }
        /// <summary>
        /// Initialised with New() so the DadosCilindros table has a non-null source even before the
        /// constructor replaces it.
        /// </summary>
        private DadosCertificadoCilindrosListInfo _dadosCilindros = DadosCertificadoCilindrosListInfo.New();

        /// <summary>
        /// Sinistro fields stay empty when GetSinistrado fails with a RowNotFoundException inside a
        /// DataPortalException. The three number fields are converted with ToString before the "ND"
        /// check.
        /// </summary>
        private string _sinistroTipoMonta = string.Empty;
        private string _sinistroUfOrigem = string.Empty;
        private string _sinistroNumeroNotaFiscalReparo = string.Empty;
        private string _sinistroNumeroBO = string.Empty;
        private string _sinistroNumeroNotaFiscalCompra = string.Empty;

        /// <summary>
        /// Recebimento strings are copied from the service inside a try block that tolerates a
        /// missing row. Both value strings come from the same ValorServico.
        /// </summary>
        private string _recebimentoValorDinheiroString = string.Empty;
        private string _recebimentoDataAberturaString = string.Empty;
        private string _recebimentoValorServicosString = string.Empty;

        /// <summary>
        /// Filled from the same GNV row as the gnv fields; empty when there is no row.
        /// </summary>
        private string _cagnNumero = string.Empty;
        private string _cagnNomeEmpresa = string.Empty;
        private string _cagnKit = string.Empty;

        /// <summary>
        /// Sixteen fixed photo slots, each holding a byte array, a presence flag and a description.
        /// A slot is filled only when a photo's OrdemAtual matches its number. The flag turns true
        /// even when the file could not be read and the array is empty.
        /// </summary>
        private byte[] _foto1 = null;
        private bool _existeFoto1 = false;
        private string _descricaoFoto1 = string.Empty;
        private byte[] _foto2 = null;
        private bool _existeFoto2 = false;
        private string _descricaoFoto2 = string.Empty;
        private byte[] _foto3 = null;
        private bool _existeFoto3 = false;
        private string _descricaoFoto3 = string.Empty;
        private byte[] _foto4 = null;
        private bool _existeFoto4 = false;
        private string _descricaoFoto4 = string.Empty;
        private byte[] _foto5 = null;
        private bool _existeFoto5 = false;
        private string _descricaoFoto5 = string.Empty;
        private byte[] _foto6 = null;
        private bool _existeFoto6 = false;
        private string _descricaoFoto6 = string.Empty;
        private byte[] _foto7 = null;
        private bool _existeFoto7 = false;
        private string _descricaoFoto7 = string.Empty;
        private byte[] _foto8 = null;
        private bool _existeFoto8 = false;
        private string _descricaoFoto8 = string.Empty;
        private byte[] _foto9 = null;
        private bool _existeFoto9 = false;
        private string _descricaoFoto9 = string.Empty;
        private byte[] _foto10 = null;
        private bool _existeFoto10 = false;
        private string _descricaoFoto10 = string.Empty;
        private byte[] _foto11 = null;
        private bool _existeFoto11 = false;
        private string _descricaoFoto11 = string.Empty;
        private byte[] _foto12 = null;
        private bool _existeFoto12 = false;
        private string _descricaoFoto12 = string.Empty;
        private byte[] _foto13 = null;
        private bool _existeFoto13 = false;
        private string _descricaoFoto13 = string.Empty;
        private byte[] _foto14 = null;
        private bool _existeFoto14 = false;
        private string _descricaoFoto14 = string.Empty;
        private byte[] _foto15 = null;
        private bool _existeFoto15 = false;
        private string _descricaoFoto15 = string.Empty;
        private byte[] _foto16 = null;
        private bool _existeFoto16 = false;
        private string _descricaoFoto16 = string.Empty;


        private string _revisaoOrdemServico = string.Empty;

        /// <summary>
        /// Created empty. The private constructor sets its Date only when the subgroup lookup
        /// returns a row, using the conclusion time or today plus the subgroup's validity.
        /// </summary>
        private SmartDate _laudoDataVencimento = new SmartDate(false);
        private string _laudoDescricao = string.Empty;
        private decimal _laudoValor = 0;
        private decimal _laudoDescontoMaximo = 0;
        /// <summary>
        /// Name of the current CSLA principal when the object was constructed, not when the report
        /// is printed.
        /// </summary>
        private string _usuarioLogado = string.Empty;

        /// <summary>
        /// Flattened procedure/scope rows: one ProcedimentoEscopoLista per procedure row found for
        /// each of the service's scope entries, in the order the lookups return them. Exported as
        /// its own DataSet table.
        /// </summary>
        private List<ProcedimentoEscopoLista> _procedimentoEscopo = new List<ProcedimentoEscopoLista>();

        /// <summary>
        /// Responsavel data copied from the first row found for inspecao.RTLaudoGeralId; empty when
        /// there is none.
        /// </summary>
        private string _responsavelNome = string.Empty;
        private string _responsavelCrea = string.Empty;
        private string _responsavelCarimbo = string.Empty;

        /// <summary>
        /// Inspetor data from the first row for inspecao.InspetorLaudoGeralId, with the same empty
        /// rule.
        /// </summary>
        private string _inspetorNome = string.Empty;
        private string _inspetorCrea = string.Empty;
        private string _inspetorCarimbo = string.Empty;

        /// <summary>
        /// Loaded only when the service has a mechanised-inspection row. Otherwise it is null until
        /// GetDataSetRepresentation replaces it with InspecaoMecanizada.New(0).
        /// </summary>
        private InspecaoMecanizada _linhaMecanizada = null;

        #endregion

        #region Definição das Propriedades

        public int ServicoId
        {
            get { return this._servicoId; }
        }

        public string ServicoTipoCsvNome
        {
            get { return this._servicoTipoCsvNome; }
        }

        public int ServicoAutorizacaoNumero
        {
            get { return this._servicoAutorizacaoNumero; }
        }

        public string ServicoAutorizacaoNumeroString
        {
            get { return this._servicoAutorizacaoNumeroString; }
        }

        public string ServicoAutorizacaoDescricao
        {
            get { return this._servicoAutorizacaoDescricao; }
        }

        /// <summary>
        /// Joins number and description with " / ". For two authorisations N1 and N2 with
        /// descriptions D1 and D2, the constructor stores "N1|N2" and "D1|D2", so this returns
        /// "N1|N2 / D1|D2". For types other than LaudoSerpro the number part stays empty and the
        /// result starts with " / ".
        /// </summary>
        public string ServicoAutorizacaoCompleta
        {
            get { return string.Format("{0} / {1}", this._servicoAutorizacaoNumeroString, this._servicoAutorizacaoDescricao); }
        }

        public string ServicoSubGrupoLaudo
        {
            get { return this._servicoSubGrupoLaudo; }
        }

        public int ServicoNumero
        {
            get { return this._servicoNumero; }
        }

        public string ServicoPrismaString
        {
            get { return this._servicoPrismaString; }
        }

        /// <summary>
        /// PadLeft counts the whole stored text, which already holds "/" and the year. With a
        /// four-digit year, service number "5" gives six characters and gets one leading zero. A
        /// two-digit number already reaches seven characters and is left as is.
        /// </summary>
        public string ServicoNumeroString
        {
            get { return this._servicoNumeroString.PadLeft(7, '0'); }
        }

        public DateTime ServicoAberturaDataHora
        {
            get { return this._servicoAberturaDataHora; }
        }

        /// <summary>
        /// In the pattern, "/" and ":" are the culture's date and time separators rather than
        /// literal characters, so the output depends on the current culture.
        /// </summary>
        public string ServicoAberturaDataHoraString
        {
            // "HH" is a 24-hour clock, so 14:05 prints as 14:05.
            get { return this._servicoAberturaDataHora.ToString("dd/MM/yyyy HH:mm:ss"); }
        }

        /// <summary>
        /// Holds servico.DataLimiteRetorno already formatted as dd/MM/yyyy, or "ND" if formatting
        /// produced an empty string.
        /// </summary>
        public string ServicoDataLimiteRetorno
        {
            get { return this._servicoDataLimiteRetorno; }
        }

        public string ServicoConcluidoDataHora
        {
            get { return this._servicoConcluidoDataHora; }
        }

        public string ServicoPlacaNotaFiscalVeiculo
        {
            get { return this._servicoPlacaNotaFiscalVeiculo; }
        }

        public string ServicoChassi
        {
            get { return this._servicoChassi; }
        }

        /// <summary>
        /// The stored text comes from the portaria lookup, which replaces the service's own
        /// description. PadLeft only adds zeros up to four characters: "12" becomes "0012", while
        /// "1234" or longer is unchanged.
        /// </summary>
        public string ServicoPortariaInmetro
        {
            get { return this._servicoPortariaInmetro.PadLeft(4, '0'); }
        }

        public string ServicoRegulamento
        {
            get { return this._servicoRegulamento; }
        }

        /// <summary>
        /// Uses the unpadded portaria text, so portaria "12" with regulation R reads "12/R" here
        /// but "0012" in ServicoPortariaInmetro.
        /// </summary>
        public string ServicoPortariaRegulamento
        {
            get { return string.Format("{0}/{1}", this._servicoPortariaInmetro, this._servicoRegulamento); }
        }

        /// <summary>
        /// Combines CSV type name, portaria and regulation; type T, portaria 12 and regulation R
        /// give "T / PORT. 12 - R". The portaria is unpadded here too.
        /// </summary>
        public string ServicoTipoCsvNomePortariaRegulamento
        {
            get { return string.Format("{0} / PORT. {1} - {2}", this._servicoTipoCsvNome, this._servicoPortariaInmetro, this._servicoRegulamento); }
        }

        /// <summary>
        /// Both parts come from the first subgroup row; with no row the result is just " / ".
        /// </summary>
        public string ServicoLaudoGrupoSubGrupo
        {
            get { return string.Format("{0} / {1}", this._servicoLaudoGrupo, this._servicoLaudoSubGrupo); }
        }

        public string ServicoStatus
        {
            get { return this._servicoStatus; }
        }

        public string ServicoObservacoes
        {
            get { return this._servicoObservacoes; }
        }

        public string ServicoEmitidoUsuarioNome
        {
            get { return this._servicoEmitidoUsuarioNome; }
        }

        public DateTime ServicoEmitidoDataHora
        {
            get { return this._servicoEmitidoDataHora; }
        }

        public string ServicoEmitidoDataHoraString
        {
            get { return this._servicoEmitidoDataHora.ToString("dd/MM/yyyy HH:mm:ss"); }
        }

        public DateTime ServicoLaudoEmitidoDataHora
        {
            get { return this._servicoLaudoEmitidoDataHora; }
        }

        public string ServicoLaudoEmitidoDataHoraString
        {
            get { return this._servicoLaudoEmitidoDataHora.ToString("dd/MM/yyyy HH:mm:ss"); }
        }

        public decimal ServicoValor
        {
            get { return this._servicoValor; }
        }

        public string InspecaoUsuarioNome
        {
            get { return this._inspecaoUsuarioNome; }
        }

        public string InspecaoUsuarioCpf
        {
            get { return this._inspecaoUsuarioCpf; }
        }

        public string InspecaoDravolinCsvNumero
        {
            get { return this._inspecaoDravolinCsvNumero; }
        }

        public string InspecaoDravolinCsvDigito
        {
            get { return this._inspecaoDravolinCsvDigito; }
        }

        public DateTime InspecaoAberturaDataHora
        {
            get { return this._inspecaoAberturaDataHora; }
        }

        /// <summary>
        /// Date only, without the time part; an unassigned field prints DateTime.MinValue's date.
        /// </summary>
        public string InspecaoAberturaDataHoraString
        {
            get { return this._inspecaoAberturaDataHora.ToString("dd/MM/yyyy"); }
        }

        public DateTime InspecaoVencimentoDataHora
        {
            get { return this._inspecaoVencimentoDataHora; }
        }

        /// <summary>
        /// Copied from inspecao.InspecaoVencimentoData and printed without time, with the culture's
        /// date separator.
        /// </summary>
        public string InspecaoVencimentoDataHoraString
        {
            get { return this._inspecaoVencimentoDataHora.ToString("dd/MM/yyyy"); }
        }

        public DateTime InspecaoEmissaoDataHora
        {
            get { return this._inspecaoEmissaoDataHora; }
        }

        /// <summary>
        /// Emission time copied raw from the inspection; only the day is printed.
        /// </summary>
        public string InspecaoEmissaoDataHoraString
        {
            get { return this._inspecaoEmissaoDataHora.ToString("dd/MM/yyyy"); }
        }

        public string InspecaoSituacaoVeiculo
        {
            get { return this._inspecaoSituacaoVeiculo; }
        }

        public string InspecaoStatus
        {
            get { return this._inspecaoStatus; }
        }

        public string InspecaoConcluidoDataHora
        {
            get { return this._inspecaoConcluidoDataHora; }
        }

        public string InspecaoConfirmadoCpf
        {
            get { return this._inspecaoConfirmadoCpf; }
        }

        public string InspecaoConfirmadoNome
        {
            get { return this._inspecaoConfirmadoNome; }
        }

        public string InspecaoConfirmadoCrea
        {
            get { return this._inspecaoConfirmadoCrea; }
        }

        public string InspecaoCanceladoMotivo
        {
            get { return this._inspecaoCanceladoMotivo; }
        }

        public DateTime InspecaoCanceladoDataHora
        {
            get { return this._inspecaoCanceladoDataHora; }
        }

        public string InspecaoCanceladoDataHoraString
        {
            get { return this._inspecaoCanceladoDataHora.ToString("dd/MM/yyyy"); }
        }

        public string InspecaoCanceladoCpf
        {
            get { return this._inspecaoCanceladoCpf; }
        }

        public string InspecaoCanceladoNome
        {
            get { return this._inspecaoCanceladoNome; }
        }

        public string InspecaoCanceladoCrea
        {
            get { return this._inspecaoCanceladoCrea; }
        }

        public string IndicacaoNomeRazaoSocial
        {
            get { return this._indicacaoNomeRazaoSocial; }
        }

        public string IndicacaoCpfCnpj
        {
            get { return this._indicacaoCpfCnpj; }
        }

        public string IndicacaoTelefoneDDD
        {
            get { return this._indicacaoTelefoneDDD; }
        }

        public string IndicacaoTelefone
        {
            get { return this._indicacaoTelefone; }
        }

        public string IndicacaoSituacao
        {
            get { return this._indicacaoSituacao; }
        }

        public string CaracteristicaPlacaAnterior
        {
            get { return this._caracteristicaPlacaAnterior; }
        }

        public string CaracteristicaChassiAnterior
        {
            get { return this._caracteristicaChassiAnterior; }
        }

        public string CaracteristicaEspecieAnterior
        {
            get { return this._caracteristicaEspecieAnterior; }
        }

        public string CaracteristicaTipoVeiculoAnterior
        {
            get { return this._caracteristicaTipoVeiculoAnterior; }
        }

        /// <summary>
        /// Plain concatenation. Both parts missing from the source give "ND / ND", while no
        /// snapshot row at all gives " / ".
        /// </summary>
        public string CaracteristicaEspecieTipoAnterior
        {
            get { return this._caracteristicaEspecieAnterior + " / " + this._caracteristicaTipoVeiculoAnterior; }
        }

        public string CaracteristicaRenavamAnterior
        {
            get { return this._caracteristicaRenavamAnterior; }
        }

        public string CaracteristicaCarrocariaAnterior
        {
            get { return this._CaracteristicaCarrocariaAnterior; }
        }

        public string CaracteristicaMarcaModeloAnterior
        {
            get { return this._caracteristicaMarcaModeloAnterior; }
        }

        public string CaracteristicaVersaoAnterior
        {
            get { return this._caracteristicaVersaoAnterior; }
        }

        public string CaracteristicaCorAnterior
        {
            get { return this._caracteristicaCorAnterior; }
        }

        public string CaracteristicaAnoFabricacaoStringAnterior
        {
            get { return this._caracteristicaAnoFabricacaoStringAnterior; }
        }

        public string CaracteristicaAnoModeloAnteriorString
        {
            get { return this._caracteristicaAnoModeloAnteriorString; }
        }

        public string CaracteristicaCombustivelAnterior
        {
            get { return this._caracteristicaCombustivelAnterior; }
        }

        public string CaracteristicaPotenciaAnteriorString
        {
            get { return this._caracteristicaPotenciaAnteriorString; }
        }

        public string CaracteristicaCilindradasAnteriorString
        {
            get { return this._caracteristicaCilindradasAnteriorString; }
        }

        /// <summary>
        /// Tara is stored as Tara.ToString("N2"), which is never empty, so a zero weight arrives
        /// here as text. The comparison matches only the comma form "0,00", that is, when the
        /// current culture formats zero that way; then "ND" is returned. Under such a culture 0
        /// gives "ND" and 1500 gives "1.500,00".
        /// </summary>
        public string CaracteristicaTaraAnteriorString
        {
            get
            {
                if (this._caracteristicaTaraAnteriorString.Equals("0,00"))
                {
                    return "ND";
                }
                return this._caracteristicaTaraAnteriorString;
            }
        }

        /// <summary>
        /// Same zero-to-"ND" rule as the tara getter, applied to the N2-formatted Pbt text.
        /// </summary>
        public string CaracteristicaPbtAnteriorString
        {
            get
            {
                if (this._caracteristicaPbtAnteriorString.Equals("0,00"))
                {
                    return "ND";
                }
                return this._caracteristicaPbtAnteriorString;
            }
        }

        /// <summary>
        /// Same rule for Cmt. The backing field has no String suffix but holds N2 text like the
        /// others.
        /// </summary>
        public string CaracteristicaCmtAnterior
        {
            get
            {
                if (this._caracteristicaCmtAnterior.Equals("0,00"))
                {
                    return "ND";
                }
                return this._caracteristicaCmtAnterior;
            }
        }

        /// <summary>
        /// Unlike the CRLV and atual versions, this appends one space after the value: "5" is
        /// returned as "5 ".
        /// </summary>
        public string CaracteristicaCapacidadePassageirosAnteriorString
        {
            get { return string.Format("{0} ", this._caracteristicaCapacidadePassageirosAnteriorString); }
        }

        /// <summary>
        /// string.Format with one string argument returns that string, and a null field comes out
        /// as an empty string.
        /// </summary>
        public string CaracteristicaCapacidadeCargaAnteriorString
        {
            get { return string.Format("{0}", this._caracteristicaCapacidadeCargaAnteriorString); }
        }

        public string CaracteristicaPlacaCRLV
        {
            get { return this._caracteristicaPlacaCRLV; }
        }

        public string CaracteristicaChassiCRLV
        {
            get { return this._caracteristicaChassiCRLV; }
        }

        public string CaracteristicaEspecieCRLV
        {
            get { return this._caracteristicaEspecieCRLV; }
        }

        public string CaracteristicaTipoVeiculoCRLV
        {
            get { return this._caracteristicaTipoVeiculoCRLV; }
        }

        /// <summary>
        /// Same " / " join as the anterior version, using the CRLV snapshot.
        /// </summary>
        public string CaracteristicaEspecieTipoCRLV
        {
            get { return this._caracteristicaEspecieCRLV + " / " + this._caracteristicaTipoVeiculoCRLV;  }
        }

        public string CaracteristicaRenavamCRLV
        {
            get { return this._caracteristicaRenavamCRLV; }
        }

        public string CaracteristicaCarrocariaCRLV
        {
            get { return this._caracteristicaCarrocariaCRLV; }
        }

        public string CaracteristicaMarcaModeloCRLV
        {
            get { return this._caracteristicaMarcaModeloCRLV; }
        }

        public string CaracteristicaVersaoCRLV
        {
            get { return this._caracteristicaVersaoCRLV; }
        }

        public string CaracteristicaCorCRLV
        {
            get { return this._caracteristicaCorCRLV; }
        }

        public string CaracteristicaAnoFabricacaoStringCRLV
        {
            get { return this._caracteristicaAnoFabricacaoStringCRLV; }
        }

        public string CaracteristicaAnoModeloCRLVString
        {
            get { return this._caracteristicaAnoModeloCRLVString; }
        }

        public string CaracteristicaCombustivelCRLV
        {
            get { return this._caracteristicaCombustivelCRLV; }
        }

        public string CaracteristicaPotenciaCRLVString
        {
            get { return this._caracteristicaPotenciaCRLVString; }
        }

        public string CaracteristicaCilindradasCRLVString
        {
            get { return this._caracteristicaCilindradasCRLVString; }
        }

        /// <summary>
        /// A zero CRLV tara shows as "ND" under the same comma-form check.
        /// </summary>
        public string CaracteristicaTaraCRLVString
        {
            get
            {
                if (this._caracteristicaTaraCRLVString.Equals("0,00"))
                {
                    return "ND";
                }
                return this._caracteristicaTaraCRLVString;
            }
        }

        public string CaracteristicaPbtCRLVString
        {
            get
            {
                if (this._caracteristicaPbtCRLVString.Equals("0,00"))
                {
                    return "ND";
                }
                return this._caracteristicaPbtCRLVString;
            }
        }

        public string CaracteristicaCmtCRLV
        {
            get
            {
                if (this._caracteristicaCmtCRLV.Equals("0,00"))
                {
                    return "ND";
                }
                return this._caracteristicaCmtCRLV;
            }
        }

        /// <summary>
        /// No trailing space here, so the CRLV and anterior passenger counts differ by one
        /// character for the same value.
        /// </summary>
        public string CaracteristicaCapacidadePassageirosCRLVString
        {
            get { return string.Format("{0}", this._caracteristicaCapacidadePassageirosCRLVString); }
        }

        public string CaracteristicaCapacidadeCargaCRLVString
        {
            get { return string.Format("{0}", this._caracteristicaCapacidadeCargaCRLVString); }
        }

        public string CaracteristicaPlacaAtual
        {
            get { return this._caracteristicaPlacaAtual; }
        }

        public string CaracteristicaChassiAtual
        {
            get { return this._caracteristicaChassiAtual; }
        }

        public string CaracteristicaEspecieAtual
        {
            get { return this._caracteristicaEspecieAtual; }
        }

        public string CaracteristicaTipoVeiculoAtual
        {
            get { return this._caracteristicaTipoVeiculoAtual; }
        }

        /// <summary>
        /// Atual snapshot join; with no atual row it returns " / ".
        /// </summary>
        public string CaracteristicaEspecieTipoAtual
        {
            get { return this._caracteristicaEspecieAtual + " / " + this._caracteristicaTipoVeiculoAtual; }
        }

        public string CaracteristicaRenavamAtual
        {
            get { return this._caracteristicaRenavamAtual; }
        }

        public string CaracteristicaCarrocariaAtual
        {
            get { return this._caracteristicaCarrocariaAtual; }
        }

        public string CaracteristicaMarcaModeloAtual
        {
            get { return this._caracteristicaMarcaModeloAtual; }
        }

        public string CaracteristicaVersaoAtual
        {
            get { return this._caracteristicaVersaoAtual; }
        }

        public string CaracteristicaCorAtual
        {
            get { return this._caracteristicaCorAtual; }
        }

        public string CaracteristicaAnoFabricacaoStringAtual
        {
            get { return this._caracteristicaAnoFabricacaoStringAtual; }
        }

        public string CaracteristicaAnoModeloAtualString
        {
            get { return this._caracteristicaAnoModeloAtualString; }
        }

        public string CaracteristicaCombustivelAtual
        {
            get { return this._caracteristicaCombustivelAtual; }
        }

        public string CaracteristicaPotenciaAtualString
        {
            get { return this._caracteristicaPotenciaAtualString; }
        }

        public string CaracteristicaCilindradasAtualString
        {
            get { return this._caracteristicaCilindradasAtualString; }
        }

        /// <summary>
        /// Same comma-form zero check as the other snapshots.
        /// </summary>
        public string CaracteristicaTaraAtualString
        {
            get
            {
                if (this._caracteristicaTaraAtualString.Equals("0,00"))
                {
                    return "ND";
                }
                return this._caracteristicaTaraAtualString;
            }
        }

        public string CaracteristicaPbtAtualString
        {
            get
            {
                if (this._caracteristicaPbtAtualString.Equals("0,00"))
                {
                    return "ND";
                }
                return this._caracteristicaPbtAtualString;
            }
        }

        public string CaracteristicaCmtAtual
        {
            get
            {
                if (this._caracteristicaCmtAtual.Equals("0,00"))
                {
                    return "ND";
                }
                return this._caracteristicaCmtAtual;
            }
        }

        public string CaracteristicaCapacidadePassageirosAtualString
        {
            get { return string.Format("{0}", this._caracteristicaCapacidadePassageirosAtualString); }
        }

        public string CaracteristicaCapacidadeCargaAtualString
        {
            get { return string.Format("{0}", this._caracteristicaCapacidadeCargaAtualString); }
        }

        public string ObservacoesCsv
        {
            get { return this._observacoesCsv; }
        }

        /// <summary>
        /// Null for an instance built with the public constructor. After the private constructor it
        /// holds the list assigned there.
        /// </summary>
        public DadosNaoConformidadeList NaoConformidades
        {
            get { return this._naoConformidades; }
        }

        public byte[] LogoMarca
        {
            get { return this._logoMarca; }
        }

        public string OrgaoNome
        {
            get { return this._orgaoNome; }
        }

        public string OrgaoEndereco
        {
            get { return this._orgaoEndereco; }
        }

        /// <summary>
        /// Joined with a single space, so an empty address leaves the name followed by a trailing
        /// space.
        /// </summary>
        public string OrgaoNomeEndereco
        {
            get { return this._orgaoNome+" "+this._orgaoEndereco;   }
        }
        public string OrgaoCnpj
        {
            get { return this._orgaoCnpj; }
        }

        /// <summary>
        /// The field holds unidade.InmetroCodigo as text, so ToString returns it unchanged. PadLeft
        /// turns "7" into "0007" and an empty code into "0000"; longer codes pass through
        /// untouched.
        /// </summary>
        public string OrgaoCodigoInmetro
        {
            get { return this._orgaoCodigoInmetro.ToString().PadLeft(4, '0'); }
        }

        public string OrgaoCarimbo
        {
            get { return this._orgaoCarimbo; }
        }

        public string OrgaoNumeroAnoPortaria
        {
            get { return this._orgaoNumeroAnoPortaria; }
        }

        public DateTime OrgaoDataValidadePortaria
        {
            get { return this._orgaoDataValidadePortaria; }
        }

        /// <summary>
        /// Default DateTime.ToString uses the current culture's general format, time included,
        /// unlike the dd/MM/yyyy getters. An unassigned value prints DateTime.MinValue.
        /// </summary>
        public string OrgaoDataValidadePortariaString
        {
            get { return this._orgaoDataValidadePortaria.ToString(); }
        }




        public string ContratanteCpfCnpj
        {
            get { return this._contratanteCpfCnpj; }
        }

        public string ContratanteNomeRazaosocial
        {
            get { return this._contratanteNomeRazaosocial; }
        }

        public string ContratanteSituacao
        {
            get { return this._contratanteSituacao; }
        }

        public string ContratanteDocumentoTipo
        {
            get { return this._contratanteDocumentoTipo; }
        }

        public string ContratanteDocumentoNumero
        {
            get { return this._contratanteDocumentoNumero; }
        }

        public string ContratanteInscricaoEstadual
        {
            get { return this._contratanteInscricaoEstadual; }
        }

        public string ContratanteInscricaoMunicipal
        {
            get { return this._contratanteInscricaoMunicipal; }
        }

        public string ContratanteCep
        {
            get { return this._contratanteCep; }
        }

        public string ContratanteLogradouro
        {
            get { return this._contratanteLogradouro; }
        }

        public string ContratanteNumero
        {
            get { return this._contratanteNumero; }
        }

        public string ContratanteComplemento
        {
            get { return this._contratanteComplemento; }
        }

        public string ContratanteBairro
        {
            get { return this._contratanteBairro; }
        }

        public string ContratanteMunicipio
        {
            get { return this._contratanteMunicipio; }
        }

        /// <summary>
        /// Built in the constructor from the raw contact values, not the "ND"-substituted fields.
        /// Missing parts therefore leave gaps such as ", 10 - B" instead of "ND".
        /// </summary>
        public string ContratanteEnderecoCompleto
        {
            get { return this._contratanteEnderecoCompleto; }
        }

        public string ContratanteUf
        {
            get { return this._contratanteUf; }
        }

        public string ContratanteTelefoneDDD
        {
            get { return this._contratanteTelefoneDDD; }
        }

        public string ContratanteTelefone
        {
            get { return this._contratanteTelefone; }
        }

        public string ContratanteTelefoneCompleto
        {
            get { return this._contratanteTelefoneCompleto; }
        }

        public string ContratanteCelularCompleto
        {
            get { return this._contratanteCelularCompleto; }
        }

        public string ContratanteEmail
        {
            get { return this._contratanteEmail; }
        }

        public string ContratanteCelularDDD
        {
            get { return this._contratanteCelularDDD; }
        }

        public string ContratanteCelular
        {
            get { return this._contratanteCelular; }
        }

        public string ContratanteFaxDDD
        {
            get { return this._contratanteFaxDDD; }
        }

        public string ContratanteFax
        {
            get { return this._contratanteFax; }
        }

        public string ContratanteFaxCompleto
        {
            get { return this._contratanteFaxCompleto; }
        }

        public string CondutorCpfCnpj
        {
            get { return this._condutorCpfCnpj; }
        }

        public string CondutorNomeRazaosocial
        {
            get { return this._condutorNomeRazaosocial; }
        }

        public string CondutorSituacao
        {
            get { return this._condutorSituacao; }
        }

        public string CondutorDocumentoTipo
        {
            get { return this._condutorDocumentoTipo; }
        }

        public string CondutorDocumentoNumero
        {
            get { return this._condutorDocumentoNumero; }
        }

        public string CondutorInscricaoEstadual
        {
            get { return this._condutorInscricaoEstadual; }
        }

        public string CondutorInscricaoMunicipal
        {
            get { return this._condutorInscricaoMunicipal; }
        }

        public string CondutorCep
        {
            get { return this._condutorCep; }
        }

        public string CondutorLogradouro
        {
            get { return this._condutorLogradouro; }
        }

        public string CondutorNumero
        {
            get { return this._condutorNumero; }
        }

        public string CondutorComplemento
        {
            get { return this._condutorComplemento; }
        }

        public string CondutorBairro
        {
            get { return this._condutorBairro; }
        }

        public string CondutorMunicipio
        {
            get { return this._condutorMunicipio; }
        }

        public string CondutorEnderecoCompleto
        {
            get { return this._condutorEnderecoCompleto; }
        }

        public string CondutorUf
        {
            get { return this._condutorUf; }
        }

        public string CondutorTelefoneDDD
        {
            get { return this._condutorTelefoneDDD; }
        }

        public string CondutorTelefone
        {
            get { return this._condutorTelefone; }
        }

        public string CondutorTelefoneCompleto
        {
            get { return this._condutorTelefoneCompleto; }
        }

        public string CondutorEmail
        {
            get { return this._condutorEmail; }
        }

        public string CondutorCelularDDD
        {
            get { return this._condutorCelularDDD; }
        }

        public string CondutorCelular
        {
            get { return this._condutorCelular; }
        }

        public string CondutorCelularCompleto
        {
            get { return this._condutorCelularCompleto; }
        }

        public string CondutorFaxDDD
        {
            get { return this._condutorFaxDDD; }
        }

        public string CondutorFax
        {
            get { return this._condutorFax; }
        }

        public string CondutorFaxCompleto
        {
            get { return this._condutorFaxCompleto; }
        }

        public string ProprietarioCpfCnpj
        {
            get { return this._proprietarioCpfCnpj; }
        }

        public string ProprietarioNomeRazaosocial
        {
            get { return this._proprietarioNomeRazaosocial; }
        }

        public string ProprietarioSituacao
        {
            get { return this._proprietarioSituacao; }
        }

        public string ProprietarioDocumentoTipo
        {
            get { return this._proprietarioDocumentoTipo; }
        }

        public string ProprietarioDocumentoNumero
        {
            get { return this._proprietarioDocumentoNumero; }
        }

        public string ProprietarioInscricaoEstadual
        {
            get { return this._proprietarioInscricaoEstadual; }
        }

        public string ProprietarioInscricaoMunicipal
        {
            get { return this._proprietarioInscricaoMunicipal; }
        }

        public string ProprietarioCep
        {
            get { return this._proprietarioCep; }
        }

        public string ProprietarioLogradouro
        {
            get { return this._proprietarioLogradouro; }
        }

        public string ProprietarioNumero
        {
            get { return this._proprietarioNumero; }
        }

        public string ProprietarioComplemento
        {
            get { return this._proprietarioComplemento; }
        }

        public string ProprietarioBairro
        {
            get { return this._proprietarioBairro; }
        }

        public string ProprietarioMunicipio
        {
            get { return this._proprietarioMunicipio; }
        }

        public string ProprietarioEnderecoCompleto
        {
            get { return this._proprietarioEnderecoCompleto; }
        }

        public string ProprietarioUf
        {
            get { return this._proprietarioUf; }
        }

        public string ProprietarioTelefoneDDD
        {
            get { return this._proprietarioTelefoneDDD; }
        }

        public string ProprietarioTelefone
        {
            get { return this._proprietarioTelefone; }
        }

        public string ProprietarioTelefoneCompleto
        {
            get { return this._proprietarioTelefoneCompleto; }
        }

        public string ProprietarioEmail
        {
            get { return this._proprietarioEmail; }
        }

        public string ProprietarioCelularDDD
        {
            get { return this._proprietarioCelularDDD; }
        }

        public string ProprietarioCelular
        {
            get { return this._proprietarioCelular; }
        }

        public string ProprietarioCelularCompleto
        {
            get { return this._proprietarioCelularCompleto; }
        }

        public string ProprietarioFaxDDD
        {
            get { return this._proprietarioFaxDDD; }
        }

        public string ProprietarioFax
        {
            get { return this._proprietarioFax; }
        }

        public string ProprietarioFaxCompleto
        {
            get { return this._proprietarioFaxCompleto; }
        }

        public string ParametroContratoText
        {
            get { return this._parametroContratoText; }
        }

        public string NotaFiscalNumeroString
        {
            get { return this._notaFiscalNumeroString; }
        }

        public int CINumero
        {
            get { return this._cINumero; }
        }

        /// <summary>
        /// The number is padded to five digits, then "/" and the certificate's issue year are
        /// added, so certificate 42 gives "00042/" plus that year. With no certificate the number
        /// is 0, giving "00000/" and the year of the initializer value.
        /// </summary>
        public string CINumeroString
        {
            get { return string.Format("{0}/{1}", this._cINumero.ToString().PadLeft(5, '0'), this._cIEmitidoDataHora.Year.ToString()); }
        }

        public string CIEmitidoUsuarioNome
        {
            get { return this._cIEmitidoUsuarioNome; }
        }

        public DateTime CIEmitidoDataHora
        {
            get { return this._cIEmitidoDataHora; }
        }

        /// <summary>
        /// 24-hour time with the culture's date and time separators.
        /// </summary>
        public string CIEmitidoDataHoraString
        {
            get { return this._cIEmitidoDataHora.ToString("dd/MM/yyyy HH:mm:ss"); }
        }

        public string SeloNumeroString
        {
            get { return this._seloNumeroString; }
        }

        public string DeclaracaoRecebimento
        {
            get { return this._declaracaoRecebimento; }
        }

        public string AnaliseGasesCombustivelMarchaLentaCO
        {
            get { return this._analiseGasesCombustivelMarchaLentaCO; }
        }

        public string AnaliseGasesCombustivelMarchaLentaDL
        {
            get { return this._analiseGasesCombustivelMarchaLentaDL; }
        }

        public string AnaliseGasesCombustivelMarchaLentaHC
        {
            get { return this._analiseGasesCombustivelMarchaLentaHC; }
        }

        public string AnaliseGasesCombustivelMarchaLentaRPM
        {
            get { return this._analiseGasesCombustivelMarchaLentaRPM; }
        }

        public string AnaliseGasesCombustivelMarchaAceleradaCO
        {
            get { return this._analiseGasesCombustivelMarchaAceleradaCO; }
        }

        public string AnaliseGasesCombustivelMarchaAceleradaDL
        {
            get { return this._analiseGasesCombustivelMarchaAceleradaDL; }
        }

        public string AnaliseGasesCombustivelMarchaAceleradaHC
        {
            get { return this._analiseGasesCombustivelMarchaAceleradaHC; }
        }

        public string AnaliseGasesCombustivelMarchaAceleradaRPM
        {
            get { return this._analiseGasesCombustivelMarchaAceleradaRPM; }
        }

        public string AnaliseGasesGnvMarchaLentaCO
        {
            get { return this._analiseGasesGnvMarchaLentaCO; }
        }

        public string AnaliseGasesGnvMarchaLentaDL
        {
            get { return this._analiseGasesGnvMarchaLentaDL; }
        }

        public string AnaliseGasesGnvMarchaLentaHC
        {
            get { return this._analiseGasesGnvMarchaLentaHC; }
        }

        public string AnaliseGasesGnvMarchaLentaRPM
        {
            get { return this._analiseGasesGnvMarchaLentaRPM; }
        }

        public string AnaliseGasesGnvMarchaAceleradaCO
        {
            get { return this._analiseGasesGnvMarchaAceleradaCO; }
        }

        public string AnaliseGasesGnvMarchaAceleradaDL
        {
            get { return this._analiseGasesGnvMarchaAceleradaDL; }
        }

        public string AnaliseGasesGnvMarchaAceleradaHC
        {
            get { return this._analiseGasesGnvMarchaAceleradaHC; }
        }

        public string AnaliseGasesGnvMarchaAceleradaRPM
        {
            get { return this._analiseGasesGnvMarchaAceleradaRPM; }
        }

        public string GNVSeloNumero
        {
            get { return this._gnvSeloNumero; }
        }

        public string GNVNumeroCertificacaoOutro
        {
            get { return this._gnvNumeroCertificacaoOutros; }
        }

        public string GnvInstaladorIdentificação
        {
            get { return this._gnvInstaladorIdentificacao; }
        }

        public string GnvInstaladorNome
        {
            get { return this._gnvInstaladorNome; }
        }

        public string GnvInstaladorIdentificacaoNome
        {
            get { return this._gnvInstaladorIdentificacaoNome; }
        }

        public string GNVNumeroAtestadoQualidadeString
        {
            get { return this._gnvNumeroAtestadoQualidadeString; }
        }

        public string GNVFabricante
        {
            get { return this._gnvFabricante; }
        }

        public string GNVDataProximaRequalificacaoString
        {
            get { return this._gnvDataProximaRequalificacaoString; }
        }

        public string GnvMarcaRedutor
        {
            get { return this._gnvMarcaRedutor; }
        }

        public string GnvNumeroSerieRedutor
        {
            get { return this._gnvNumeroSerieRedutor; }
        }

        public string GnvMarcaRedutorNumeroSerie
        {
            get { return this._gnvMarcaRedutorNumeroSerie; }
        }

        public string SinistroTipoMonta
        {
            get { return _sinistroTipoMonta; }
        }

        public string SinistroUfOrigem
        {
            get { return _sinistroUfOrigem; }
        }

        /// <summary>
        /// Returns the repair invoice number held in _sinistroNumeroNotaFiscalReparo.
        /// </summary>
        public string SinistroNumero
        {
            get { return _sinistroNumeroNotaFiscalReparo; }
        }

        public string SinistroNumeroBO
        {
            get { return _sinistroNumeroBO; }
        }

        public string SinistroNumeroNotaFiscalCompra
        {
            get { return _sinistroNumeroNotaFiscalCompra; }
        }

        public string RecebimentoValorDinheiroString
        {
            get { return _recebimentoValorDinheiroString; }
        }

        public string RecebimentoDataAberturaString
        {
            get { return _recebimentoDataAberturaString; }
        }

        /// <summary>
        /// Same source as RecebimentoValorDinheiroString: both hold servico.ValorServico.ToString()
        /// in the default format.
        /// </summary>
        public string RecebimentoValorServicoString
        {
            get { return _recebimentoValorServicosString; }
        }

        public string CagnNumero
        {
            get { return _cagnNumero; }
        }

        public string CagnNomeEmpresa
        {
            get { return _cagnNomeEmpresa; }
        }

        public string CagnKit
        {
            get { return _cagnKit; }
        }

        /// <summary>
        /// Each photo triple reads one slot. Foto is null when the slot was never filled, and an
        /// empty array when the file failed to load while ExisteFoto is true.
        /// </summary>
        public byte[] Foto1 { get { return this._foto1; } }
        public bool ExisteFoto1 { get { return this._existeFoto1; } }
        public string DescricaoFoto1 { get { return this._descricaoFoto1; } }

        public byte[] Foto2 { get { return this._foto2; } }
        public bool ExisteFoto2 { get { return this._existeFoto2; } }
        public string DescricaoFoto2 { get { return this._descricaoFoto2; } }

        public byte[] Foto3 { get { return this._foto3; } }
        public bool ExisteFoto3 { get { return this._existeFoto3; } }
        public string DescricaoFoto3 { get { return this._descricaoFoto3; } }

        public byte[] Foto4 { get { return this._foto4; } }
        public bool ExisteFoto4 { get { return this._existeFoto4; } }
        public string DescricaoFoto4 { get { return this._descricaoFoto4; } }

        public byte[] Foto5 { get { return this._foto5; } }
        public bool ExisteFoto5 { get { return this._existeFoto5; } }
        public string DescricaoFoto5 { get { return this._descricaoFoto5; } }

        public byte[] Foto6 { get { return this._foto6; } }
        public bool ExisteFoto6 { get { return this._existeFoto6; } }
        public string DescricaoFoto6 { get { return this._descricaoFoto6; } }

        public byte[] Foto7 { get { return this._foto7; } }
        public bool ExisteFoto7 { get { return this._existeFoto7; } }
        public string DescricaoFoto7 { get { return this._descricaoFoto7; } }

        public byte[] Foto8 { get { return this._foto8; } }
        public bool ExisteFoto8 { get { return this._existeFoto8; } }
        public string DescricaoFoto8 { get { return this._descricaoFoto8; } }

        public byte[] Foto9 { get { return this._foto9; } }
        public bool ExisteFoto9 { get { return this._existeFoto9; } }
        public string DescricaoFoto9 { get { return this._descricaoFoto9; } }

        public byte[] Foto10 { get { return this._foto10; } }
        public bool ExisteFoto10 { get { return this._existeFoto10; } }
        public string DescricaoFoto10 { get { return this._descricaoFoto10; } }

        public byte[] Foto11 { get { return this._foto11; } }
        public bool ExisteFoto11 { get { return this._existeFoto11; } }
        public string DescricaoFoto11 { get { return this._descricaoFoto11; } }

        public byte[] Foto12 { get { return this._foto12; } }
        public bool ExisteFoto12 { get { return this._existeFoto12; } }
        public string DescricaoFoto12 { get { return this._descricaoFoto12; } }

        public byte[] Foto13 { get { return this._foto13; } }
        public bool ExisteFoto13 { get { return this._existeFoto13; } }
        public string DescricaoFoto13 { get { return this._descricaoFoto13; } }

        public byte[] Foto14 { get { return this._foto14; } }
        public bool ExisteFoto14 { get { return this._existeFoto14; } }
        public string DescricaoFoto14 { get { return this._descricaoFoto14; } }

        public byte[] Foto15 { get { return this._foto15; } }
        public bool ExisteFoto15 { get { return this._existeFoto15; } }
        public string DescricaoFoto15 { get { return this._descricaoFoto15; } }

        public byte[] Foto16 { get { return this._foto16; } }
        public bool ExisteFoto16 { get { return this._existeFoto16; } }
        public string DescricaoFoto16 { get { return this._descricaoFoto16; } }

        public string RevisaoOrdemServico
        {
            get { return this._revisaoOrdemServico; }
        }

        /// <summary>
        /// Returns the SmartDate's DateTime. For a SmartDate created with false that was never set,
        /// CSLA treats the empty value as the maximum date.
        /// </summary>
        public DateTime LaudoDataVencimento
        {
            get { return this._laudoDataVencimento.Date; }
        }

        /// <summary>
        /// Formatted through SmartDate, which gives an empty string for an empty date rather than a
        /// formatted date.
        /// </summary>
        public string LaudoDataVencimentoString
        {
            get { return this._laudoDataVencimento.ToString("dd/MM/yyyy"); }
        }

        public string LaudoDescricao
        {
            get { return this._laudoDescricao; }
        }

        public decimal LaudoValor
        {
            get { return this._laudoValor; }
        }

        /// <summary>
        /// N2 gives two decimals with the culture's group and decimal separators; 1234.5 becomes
        /// "1.234,50" under a comma-decimal culture.
        /// </summary>
        public string LaudoValorString
        {
            get { return this._laudoValor.ToString("N2"); }
        }

        public decimal LaudoDescontoMaximo
        {
            get { return this._laudoDescontoMaximo; }
        }

        /// <summary>
        /// Same N2 format, applied to the subgroup's maximum discount.
        /// </summary>
        public string LaudoDescontoMaximoString
        {
            get { return this._laudoDescontoMaximo.ToString("N2"); }
        }

        public string UsuarioLogado
        {
            get { return this._usuarioLogado; }
        }

        /// <summary>
        /// Returns the live list, not a copy. Changes made through it also change what
        /// GetDataSetRepresentation puts in the ProcedimentoEscopos table.
        /// </summary>
        public List<ProcedimentoEscopoLista> ProcedimentoEscopo
        {
            get { return this._procedimentoEscopo; }
        }

        public string ResponsavelNome
        {
            get { return this._responsavelNome; }
        }

        public string ResponsavelCrea
        {
            get { return this._responsavelCrea; }
        }

        public string ResponsavelCarimbo
        {
            get { return this._responsavelCarimbo; }
        }

        public string InspetorNome
        {
            get { return this._inspetorNome; }
        }

        public string InspetorCrea
        {
            get { return this._inspetorCrea; }
        }

        public string InspetorCarimbo
        {
            get { return this._inspetorCarimbo; }
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Leaves every field at its initializer: nothing is loaded, NaoConformidades and the
        /// mechanised line are null, and the strings are empty.
        /// </summary>
        public LaudosPersonalizados()
        {
        }

        /// <summary>
        /// Static entry point. All data is fetched eagerly inside the private constructor, so each
        /// call performs the full set of lookups, and any exception they raise comes out of this
        /// call.
        /// </summary>
        public static SIV.Library.Relatorios.LaudosPersonalizados.LaudosPersonalizados GetLaudosPersonalizados(SIV.Library.Servicos.Servico servico, SIV.Library.Inspecoes.Inspecao inspecao)
        {
            return new LaudosPersonalizados(servico, inspecao);
        }

        /// <summary>
        /// Steps run top to bottom and several depend on that order. The portaria lookup replaces
        /// the service's description, the atual characteristic block settles the plate/NF text, and
        /// the GNV combined strings are built only after the GNV row is read. A DataPortalException
        /// is tolerated at three guarded calls, and only when it wraps RowNotFoundException.
        /// </summary>
        private LaudosPersonalizados(SIV.Library.Servicos.Servico servico, SIV.Library.Inspecoes.Inspecao inspecao)
        {
            // Read first because the group names, validity date, discount, value and laudo
            // description all come from its first row.
            SubGrupoLaudoViewListInfo subGrupoLaudo = SubGrupoLaudoViewListInfo.GetSubGrupoLaudoPorId(servico.SubGrupoId);            
            
            this._servicoId = servico.Id;
            this._servicoNumero = servico.ServicoNumero;
            // The year of the opening date is appended, so number text "45" becomes "45/" plus
            // that year. ServicoNumeroString later pads this whole text.
            this._servicoNumeroString = servico.ServicoNumeroString + "/" + servico.AberturaDataHora.Year.ToString();
            this._servicoStatus = servico.StatusString;

            // Both Serpro types take the CSV name from TipoCsvSerproNome; every other type uses
            // TipoCsvNome.
            if ((servico.TipoServico == TipoServicoEnum.LaudoSerpro) ||
                (servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro))
            {
                this._servicoTipoCsvNome = servico.TipoCsvSerproNome;
            }
            else
            {
                this._servicoTipoCsvNome = servico.TipoCsvNome;
            }
            this._servicoAberturaDataHora = servico.AberturaDataHora;
            this._servicoChassi = servico.Chassi;
            // "REM" is appended directly, so a remarked chassi "ABC" becomes "ABCREM". An empty
            // chassi gets no suffix and, unlike most fields, is not replaced by "ND".
            if ((servico.Chassi != string.Empty) && servico.ChassiRemarcado)
            {
                this._servicoChassi += "REM";
            }

            // Only LaudoSerpro reads the prior authorisations. LaudoAuditoriaSerpro falls to the
            // else branch and uses the service's own AutorizacaoDescricao.
            if ((servico.TipoServico == TipoServicoEnum.LaudoSerpro))
            {
                // carregando a lista de autorizações prévias
                AutorizacaoPreviaSerproViewListInfo autorizacoes = null;

                // When TryGetByServicoId does not report Sucesso, or returns no rows, the
                // authorisation number and description stay empty.
                if (AutorizacaoPreviaSerproViewListInfo.TryGetByServicoId(servico.Id, true, out autorizacoes).Sucesso)
                {
                    // validando se existe apenas uma alteração
                    if (autorizacoes.Count == 1)
                    {
                        // A single authorisation is copied without separators; only the
                        // description goes through the "ND" rule.
                        this._servicoAutorizacaoNumeroString = autorizacoes[0].NumeroAutorizacao;
                        ValidateIsEmpty(autorizacoes[0].AlteracaoDescricao.ToUpper(), ref this._servicoAutorizacaoDescricao);
                    }
                    else if (autorizacoes.Count > 1)
                    {
                        // se houver mais de uma alteração precisamos percorrer todos os itens para
                        // agrupar os resultados
                        foreach (var i in autorizacoes)
                        {
                            // Each pass prefixes a "|": starting from "", numbers N1 and N2 give
                            // "|N1" and then "|N1|N2". The description follows the same pattern.
                            // Because the formatted text always contains "|", ValidateIsEmpty
                            // never substitutes "ND" here.
                            this._servicoAutorizacaoNumeroString = String.Format("{0}|{1}", this._servicoAutorizacaoNumeroString, i.NumeroAutorizacao);
                            // validando a descricao
                            ValidateIsEmpty(String.Format("{0}|{1}", this._servicoAutorizacaoDescricao, i.AlteracaoDescricao.ToUpper()), ref this._servicoAutorizacaoDescricao);
                        }
                        // removendo o primeiro caractere
                        this._servicoAutorizacaoNumeroString = this._servicoAutorizacaoNumeroString.Remove(0, 1);
                        // This branch is entered only with two or more items, so both strings
                        // start with "|" and have a first character to remove, leaving "N1|N2" and
                        // "D1|D2".
                        this._servicoAutorizacaoDescricao = this._servicoAutorizacaoDescricao.Remove(0, 1);

                    }
                }
            }
            else
            {
                // Services other than LaudoSerpro take the description from the service itself,
                // upper-cased, with "ND" when empty.
                ValidateIsEmpty(servico.AutorizacaoDescricao.ToUpper(), ref this._servicoAutorizacaoDescricao);
            }

            // Dates are stored pre-formatted, and the getter returns this text as is.
            ValidateIsEmpty(servico.DataLimiteRetorno.ToString("dd/MM/yyyy"), ref this._servicoDataLimiteRetorno);
            ValidateIsEmpty(servico.Prisma.ToString(), ref this._servicoPrismaString);
            this._servicoPortariaInmetro = servico.PortariaDescricao;
            this._servicoValor = servico.ValorServico;
            this._servicoObservacoes = servico.Observacoes;


            // With no subgroup row, the group names, validity date, discount, value and
            // description all keep their initial values.
            if (subGrupoLaudo.Count > 0)
            {
                this._servicoLaudoGrupo = subGrupoLaudo[0].TipoLaudoDescricao;
                this._servicoLaudoSubGrupo = subGrupoLaudo[0].Descricao;
                // A concluded inspection counts validity from its conclusion time. Otherwise
                // validity counts from today, so an unfinished inspection's due date moves each
                // day the report is built.
                if (inspecao.Concluido)
                {
                    // ValidadeEmDias chooses the unit: validity 30 adds 30 days when true and 30
                    // months when false. AddMonths keeps the day number but clamps it to the
                    // target month's last day, so day 31 plus one month in a 30-day month lands on
                    // the 30th.
                    if (subGrupoLaudo[0].ValidadeEmDias)
                    {
                        this._laudoDataVencimento.Date = inspecao.ConcluidoDataHora.AddDays(subGrupoLaudo[0].Validade); // aplicar tempo de validade
                    }
                    else
                    {
                        this._laudoDataVencimento.Date = inspecao.ConcluidoDataHora.AddMonths(subGrupoLaudo[0].Validade); // aplicar tempo de validade
                    }
                }
                else
                {
                    // Same unit choice, applied to DateTime.Today, which has no time part, unlike
                    // ConcluidoDataHora.
                    if (subGrupoLaudo[0].ValidadeEmDias)
                    {
                        this._laudoDataVencimento.Date = DateTime.Today.AddDays(subGrupoLaudo[0].Validade); // aplicar tempo de validade
                    }
                    else
                    {
                        this._laudoDataVencimento.Date = DateTime.Today.AddMonths(subGrupoLaudo[0].Validade); // aplicar tempo de validade
                    }
                }
                this._laudoDescontoMaximo = subGrupoLaudo[0].DescontoMaximo;
                this._laudoDescricao = subGrupoLaudo[0].Descricao; // Descrição do subgrupo
                this._laudoValor = subGrupoLaudo[0].Valor;
            }

            // Runs before the inspection's date properties are copied below. A DataPortalException
            // wrapping RowNotFoundException is ignored so a missing row does not stop the report;
            // any other exception is rethrown.
            try
            {
                inspecao.AtualizarDatasDocumento(servico);
            }
            catch (DataPortalException ex)
            {
                if (!(ex.BusinessException is RowNotFoundException))
                {
                    throw ex;
                }
            }

            
            this._inspecaoAberturaDataHora = inspecao.AberturaDataHora;
            this._inspecaoConcluidoDataHora = inspecao.ConcluidoDataHoraString;

            // Confirmation CPF, CREA and name become "ND" when the inspection holds empty strings.
            ValidateIsEmpty(inspecao.ConfirmadoCpf, ref this._inspecaoConfirmadoCpf);
            ValidateIsEmpty(inspecao.ConfirmadoCrea, ref this._inspecaoConfirmadoCrea);
            ValidateIsEmpty(inspecao.ConfirmadoNome, ref this._inspecaoConfirmadoNome);


            // Serpro types carry the CSV number already formatted and have no separate check
            // digit, so InspecaoDravolinCsvDigito stays empty for them. For other types the check
            // digit goes through the "ND" rule.
            if ((servico.TipoServico == TipoServicoEnum.LaudoSerpro) || (servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro))
            {
                ValidateIsEmpty(inspecao.NumeroCsvSeproFormatado.ToString(), ref this._inspecaoDravolinCsvNumero);

            }
            else
            {
                ValidateIsEmpty(inspecao.DravolinCsvNumero.ToString(), ref this._inspecaoDravolinCsvNumero);
                ValidateIsEmpty(inspecao.DravolinCsvDigitoVerificador.ToString(), ref this._inspecaoDravolinCsvDigito);
            }

            
            // Emission and expiry times are copied raw; their getters format them as dd/MM/yyyy.
            this._inspecaoEmissaoDataHora = inspecao.InspecaoEmissaoDataHora;
            this._inspecaoSituacaoVeiculo = inspecao.SituacaoVeiculo.ToString();
            this._inspecaoUsuarioCpf = inspecao.UsuarioCpf;
            this._inspecaoUsuarioNome = inspecao.UsuarioNome;
            this._inspecaoVencimentoDataHora = inspecao.InspecaoVencimentoData;
            this._inspecaoStatus = inspecao.StatusString;

            // Only the first indicacao row is used; any further rows are ignored.
            IndicacaoViewListInfo indicacoes = IndicacaoViewListInfo.GetById(servico.IndicacaoId);
            if (indicacoes.Count > 0)
            {
                this._indicacaoCpfCnpj = indicacoes[0].CPF_CNPJ;
                this._indicacaoNomeRazaoSocial = indicacoes[0].Nome_RazaoSocial;
                this._indicacaoTelefone = indicacoes[0].Telefone1;
                this._indicacaoTelefoneDDD = indicacoes[0].Telefone1DDD;
                // The boolean Situacao is shown as "ATIVO" when true and "DESATIVO" when false.
                this._indicacaoSituacao = indicacoes[0].Situacao ? "ATIVO" : "DESATIVO";
            }

            // When ExisteCertificadoAprovado reports one, the certificate comes from
            // ObterCertificadoPorStatus(false). Otherwise the first row of the list is used, and
            // with no rows nothing is copied.
            SIV.Library.Tabelas.TabelaCertificado.CertificadoViewListInfo certificadoLista = SIV.Library.Tabelas.TabelaCertificado.CertificadoViewListInfo.GetPorServicoId(servico.Id);

            SIV.Library.Tabelas.TabelaCertificado.CertificadoViewChildInfo certifica = null;

            if (certificadoLista.ExisteCertificadoAprovado())
            {
                certifica = certificadoLista.ObterCertificadoPorStatus(false);
            }
            else if (certificadoLista.Count > 0)
            {
                certifica = certificadoLista[0];
            }

            if (certifica != null)
            {
                this._cINumero = certifica.Numero;
                this._cIEmitidoUsuarioNome = certifica.EmitidoUsuarioNome;
                this._cIEmitidoDataHora = certifica.EmitidoDataHora;
            }

            // The number comes from the first nota fiscal linked to the service. Only when there
            // is none, NFS-e emission is enabled and NfseId is not Guid.Empty is the Nfse's
            // RpsNumero used. Otherwise the field stays empty.
            NFLibrary.NotasFiscais.NotaFiscalViewListInfo notaFiscalViewList = NFLibrary.NotasFiscais.NotaFiscalViewListInfo.GetNotaFiscalPorServicoId(servico.Id);
            if (notaFiscalViewList.Count > 0)
            {
                this._notaFiscalNumeroString = notaFiscalViewList[0].Numero.ToString();
            }
            else if (SIV.Library.Parametros.ParametrosFinanceiro.Instance.EmitirNfse &&
            servico.NfseId != Guid.Empty)
            {
                // Reached only with a non-empty NfseId, per the condition above.
                Nfse nfse = Nfse.Get(servico.NfseId);
                this._notaFiscalNumeroString = nfse.RpsNumero.ToString();
            }

            // The portaria lookup overwrites the description set earlier from the service.
            PortariaInfo portaria = PortariaInfo.GetPortariaListInfo(servico.PortariaId);
            this._servicoPortariaInmetro = portaria.Descricao;
            // Regulamento is set only here, so ServicoRegulamento and the combined portaria
            // strings depend on this lookup.
            this._servicoRegulamento = portaria.Regulamento;


            // The Serpro types and the rest read procedure/scope rows from different sources. Both
            // paths append to the same list in lookup order.
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                var lista = ProcedimentoEscopoServicoSerproViewListInfo.ObterPorServicoId(servico.Id, false);
                if (lista.Count > 0)
                {
                    foreach (SERPRO.ProcedimentosEscoposServicos.ProcedimentoEscopoServicoSerproViewChildInfo e in lista)
                    {
                        // Scope entries marked EscopoDesistido are skipped, so they never appear
                        // in the ProcedimentoEscopos table. The general path below has no such
                        // filter.
                        if (!e.EscopoDesistido)
                        {
                            // One service scope entry can yield several procedure rows, and each
                            // becomes its own list item.
                            foreach (SERPRO.ProcedimentosEscopos.ProcedimentoEscopoSerproViewChildInfo p in (SERPRO.ProcedimentosEscopos.ProcedimentoEscopoSerproViewListInfo.GetById(e.ProcedimentoEscopoId)))
                            {
                                ProcedimentoEscopoLista procedimentoEscopo = new ProcedimentoEscopoLista();                                
                                procedimentoEscopo.EscopoDravolinDescricao = p.EscopoDravolinNome;                                
                                procedimentoEscopo.EscopoInmetroDescricao = p.EscopoInmetroNome;                                
                                procedimentoEscopo.EscopoMELMELINDescricao = p.EscopoMELMELINDescricao;                                
                                procedimentoEscopo.ProcedimentoDescricao = p.Procedimentos;      
                                this._procedimentoEscopo.Add(procedimentoEscopo);
                            }

                        }
                    }
                }
            }
            else
            {
                // The general path reads ProcedimentoEscopoServicoViewListInfo and includes every
                // entry, each expanded to its procedure rows.
                var lista = ProcedimentoEscopoServicoViewListInfo.ObterPorServicoId(servico.Id);
                if (lista.Count > 0)
                {
                    foreach (ProcedimentoEscopoServicoViewChildInfo e in lista)
                    {
                        foreach (ProcedimentoEscopoViewChildInfo p in ProcedimentoEscopoViewListInfo.ObterPorProcedimentoEscopoId(e.ProcedimentoEscopoId))
                        {
                            ProcedimentoEscopoLista procedimentoEscopo = new ProcedimentoEscopoLista();
                            procedimentoEscopo.EscopoDravolinDescricao = p.EscopoDravolinNome;
                            procedimentoEscopo.EscopoInmetroDescricao = p.EscopoInmetroNome;
                            procedimentoEscopo.EscopoMELMELINDescricao = p.EscopoMELMELINDescricao;
                            procedimentoEscopo.ProcedimentoDescricao = p.Procedimentos;
                            this._procedimentoEscopo.Add(procedimentoEscopo);
                        }

                    }
                }
            }



            // Guid.Empty means the service has no proprietario, and no lookup is made.
            if (servico.ProprietarioId != Guid.Empty)
            {
                ContatoViewListInfo proprietarios = ContatoViewListInfo.GetById(servico.ProprietarioId);
                if (proprietarios.Count > 0)
                {
                    Contato proprietario = proprietarios[0];
                    ValidateIsEmpty(proprietario.NomeRazaoSocial, ref this._proprietarioNomeRazaosocial);
                    // Same result as ValidateIsEmpty, written out: an empty CpfCnpj is shown as
                    // "ND".
                    if (proprietario.CpfCnpj.Equals(string.Empty))
                    {
                        this._proprietarioCpfCnpj = "ND";
                    }
                    else
                    {
                        this._proprietarioCpfCnpj = proprietario.CpfCnpj;
                    }
                    ValidateIsEmpty(proprietario.Bairro, ref this._proprietarioBairro);
                    ValidateIsEmpty(proprietario.Logradouro, ref this._proprietarioLogradouro);
                    ValidateIsEmpty(proprietario.Municipio, ref this._proprietarioMunicipio);
                    ValidateIsEmpty(proprietario.Numero, ref this._proprietarioNumero);
                    ValidateIsEmpty(proprietario.Telefone1, ref this._proprietarioTelefone);
                    ValidateIsEmpty(proprietario.Telefone1DDD, ref this._proprietarioTelefoneDDD);
                    ValidateIsEmpty(proprietario.TelefoneCompleto1, ref this._proprietarioTelefoneCompleto);
                    ValidateIsEmpty(proprietario.UF, ref this._proprietarioUf);                    
                    ValidateIsEmpty(proprietario.Cep, ref this._proprietarioCep);
                    ValidateIsEmpty(proprietario.Telefone2, ref this._proprietarioCelular);
                    ValidateIsEmpty(proprietario.Telefone2DDD, ref this._proprietarioCelularDDD);
                    ValidateIsEmpty(proprietario.TelefoneCompleto2, ref this._proprietarioCelularCompleto);
                    ValidateIsEmpty(proprietario.Telefone3DDD, ref this._proprietarioFaxDDD);
                    ValidateIsEmpty(proprietario.Telefone3, ref this._proprietarioFax);
                    ValidateIsEmpty(proprietario.TelefoneCompleto3, ref this._proprietarioFaxCompleto);
                    ValidateIsEmpty(proprietario.Complemento, ref this._proprietarioComplemento);                    
                    ValidateIsEmpty(proprietario.Email, ref this._proprietarioEmail);                    
                    ValidateIsEmpty(proprietario.DocumentoNumero, ref this._proprietarioDocumentoNumero);
                    ValidateIsEmpty(proprietario.DocumentoTipo, ref this._proprietarioDocumentoTipo);
                    ValidateIsEmpty(proprietario.Endereco, ref this._proprietarioEnderecoCompleto);
                    
                    // The complete address is rebuilt from the raw contact parts. Logradouro L,
                    // numero N and bairro B give "L, N - B", and with complemento C the result is
                    // "L, N - C - B".
                    this._proprietarioEnderecoCompleto = string.Format("{0}, {1}", proprietario.Logradouro, proprietario.Numero);
                    if(proprietario.Complemento == string.Empty)
                    {
                        this._proprietarioEnderecoCompleto = this._proprietarioEnderecoCompleto + " - " + proprietario.Bairro;
                    }
                    else
                    {
                        this._proprietarioEnderecoCompleto += string.Format(" - {0} - {1}", proprietario.Complemento, proprietario.Bairro);
                    }
                    
                }
            }

            // Contratante data come from the contact behind ClienteId, with the same "ND" and
            // address rules as the proprietario block.
            if (servico.ClienteId != Guid.Empty)
            {
                ContatoViewListInfo clientes = ContatoViewListInfo.GetById(servico.ClienteId);
                if (clientes.Count > 0)
                {
                    Contato cliente = clientes[0];
                    ValidateIsEmpty(cliente.NomeRazaoSocial, ref this._contratanteNomeRazaosocial);
                    if (cliente.CpfCnpj.Equals(string.Empty))
                    {
                        this._contratanteCpfCnpj = "ND";
                    }
                    else
                    {
                        this._contratanteCpfCnpj = cliente.CpfCnpj;
                    }
                    ValidateIsEmpty(cliente.Bairro, ref this._contratanteBairro);
                    ValidateIsEmpty(cliente.Logradouro, ref this._contratanteLogradouro);
                    ValidateIsEmpty(cliente.Municipio, ref this._contratanteMunicipio);
                    ValidateIsEmpty(cliente.Numero, ref this._contratanteNumero);
                    ValidateIsEmpty(cliente.Telefone1, ref this._contratanteTelefone);
                    ValidateIsEmpty(cliente.Telefone1DDD, ref this._contratanteTelefoneDDD);
                    ValidateIsEmpty(cliente.TelefoneCompleto1, ref this._contratanteTelefoneCompleto);
                    ValidateIsEmpty(cliente.UF, ref this._contratanteUf);                    
                    ValidateIsEmpty(cliente.Cep, ref this._contratanteCep);
                    ValidateIsEmpty(cliente.Telefone2, ref this._contratanteCelular);
                    ValidateIsEmpty(cliente.Telefone2DDD, ref this._contratanteCelularDDD);
                    ValidateIsEmpty(cliente.TelefoneCompleto2, ref this._contratanteCelularCompleto);
                    ValidateIsEmpty(cliente.Telefone3DDD, ref this._contratanteFaxDDD);
                    ValidateIsEmpty(cliente.Telefone3, ref this._contratanteFax);
                    ValidateIsEmpty(cliente.TelefoneCompleto3, ref this._contratanteFaxCompleto);
                    ValidateIsEmpty(cliente.Email, ref this._contratanteEmail);
                    ValidateIsEmpty(cliente.DocumentoNumero, ref this._contratanteDocumentoNumero);
                    ValidateIsEmpty(cliente.DocumentoTipo, ref this._contratanteDocumentoTipo);
                    ValidateIsEmpty(cliente.Complemento, ref this._contratanteComplemento);
                    // Same address pattern as the proprietario block, built from the cliente's raw
                    // Logradouro, Numero, Complemento and Bairro.
                    this._contratanteEnderecoCompleto = string.Format("{0}, {1}", cliente.Logradouro, cliente.Numero);
                    if (cliente.Complemento == string.Empty)
                    {
                        this._contratanteEnderecoCompleto = this._contratanteEnderecoCompleto + " - " + cliente.Bairro;
                    }
                    else
                    {
                        this._contratanteEnderecoCompleto += string.Format(" - {0} - {1}", cliente.Complemento, cliente.Bairro);
                    }
                }
            }

            // Condutor data follow the same rules, from CondutorId.
            if (servico.CondutorId != Guid.Empty)
            {
                ContatoViewListInfo condutores = ContatoViewListInfo.GetById(servico.CondutorId);
                if (condutores.Count > 0)
                {
                    Contato condutor = condutores[0];
                    ValidateIsEmpty(condutor.NomeRazaoSocial, ref this._condutorNomeRazaosocial);
                    if (condutor.CpfCnpj.Equals(string.Empty))
                    {
                        this._condutorCpfCnpj = "ND";
                    }
                    else
                    {
                        this._condutorCpfCnpj = condutor.CpfCnpj;
                    }
                    ValidateIsEmpty(condutor.Bairro, ref this._condutorBairro);
                    ValidateIsEmpty(condutor.Logradouro, ref this._condutorLogradouro);
                    ValidateIsEmpty(condutor.Municipio, ref this._condutorMunicipio);
                    ValidateIsEmpty(condutor.Numero, ref this._condutorNumero);
                    ValidateIsEmpty(condutor.Telefone1, ref this._condutorTelefone);
                    ValidateIsEmpty(condutor.Telefone1DDD, ref this._condutorTelefoneDDD);
                    ValidateIsEmpty(condutor.TelefoneCompleto1, ref this._condutorTelefoneCompleto);
                    ValidateIsEmpty(condutor.UF, ref this._condutorUf);
                    ValidateIsEmpty(condutor.Cep, ref this._condutorCep);
                    ValidateIsEmpty(condutor.Telefone2, ref this._condutorCelular);
                    ValidateIsEmpty(condutor.Telefone2DDD, ref this._condutorCelularDDD);
                    ValidateIsEmpty(condutor.TelefoneCompleto2, ref this._condutorCelularCompleto);
                    ValidateIsEmpty(condutor.Telefone3DDD, ref this._condutorFaxDDD);
                    ValidateIsEmpty(condutor.Telefone3, ref this._condutorFax);
                    ValidateIsEmpty(condutor.TelefoneCompleto3, ref this._condutorFaxCompleto);
                    ValidateIsEmpty(condutor.Email, ref this._condutorEmail);
                    ValidateIsEmpty(condutor.DocumentoNumero, ref this._condutorDocumentoNumero);
                    ValidateIsEmpty(condutor.DocumentoTipo, ref this._condutorDocumentoTipo);
                    ValidateIsEmpty(condutor.Complemento, ref this._condutorComplemento);
                    this._condutorEnderecoCompleto = string.Format("{0}, {1}", condutor.Logradouro, condutor.Numero);
                    if (condutor.Complemento == string.Empty)
                    {
                        this._condutorEnderecoCompleto = this._condutorEnderecoCompleto + " - " + condutor.Bairro;
                    }
                    else
                    {
                        this._condutorEnderecoCompleto += string.Format(" - {0} - {1}", condutor.Complemento, condutor.Bairro);
                    }
                }
            }

            // Only the first gas-analysis row is read. Values are stored with default ToString and
            // no "ND" substitution.
            SIV.Library.AnaliseGases.AnaliseGasesViewListInfo analiseGases = SIV.Library.AnaliseGases.AnaliseGasesViewListInfo.GetPorServicoId(servico.Id);
            if (analiseGases.Count > 0)
            {
                this._analiseGasesCombustivelMarchaLentaCO = analiseGases[0].CombustivelMarchaLentaCO.ToString();
                this._analiseGasesCombustivelMarchaLentaDL = analiseGases[0].CombustivelMarchaLentaDL.ToString();
                this._analiseGasesCombustivelMarchaLentaHC = analiseGases[0].CombustivelMarchaLentaHC.ToString();
                this._analiseGasesCombustivelMarchaLentaRPM = analiseGases[0].CombustivelMarchaLentaRPM.ToString();
                this._analiseGasesCombustivelMarchaAceleradaCO = analiseGases[0].CombustivelMarchaAceleradaCO.ToString();
                this._analiseGasesCombustivelMarchaAceleradaHC = analiseGases[0].CombustivelMarchaAceleradaHC.ToString();
                this._analiseGasesCombustivelMarchaAceleradaRPM = analiseGases[0].CombustivelMarchaAceleradaRPM.ToString();
                this._analiseGasesCombustivelMarchaAceleradaDL = analiseGases[0].CombustivelMarchaAceleradaDL.ToString();
                this._analiseGasesGnvMarchaLentaCO = analiseGases[0].GnvMarchaLentaCO.ToString();
                this._analiseGasesGnvMarchaLentaDL = analiseGases[0].GnvMarchaLentaDL.ToString();
                this._analiseGasesGnvMarchaLentaHC = analiseGases[0].GnvMarchaLentaHC.ToString();
                this._analiseGasesGnvMarchaLentaRPM = analiseGases[0].GnvMarchaLentaRPM.ToString();
                this._analiseGasesGnvMarchaAceleradaCO = analiseGases[0].GnvMarchaAceleradaCO.ToString();
                this._analiseGasesGnvMarchaAceleradaDL = analiseGases[0].GnvMarchaAceleradaDL.ToString();
                this._analiseGasesGnvMarchaAceleradaHC = analiseGases[0].GnvMarchaAceleradaHC.ToString();
                this._analiseGasesGnvMarchaAceleradaRPM = analiseGases[0].GnvMarchaAceleradaRPM.ToString();
            }

            // recuperando os defeitos
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                // iniciando a lista
                this._naoConformidades = new DadosNaoConformidadeList();
                // lista de defeitos
                DadosDefeitoList defeitos = DadosDefeitoList.GetDadosDefeitoList(inspecao.Id);
                // With no defects, the Serpro types end with the new empty list rather than null.
                if (defeitos.Count > 0)
                {
                    foreach (DadosDefeitoChild renavamDefeito in defeitos)
                    {
                        // Each child receives the item's index in defeitos, found with IndexOf,
                        // followed by the group, element and non-conformity codes and descriptions
                        // and the additional text.
                        DadosNaoConformidadeChild defeitoOriginal = new DadosNaoConformidadeChild(defeitos.IndexOf(renavamDefeito), renavamDefeito.GrupoCodigo, renavamDefeito.GrupoDescricao, renavamDefeito.ElementoCodigo, renavamDefeito.ElementoDescricao, renavamDefeito.NaoConformidadeCodigo, renavamDefeito.NaoConformidadeDescricao, renavamDefeito.DescricaoAdicional);
                        
                        // Children are added in the order of the defect list.
                        this._naoConformidades.InserirNovo(defeitoOriginal);
                    }
                }

            }
            else
            {
                // Recuperando os defeitos
                this._naoConformidades = DadosNaoConformidadeList.GetDadosNaoConformidadeList(inspecao.Id);
            }


            this._usuarioLogado = Csla.ApplicationContext.User.Identity.Name;
            

            // Three snapshot blocks follow: anterior, CRLV and atual. Each picks the Serpro or the
            // general characteristic list by service type. When a row exists and the plate is
            // empty after RemoveMask or its raw Length is not 7, "NF: " plus the vehicle invoice
            // number is used instead of the plate.
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                CaracteristicaSerproViewListInfo caracteristicaAnterior = CaracteristicaSerproViewListInfo.GetById(servico.CaracteristicaAnteriorSerproId);
                if (caracteristicaAnterior.Count > 0)
                {
                    // Length is tested on the raw plate, so an eight-character plate text, mask
                    // included, takes the NF branch just like an empty one.
                    if(string.IsNullOrEmpty(MaskedString.RemoveMask(servico.Placa)) || servico.Placa.Length != 7)
                    {
                        this._servicoPlacaNotaFiscalVeiculo = string.Format("NF: {0}", caracteristicaAnterior[0].NotaFiscalVeiculoNumero.ToString());
                    }
                    else
                    {
                        ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                    }
                    ValidateIsEmpty(caracteristicaAnterior[0].Placa, ref this._caracteristicaPlacaAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].Chassi, ref this._caracteristicaChassiAnterior);
                    // The "REM" test uses the raw Chassi. An empty chassi becomes "ND" with no
                    // suffix; a non-empty one with ChassiTipoRemarcacao equal to 1 gets "REM"
                    // appended to the copied text.
                    if ((caracteristicaAnterior[0].Chassi != string.Empty) && (caracteristicaAnterior[0].ChassiTipoRemarcacao == 1))
                    {
                        this._caracteristicaChassiAnterior += "REM";
                    }
                    ValidateIsEmpty(caracteristicaAnterior[0].EspecieVeiculo, ref this._caracteristicaEspecieAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].TipoVeiculo, ref this._caracteristicaTipoVeiculoAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].Combustivel, ref this._caracteristicaCombustivelAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].Carrocaria, ref this._CaracteristicaCarrocariaAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].CapacidadePassageiros.ToString(), ref this._caracteristicaCapacidadePassageirosAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].CapacidadeCarga.ToString(), ref this._caracteristicaCapacidadeCargaAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].Cilindradas.ToString(), ref this._caracteristicaCilindradasAnteriorString);
                    // Weights use N2 and are never empty here; the getters turn their zero form
                    // into "ND".
                    ValidateIsEmpty(caracteristicaAnterior[0].Cmt.ToString("N2"), ref this._caracteristicaCmtAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].Tara.ToString("N2"), ref this._caracteristicaTaraAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].Cor, ref this._caracteristicaCorAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].MarcaModelo, ref this._caracteristicaMarcaModeloAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].Potencia.ToString(), ref this._caracteristicaPotenciaAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].Pbt.ToString("N2"), ref this._caracteristicaPbtAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].AnoFabricacao.ToString(), ref this._caracteristicaAnoFabricacaoStringAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].AnoModelo.ToString(), ref this._caracteristicaAnoModeloAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].Renavam, ref this._caracteristicaRenavamAnterior);
                }
                else
                {
                    // Without an anterior row, the service's plate is shown, with "ND" when it is
                    // empty.
                    ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                }
            }
            else
            {
                // General service types read the same fields from SIV.Library.Caracteristicas, and
                // the per-field rules match the Serpro branch.
                SIV.Library.Caracteristicas.CaracteristicaViewListInfo caracteristicaAnterior = SIV.Library.Caracteristicas.CaracteristicaViewListInfo.GetPorId(servico.CaracteristicaAnteriorId);
                if (caracteristicaAnterior.Count > 0)
                {
                    if (string.IsNullOrEmpty(MaskedString.RemoveMask(servico.Placa)) || servico.Placa.Length != 7)
                    {
                        this._servicoPlacaNotaFiscalVeiculo = string.Format("NF: {0}", caracteristicaAnterior[0].NotaFiscalVeiculoNumero.ToString());
                    }
                    else
                    {
                        ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                    }
                    ValidateIsEmpty(caracteristicaAnterior[0].Placa, ref this._caracteristicaPlacaAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].Chassi, ref this._caracteristicaChassiAnterior);
                    if ((caracteristicaAnterior[0].Chassi != string.Empty) && (caracteristicaAnterior[0].ChassiTipoRemarcacao == 1))
                    {
                        this._caracteristicaChassiAnterior += "REM";
                    }
                    ValidateIsEmpty(caracteristicaAnterior[0].EspecieVeiculo, ref this._caracteristicaEspecieAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].TipoVeiculo, ref this._caracteristicaTipoVeiculoAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].Combustivel, ref this._caracteristicaCombustivelAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].Carrocaria, ref this._CaracteristicaCarrocariaAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].CapacidadePassageiros.ToString(), ref this._caracteristicaCapacidadePassageirosAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].CapacidadeCarga.ToString(), ref this._caracteristicaCapacidadeCargaAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].Cilindradas.ToString(), ref this._caracteristicaCilindradasAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].Cmt.ToString("N2"), ref this._caracteristicaCmtAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].Tara.ToString("N2"), ref this._caracteristicaTaraAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].Cor, ref this._caracteristicaCorAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].MarcaModelo, ref this._caracteristicaMarcaModeloAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].Potencia.ToString(), ref this._caracteristicaPotenciaAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].Pbt.ToString("N2"), ref this._caracteristicaPbtAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].AnoFabricacao.ToString(), ref this._caracteristicaAnoFabricacaoStringAnterior);
                    ValidateIsEmpty(caracteristicaAnterior[0].AnoModelo.ToString(), ref this._caracteristicaAnoModeloAnteriorString);
                    ValidateIsEmpty(caracteristicaAnterior[0].Renavam, ref this._caracteristicaRenavamAnterior);
                }
                else
                {
                    ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                }
            }

            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                // The CRLV snapshot is read by CaracteristicaCrlvSerproId, and its values go to
                // the CRLV fields.
                CaracteristicaSerproViewListInfo caracteristicaCRLV = CaracteristicaSerproViewListInfo.GetById(servico.CaracteristicaCrlvSerproId);
                if (caracteristicaCRLV.Count > 0)
                {
                    if (string.IsNullOrEmpty(MaskedString.RemoveMask(servico.Placa)) || servico.Placa.Length != 7)
                    {
                        this._caracteristicaPlacaCRLV = string.Format("NF: {0}", caracteristicaCRLV[0].NotaFiscalVeiculoNumero.ToString());
                    }
                    else
                    {
                        ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                    }
                    ValidateIsEmpty(caracteristicaCRLV[0].Placa, ref this._caracteristicaPlacaCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].Chassi, ref this._caracteristicaChassiCRLV);
                    if ((caracteristicaCRLV[0].Chassi != string.Empty) && (caracteristicaCRLV[0].ChassiTipoRemarcacao == 1))
                    {
                        this._caracteristicaChassiCRLV += "REM";
                    }
                    ValidateIsEmpty(caracteristicaCRLV[0].EspecieVeiculo, ref this._caracteristicaEspecieCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].TipoVeiculo, ref this._caracteristicaTipoVeiculoCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].Combustivel, ref this._caracteristicaCombustivelCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].Carrocaria, ref this._caracteristicaCarrocariaCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].CapacidadePassageiros.ToString(), ref this._caracteristicaCapacidadePassageirosCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].CapacidadeCarga.ToString(), ref this._caracteristicaCapacidadeCargaCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].Cilindradas.ToString(), ref this._caracteristicaCilindradasCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].Cmt.ToString("N2"), ref this._caracteristicaCmtCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].Tara.ToString("N2"), ref this._caracteristicaTaraCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].Cor, ref this._caracteristicaCorCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].MarcaModelo, ref this._caracteristicaMarcaModeloCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].Potencia.ToString(), ref this._caracteristicaPotenciaCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].Pbt.ToString("N2"), ref this._caracteristicaPbtCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].AnoFabricacao.ToString(), ref this._caracteristicaAnoFabricacaoStringCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].AnoModelo.ToString(), ref this._caracteristicaAnoModeloCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].Renavam, ref this._caracteristicaRenavamCRLV);
                }
                else
                {
                    ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                }
            }
            else
            {
                SIV.Library.Caracteristicas.CaracteristicaViewListInfo caracteristicaCRLV = SIV.Library.Caracteristicas.CaracteristicaViewListInfo.GetPorId(servico.CaracteristicaCrlvId);
                if (caracteristicaCRLV.Count > 0)
                {
                    if (string.IsNullOrEmpty(MaskedString.RemoveMask(servico.Placa)) || servico.Placa.Length != 7)
                    {
                        this._caracteristicaPlacaCRLV = string.Format("NF: {0}", caracteristicaCRLV[0].NotaFiscalVeiculoNumero.ToString());
                    }
                    else
                    {
                        ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                    }
                    ValidateIsEmpty(caracteristicaCRLV[0].Placa, ref this._caracteristicaPlacaCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].Chassi, ref this._caracteristicaChassiCRLV);
                    if ((caracteristicaCRLV[0].Chassi != string.Empty) && (caracteristicaCRLV[0].ChassiTipoRemarcacao == 1))
                    {
                        this._caracteristicaChassiCRLV += "REM";
                    }
                    ValidateIsEmpty(caracteristicaCRLV[0].EspecieVeiculo, ref this._caracteristicaEspecieCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].TipoVeiculo, ref this._caracteristicaTipoVeiculoCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].Combustivel, ref this._caracteristicaCombustivelCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].Carrocaria, ref this._caracteristicaCarrocariaCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].CapacidadePassageiros.ToString(), ref this._caracteristicaCapacidadePassageirosCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].CapacidadeCarga.ToString(), ref this._caracteristicaCapacidadeCargaCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].Cilindradas.ToString(), ref this._caracteristicaCilindradasCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].Cmt.ToString("N2"), ref this._caracteristicaCmtCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].Tara.ToString("N2"), ref this._caracteristicaTaraCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].Cor, ref this._caracteristicaCorCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].MarcaModelo, ref this._caracteristicaMarcaModeloCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].Potencia.ToString(), ref this._caracteristicaPotenciaCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].Pbt.ToString("N2"), ref this._caracteristicaPbtCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].AnoFabricacao.ToString(), ref this._caracteristicaAnoFabricacaoStringCRLV);
                    ValidateIsEmpty(caracteristicaCRLV[0].AnoModelo.ToString(), ref this._caracteristicaAnoModeloCRLVString);
                    ValidateIsEmpty(caracteristicaCRLV[0].Renavam, ref this._caracteristicaRenavamCRLV);
                }
                else
                {
                    ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                }
            }

            // Every path through this block assigns _servicoPlacaNotaFiscalVeiculo. Its final
            // value is therefore decided here from the atual snapshot, replacing what the anterior
            // and CRLV blocks stored.
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                CaracteristicaSerproViewListInfo caracteristicaAtual = CaracteristicaSerproViewListInfo.GetById(servico.CaracteristicaAtualSerproId);
                if (caracteristicaAtual.Count > 0)
                {
                    // With an atual row and a plate that fails the check, the NF number comes from
                    // the atual characteristic.
                    if (string.IsNullOrEmpty(MaskedString.RemoveMask(servico.Placa)) || servico.Placa.Length != 7)
                    {
                        this._servicoPlacaNotaFiscalVeiculo = string.Format("NF: {0}", caracteristicaAtual[0].NotaFiscalVeiculoNumero.ToString());
                    }
                    else
                    {
                        ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                    }
                    ValidateIsEmpty(caracteristicaAtual[0].Placa, ref this._caracteristicaPlacaAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].Chassi, ref this._caracteristicaChassiAtual);
                    if ((caracteristicaAtual[0].Chassi != string.Empty) && (caracteristicaAtual[0].ChassiTipoRemarcacao == 1))
                    {
                        this._caracteristicaChassiAtual += "REM";
                    }
                    ValidateIsEmpty(caracteristicaAtual[0].EspecieVeiculo, ref this._caracteristicaEspecieAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].TipoVeiculo, ref this._caracteristicaTipoVeiculoAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].Combustivel, ref this._caracteristicaCombustivelAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].Carrocaria, ref this._caracteristicaCarrocariaAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].CapacidadePassageiros.ToString(), ref this._caracteristicaCapacidadePassageirosAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].CapacidadeCarga.ToString(), ref this._caracteristicaCapacidadeCargaAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].Cilindradas.ToString(), ref this._caracteristicaCilindradasAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].Cmt.ToString("N2"), ref this._caracteristicaCmtAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].Tara.ToString("N2"), ref this._caracteristicaTaraAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].Cor, ref this._caracteristicaCorAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].MarcaModelo, ref this._caracteristicaMarcaModeloAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].Potencia.ToString(), ref this._caracteristicaPotenciaAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].Pbt.ToString("N2"), ref this._caracteristicaPbtAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].AnoFabricacao.ToString(), ref this._caracteristicaAnoFabricacaoStringAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].AnoModelo.ToString(), ref this._caracteristicaAnoModeloAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].Renavam, ref this._caracteristicaRenavamAtual);
                }
                else
                {
                    ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                }
            }
            else
            {
                // General types read the atual snapshot by CaracteristicaAtualId, with the same
                // plate and field rules.
                SIV.Library.Caracteristicas.CaracteristicaViewListInfo caracteristicaAtual = SIV.Library.Caracteristicas.CaracteristicaViewListInfo.GetPorId(servico.CaracteristicaAtualId);
                if (caracteristicaAtual.Count > 0)
                {
                    if (string.IsNullOrEmpty(MaskedString.RemoveMask(servico.Placa)) || servico.Placa.Length != 7)
                    {
                        this._servicoPlacaNotaFiscalVeiculo = string.Format("NF: {0}", caracteristicaAtual[0].NotaFiscalVeiculoNumero.ToString());
                    }
                    else
                    {
                        ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                    }
                    ValidateIsEmpty(caracteristicaAtual[0].Placa, ref this._caracteristicaPlacaAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].Chassi, ref this._caracteristicaChassiAtual);
                    if ((caracteristicaAtual[0].Chassi != string.Empty) && (caracteristicaAtual[0].ChassiTipoRemarcacao == 1))
                    {
                        this._caracteristicaChassiAtual += "REM";
                    }
                    ValidateIsEmpty(caracteristicaAtual[0].EspecieVeiculo, ref this._caracteristicaEspecieAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].TipoVeiculo, ref this._caracteristicaTipoVeiculoAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].Combustivel, ref this._caracteristicaCombustivelAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].Carrocaria, ref this._caracteristicaCarrocariaAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].CapacidadePassageiros.ToString(), ref this._caracteristicaCapacidadePassageirosAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].CapacidadeCarga.ToString(), ref this._caracteristicaCapacidadeCargaAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].Cilindradas.ToString(), ref this._caracteristicaCilindradasAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].Cmt.ToString("N2"), ref this._caracteristicaCmtAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].Tara.ToString("N2"), ref this._caracteristicaTaraAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].Cor, ref this._caracteristicaCorAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].MarcaModelo, ref this._caracteristicaMarcaModeloAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].Potencia.ToString(), ref this._caracteristicaPotenciaAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].Pbt.ToString("N2"), ref this._caracteristicaPbtAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].AnoFabricacao.ToString(), ref this._caracteristicaAnoFabricacaoStringAtual);
                    ValidateIsEmpty(caracteristicaAtual[0].AnoModelo.ToString(), ref this._caracteristicaAnoModeloAtualString);
                    ValidateIsEmpty(caracteristicaAtual[0].Renavam, ref this._caracteristicaRenavamAtual);
                }
                else
                {
                    ValidateIsEmpty(servico.Placa, ref this._servicoPlacaNotaFiscalVeiculo);
                }
            }

            // Observations are concatenated in list order into one text block.
            ObservacaoList observacoes = ObservacaoList.Get(servico.Id);
            foreach (ObservacaoChild observacao in observacoes)
            {
                this._observacoesCsv += observacao.Descricao + "\r\n";
            }

            // Guarded like the other lookups: only a RowNotFoundException inside a
            // DataPortalException is ignored, and it leaves the three strings empty.
            try
            {
                this._recebimentoDataAberturaString = servico.AberturaDataHoraString;
                // Both money strings use the default decimal ToString, so the decimal places
                // follow the stored value with no N2 rounding: 150.50m prints two decimals and
                // 150.5m prints one.
                this._recebimentoValorDinheiroString = servico.ValorServico.ToString();
                this._recebimentoValorServicosString = servico.ValorServico.ToString();
            }
            catch (DataPortalException ex)
            {
                if (!(ex.BusinessException is RowNotFoundException))
                {
                    throw ex;
                }
            }


            // Only the first GNV row is read, and the Cagn values come from the same row.
            GNVViewListInfo gnv = GNVViewListInfo.GetPorServicoId(servico.Id);
            if (gnv.Count > 0)
            {
                ValidateIsEmpty(gnv[0].RedutorMarca, ref this._gnvMarcaRedutor);
                ValidateIsEmpty(gnv[0].RedutorNumeroSerie, ref this._gnvNumeroSerieRedutor);
                ValidateIsEmpty(gnv[0].SeloNumero, ref this._gnvSeloNumero);
                ValidateIsEmpty(gnv[0].InstaladorIdentificacao, ref this._gnvInstaladorIdentificacao);
                ValidateIsEmpty(gnv[0].NumeroCertificacaoOutros, ref this._gnvNumeroCertificacaoOutros);
                ValidateIsEmpty(gnv[0].NumeroAtestadoQualidade.ToString(), ref this._gnvNumeroAtestadoQualidadeString);
                ValidateIsEmpty(gnv[0].InstaladorNome, ref this._gnvInstaladorNome);
                ValidateIsEmpty(gnv[0].CagnNumero, ref this._cagnNumero);
                ValidateIsEmpty(gnv[0].CagnNomeKit, ref this._cagnKit);
                ValidateIsEmpty(gnv[0].CagnNomeEmpresa, ref this._cagnNomeEmpresa);
            }
            // Built after the row check. Without a GNV row these read " / ", and with a row whose
            // parts are empty they read "ND / ND".
            this._gnvMarcaRedutorNumeroSerie = string.Format("{0} / {1}", this._gnvMarcaRedutor, this._gnvNumeroSerieRedutor);
            this._gnvInstaladorIdentificacaoNome = string.Format("{0} / {1}", this._gnvInstaladorIdentificacao, this._gnvInstaladorNome);
            // Replaces the list from the field initializer with the cylinders loaded for this
            // service; it feeds the DadosCilindros table.
            this._dadosCilindros = DadosCertificadoCilindrosListInfo.GetDadosCertificadoCilindrosListInfo(servico);

            // A service without a sinistro record reaches the catch with RowNotFoundException, and
            // the five sinistro fields stay empty.
            try
            {
                Sinistrado sinistro = Sinistrado.GetSinistrado(servico.Id);
                ValidateIsEmpty(sinistro.NumeroBO.ToString(), ref this._sinistroNumeroBO);
                ValidateIsEmpty(sinistro.NumeroNotaFiscalCompra.ToString(), ref this._sinistroNumeroNotaFiscalCompra);
                ValidateIsEmpty(sinistro.NumeroNotaFiscalReparo.ToString(), ref this._sinistroNumeroNotaFiscalReparo);
                ValidateIsEmpty(sinistro.TipoMonta, ref this._sinistroTipoMonta);
                ValidateIsEmpty(sinistro.UfOrigem, ref this._sinistroUfOrigem);
            }
            catch (DataPortalException ex)
            {
                if (!(ex.BusinessException is RowNotFoundException))
                {
                    throw ex;
                }
            }

            // Organisation data for the unit set in ParametrosOperacionais. Carimbo, Inmetro code
            // and portaria come from the additional-data record, while CpfCnpj, address and name
            // come from UnidadeOrganizacionalInfo.Instance.
            UnidadeOrganizacionalDadosAdicionais unidade = UnidadeOrganizacionalDadosAdicionais.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            this._orgaoCarimbo = unidade.Carimbo;
            this._orgaoCnpj = UnidadeOrganizacionalInfo.Instance.CpfCnpj;
            this._orgaoCodigoInmetro = unidade.InmetroCodigo.ToString();
            this._orgaoEndereco = UnidadeOrganizacionalInfo.Instance.Logradouro;
            this._orgaoNome = UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial;
            this._logoMarca = ParametrosOperacionais.Instance.Logomarca;

            this._orgaoNumeroAnoPortaria = unidade.NumeroAnoPortaria;
            this._orgaoDataValidadePortaria = unidade.DataValidadePortaria;






            // Photo loading is wrapped in a catch-all. Any exception while listing or ordering
            // photos is logged as an event and the rest of the constructor continues; slots filled
            // before the failure keep their data.
            try
            {
                FotosManualList fotosManuais = FotosManualList.Get(inspecao.Id);


                if (fotosManuais.Count > 0)
                {
                    // All photos are looked up under the first photo's SubPasta. Each file path is
                    // this directory plus Nome with no separator added, so the separator has to
                    // come from SubPasta or Nome.
                    string diretorioCompleto = ParametrosOperacionais.Instance.PastaFotosLaudo + "\\" + fotosManuais[0].SubPasta;

                    // Slots follow OrdemAtual, not list position: a photo with OrdemAtual 3 fills
                    // slot 3 even if it comes first. Values outside 1 to 16 are ignored, and when
                    // two photos share an OrdemAtual the later one stays in the slot.
                    foreach (FotoManualChild fotoManual in fotosManuais.OrdenarPorPosicao())
                    {
                        // Each ExisteFoto flag is set to true right after CarregarFoto, even when
                        // that call returned an empty array for an unreadable file.
                        if (fotoManual.OrdemAtual == 1)
                        {
                            this._foto1 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto1 = fotoManual.Descricao;
                            this._existeFoto1 = true;
                        }
                        else if (fotoManual.OrdemAtual == 2)
                        {
                            this._foto2 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto2 = fotoManual.Descricao;
                            this._existeFoto2 = true;
                        }
                        else if (fotoManual.OrdemAtual == 3)
                        {
                            this._foto3 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto3 = fotoManual.Descricao;
                            this._existeFoto3 = true;
                        }
                        else if (fotoManual.OrdemAtual == 4)
                        {
                            this._foto4 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto4 = fotoManual.Descricao;
                            this._existeFoto4 = true;
                        }
                        else if (fotoManual.OrdemAtual == 5)
                        {
                            this._foto5 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto5 = fotoManual.Descricao;
                            this._existeFoto5 = true;
                        }
                        else if (fotoManual.OrdemAtual == 6)
                        {
                            this._foto6 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto6 = fotoManual.Descricao;
                            this._existeFoto6 = true;
                        }
                        else if (fotoManual.OrdemAtual == 7)
                        {
                            this._foto7 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto7 = fotoManual.Descricao;
                            this._existeFoto7 = true;
                        }
                        else if (fotoManual.OrdemAtual == 8)
                        {
                            this._foto8 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto8 = fotoManual.Descricao;
                            this._existeFoto8 = true;
                        }
                        else if (fotoManual.OrdemAtual == 9)
                        {
                            this._foto9 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto9 = fotoManual.Descricao;
                            this._existeFoto9 = true;
                        }
                        else if (fotoManual.OrdemAtual == 10)
                        {
                            this._foto10 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto10 = fotoManual.Descricao;
                            this._existeFoto10 = true;
                        }
                        else if (fotoManual.OrdemAtual == 11)
                        {
                            this._foto11 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto11 = fotoManual.Descricao;
                            this._existeFoto11 = true;
                        }
                        else if (fotoManual.OrdemAtual == 12)
                        {
                            this._foto12 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto12 = fotoManual.Descricao;
                            this._existeFoto12 = true;
                        }
                        else if (fotoManual.OrdemAtual == 13)
                        {
                            this._foto13 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto13 = fotoManual.Descricao;
                            this._existeFoto13 = true;
                        }
                        else if (fotoManual.OrdemAtual == 14)
                        {
                            this._foto14 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto14 = fotoManual.Descricao;
                            this._existeFoto14 = true;
                        }
                        else if (fotoManual.OrdemAtual == 15)
                        {
                            this._foto15 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto15 = fotoManual.Descricao;
                            this._existeFoto15 = true;
                        }
                        else if (fotoManual.OrdemAtual == 16)
                        {
                            this._foto16 = CarregarFoto(diretorioCompleto + fotoManual.Nome);
                            this._descricaoFoto16 = fotoManual.Descricao;
                            this._existeFoto16 = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The event records the formatted failure message with the exception, the
                // FotosAdicionais operation and the version reported for each of the two database
                // connections. Nothing is rethrown.
                Evento.RegistrarEvento(new OtimizaCoreSF.Mensagem(string.Format(SIVWinMensagens.MensagemErro.Foto_FalhaAoOrdenarPosicoes, ex.Message), ex), OperacaoEventoEnum.FotosAdicionais, string.Empty, "SIVWIN", "FotoManualList", string.Empty, string.Empty, DatabaseVersion.GetDatabaseVersion(ModulosTalberia.SivWin, Database.MELMELINConnection).Version, DatabaseVersion.GetDatabaseVersion(ModulosTalberia.Historico, Database.HistoricoConnection).Version);
            }

            // Responsavel and inspetor come from two lookups of the same view with different
            // inspection ids, and only the first row of each is used.
            ResponsavelInspecaoViewListInfo responsaveis = ResponsavelInspecaoViewListInfo.GetById(inspecao.RTLaudoGeralId);
            if (responsaveis.Count > 0)
            {
                this._responsavelNome = responsaveis[0].Nome;
                this._responsavelCarimbo = responsaveis[0].Carimbo;
                this._responsavelCrea = responsaveis[0].Crea;
            }
            ResponsavelInspecaoViewListInfo inspetores = ResponsavelInspecaoViewListInfo.GetById(inspecao.InspetorLaudoGeralId);
            if (inspetores.Count > 0)
            {
                this._inspetorNome = inspetores[0].Nome;
                this._inspetorCarimbo = inspetores[0].Carimbo;
                this._inspetorCrea = inspetores[0].Crea;
            }

            // The mechanised inspection is fetched only when a view row exists, so services
            // without one keep _linhaMecanizada null here.
            if (InspecaoMecanizadaViewListInfo.ObterPorServicoId(servico.Id).Count > 0)
            {
                this._linhaMecanizada = InspecaoMecanizada.Get(servico.Id);
            }
        }

        /// <summary>
        /// Assigns "ND" for exactly the empty string and otherwise the value itself. A null field
        /// is not equal to string.Empty, so null is copied as null: "" gives "ND", "ABC" gives
        /// "ABC", null gives null. Whitespace such as " " is kept as is.
        /// </summary>
        private void ValidateIsEmpty(string field, ref string atribute)
        {
            if (field == string.Empty)
            {
                atribute = "ND";
            }
            else
            {
                atribute = field;
            }
        }

        /// <summary>
        /// Reads a whole file into a byte array sized from FileInfo.Length. Any failure, such as a
        /// missing file or a length above int.MaxValue making Convert.ToInt32 throw, is swallowed,
        /// and an empty array is returned instead of null.
        /// </summary>
        private byte[] CarregarFoto(string path)
        {
            long Length = 0;
            byte[] Buffer = null;
            try
            {
                System.IO.FileInfo oInfo = new System.IO.FileInfo(path);
                Length = oInfo.Length;
                Buffer = new byte[Convert.ToInt32(Length)];
                System.IO.FileStream oFile = null;
                // FileShare.Read lets other readers open the file while it is read here, but not
                // writers.
                oFile = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                oFile.Read(Buffer, 0, Convert.ToInt32(Length));
                oFile.Close();
                return Buffer;
            }
            catch
            {

            }
            // Reached only after an exception. Callers cannot tell a failed read from an empty
            // file, since both give a zero-length array.
            return new byte[] { };
        }

        /// <summary>
        /// True only when the current CSLA principal is in the role "DocLaudoPersonalizadoGet". The
        /// factory and constructor shown do not call it.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("DocLaudoPersonalizadoGet");
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Builds the DataSet, writes only its schema to fileName with WriteXmlSchema, and returns
        /// the DataSet so the caller can use the data without building it again. Like
        /// GetDataSetRepresentation, it may create the mechanised line on the first call.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }

        #endregion

        /// <summary>
        /// Produces a DataSet named LaudoPersonalizadoDataSet with four tables: Laudo from this
        /// object, then ProcedimentoEscopos, DadosCilindros and LinhaMecanizada. It changes the
        /// object's state on its first call when no mechanised line was loaded.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            // Creates InspecaoMecanizada.New(0) when the service had none, so the LinhaMecanizada
            // table is always filled from a non-null object. The new value stays in the field for
            // later calls.
            if(this._linhaMecanizada == null)
            {
                this._linhaMecanizada = InspecaoMecanizada.New(0);
            }

            ObjectAdapter adapter = new ObjectAdapter();
            DataSet ds = new DataSet("LaudoPersonalizadoDataSet");
            // Anything that reads these tables by name depends on these exact strings.
            adapter.Fill(ds, "Laudo", this);
            adapter.Fill(ds, "ProcedimentoEscopos", this._procedimentoEscopo);
            adapter.Fill(ds, "DadosCilindros", this._dadosCilindros);
            adapter.Fill(ds, "LinhaMecanizada", this._linhaMecanizada);
            return ds;
        }

        

        /// <summary>
        /// Declared as a public static field rather than a constant, so code reading it sees
        /// whatever value was last assigned.
        /// </summary>
        public static string GuidLaudosPersonalizados = "F0D9F4A3-E559-49C5-B139-71F19B544F20";
    }
}
