/*
 * Gathers everything a nonconformity report needs about one inspection service into a flat,
 * serializable object of read-only properties plus a few child lists. The private constructor,
 * reached through GetNaoConformidade, reads the service, vehicle characteristics, contacts, gas
 * analysis, GNV, authorizations and mechanized inspection results, switching to SERPRO-specific
 * sources whenever the service type is LaudoSerpro or LaudoAuditoriaSerpro. Most text fields pass
 * through ValidateIsEmpty, so an empty source value is shown as "ND". GetDataSetRepresentation
 * then flattens the object and its lists into DataSet tables through ObjectAdapter, and
 * SaveXmlSchema writes that shape out as an XML schema. New() supplies an empty instance for that
 * schema path, with defaults put in place of its unset lists.
 */
using System;
using System.Collections.Generic;
using SIV.Library.Inspecoes;
using SIV.Library.SERPRO.Caracteristicas;
using SIV.Library.Caracteristicas;
using SIV.Library.AnaliseGases;
using SIV.Library.Servicos;
using System.Data;
using SIV.Library.Observacoes;
using SIV.Library.InspecoesMecanizadas;
using SIV.Library.UnidadeOrganizacionalDados;
using SIV.Library.Processos;
using OtimizaCsla;
using SIV.Library.Gnv;
using SIV.Library.ProcedimentosEscoposServicos;
using SIV.Library.ProcedimentosEscopos;
using SIV.Library.RQA.CheckListInspecoes;
using System.Xml.Serialization;
using System.Data.SqlTypes;
using Otimiza.Utils;
using OtimizaCsla.Data;
using PrincipalLibrary.Contatos;
using SIV.Library.SERPRO.Relatorios.Defeitos;
using SIV.Library.SERPRO.ProcedimentosEscoposServicos;
using SIV.Library.SERPRO.ProcedimentosEscopos;
using SIV.Library.Tabelas.TabelaPortarias;

namespace SIV.Library.Relatorios.NaoConformidades
{
    /// <summary>
    /// All instance state is set once, in the two-argument constructor, and is only read afterwards
    /// through getters, so an instance is a snapshot of the service at the moment it was built.
    /// Being [Serializable] with field initializers for almost every string, an instance made by
    /// New() still has empty strings rather than nulls in most text fields.
    /// </summary>
    [Serializable]
    public class DadosNaoConformidade : DataReport, IDataReport
    {
        #region Declarations

        /// <summary>
        /// Public static and not readonly, so this GUID-formatted string is shared by every
        /// instance and any code can reassign it at run time.
        /// </summary>
        public static string GuidNaoConformidade = "EF96F44A-E8CC-4DCD-9794-14AB61D0650D";

        /// <summary>
        /// Report name kept as a public static string. It is distinct from the "NaoConformidade"
        /// DataSet name used in GetDataSetRepresentation, though the two carry the same text.
        /// </summary>
        public static string Nome = "NaoConformidade";


        private DateTime _dataInicial = DateTime.MinValue;
        private DateTime _dataFinal = DateTime.MaxValue;

        /// <summary>
        /// Kept only so ObterNaoConformidadesRQA can read the inspection Id after the constructor
        /// has started. It must therefore be assigned before that method runs.
        /// </summary>
        private Inspecao _inspecao;

        /// <summary>
        /// Kept so ObterNaoConformidadesRQA can read ProjetoRQAIdentificacao. Like _inspecao, it is
        /// set in the constructor's first lines, ahead of any call that needs it.
        /// </summary>
        private Servico _servico;
        /// <summary>
        /// Holds the service number joined to the year the service was opened, with a slash between
        /// them, for example "123/" followed by the four-digit year.
        /// </summary>
        private string _servicoNumero = string.Empty;
        private string _servicoPlacaNotaFiscalVeiculo = string.Empty;
        private string _servicoPortariaDescricao = string.Empty;
        private string _servicoPortariaRegulamento = string.Empty;
        /// <summary>
        /// The nonconformity items for the report. The constructor fills it from one of three
        /// sources depending on the service type. It stays null on an instance made by New() until
        /// GetDataSetRepresentation replaces it with an empty-id list.
        /// </summary>
        private DadosNaoConformidadeList _naoConformidadeList;
        private DadosDefeitoList _defeitoList;
        /// <summary>
        /// Name of the CSV type, taken from TipoCsvSerproNome for SERPRO services and from
        /// TipoCsvNome for all others.
        /// </summary>
        private string _servicoTipoCsvNome = string.Empty;
        /// <summary>
        /// Display name of the service type. LaudoSerpro is mapped to the LaudoDravolin name here,
        /// while _servicoTipoOriginal keeps the enum name unchanged.
        /// </summary>
        private string _servicoTipo = string.Empty;
        private string _servicoTipoOriginal = string.Empty;
        private string _marcaModelo = string.Empty;

        /// <summary>
        /// Raw chassis from the service record. The characteristic-based chassis, which can be "ND"
        /// or carry a "REM" suffix, is kept separately in _caracteristicaChassiAtual.
        /// </summary>
        private string _chassi = string.Empty;
        private string _combustivel = string.Empty;
        private string _anoFabricacao = string.Empty;
        private string _placa = string.Empty;
        /// <summary>
        /// Formatted CSV number, taken from NumeroCsvSeproFormatado for SERPRO and SERPRO-audit
        /// services and from DravolinCsvNumeroFormatado otherwise.
        /// </summary>
        private string _dravolinCsvNumeroCompleto = string.Empty;
        private string _dravolinCsvDigito = string.Empty;

        private string _servicoObservacoes = string.Empty;

        /// <summary>
        /// Owner contact fields. They are filled only when a contact row exists for ProprietarioId.
        /// When none exists they keep their empty-string initial values rather than "ND", so a
        /// report can tell "no owner" apart from "owner with a blank field".
        /// </summary>
        private string _proprietarioCpfCnpj = string.Empty;
        private string _proprietarioNome = string.Empty;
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
        private string _proprietarioCelularCompleto = string.Empty;
        private string _proprietarioEmail = string.Empty;
        private string _proprietarioCelularDDD = string.Empty;
        private string _proprietarioCelular = string.Empty;
        private string _proprietarioFaxDDD = string.Empty;
        private string _proprietarioFax = string.Empty;
        private string _proprietarioFaxCompleto = string.Empty;

        /// <summary>
        /// Client contact fields. They follow the same rule as the owner block: set only when a
        /// contact row exists for ClienteId, and otherwise left empty.
        /// </summary>
        private string _clienteCpf = string.Empty;
        private string _clienteNome = string.Empty;
        private string _clienteDocumentoTipo = string.Empty;
        private string _clienteDocumentoNumero = string.Empty;
        private string _clienteInscricaoEstadual = string.Empty;
        private string _clienteInscricaoMunicipal = string.Empty;
        private string _clienteCep = string.Empty;
        private string _clienteLogradouro = string.Empty;
        private string _clienteNumero = string.Empty;
        private string _clienteComplemento = string.Empty;
        private string _clienteBairro = string.Empty;
        private string _clienteMunicipio = string.Empty;
        private string _clienteEnderecoCompleto = string.Empty;
        private string _clienteUf = string.Empty;
        private string _clienteTelefoneDDD = string.Empty;
        private string _clienteTelefone = string.Empty;
        private string _clienteTelefoneCompleto = string.Empty;
        private string _clienteCelularCompleto = string.Empty;
        private string _clienteEmail = string.Empty;
        private string _clienteCelularDDD = string.Empty;
        private string _clienteCelular = string.Empty;
        private string _clienteFaxDDD = string.Empty;
        private string _clienteFax = string.Empty;
        private string _clienteFaxCompleto = string.Empty;

        /// <summary>
        /// Driver contact fields. They are filled from CondutorId under the same existence check as
        /// the owner and client blocks.
        /// </summary>
        private string _condutorCpf = string.Empty;
        private string _condutorNome = string.Empty;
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
        private string _condutorCelularCompleto = string.Empty;
        private string _condutorEmail = string.Empty;
        private string _condutorCelularDDD = string.Empty;
        private string _condutorCelular = string.Empty;
        private string _condutorFaxDDD = string.Empty;
        private string _condutorFax = string.Empty;
        private string _condutorFaxCompleto = string.Empty;

        /// <summary>
        /// Current vehicle characteristics, stored as display strings. Numeric values are converted
        /// with ToString, and Cmt, Tara and Pbt use the "N2" format, so their text depends on the
        /// current culture.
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
        /// Name, CPF and CREA of whoever confirmed the inspection, copied directly from the
        /// Inspecao without the "ND" substitution.
        /// </summary>
        private string _inspecaoConfirmadoNome = string.Empty;
        private string _inspecaoConfirmadoCpf = string.Empty;
        private string _inspecaoConfirmadoCrea = string.Empty;
        /// <summary>
        /// Confirmer data for the process. These are filled only when ProcessoViewListInfo.GetPorId
        /// returns at least one row, and otherwise stay empty.
        /// </summary>
        private string _processoConfirmadoNome = string.Empty;
        private string _processoConfirmadoCpf = string.Empty;
        private string _processoConfirmadoCrea = string.Empty;
        
        /// <summary>
        /// Return deadline, set to the service opening time plus 30 days and formatted as
        /// dd/MM/yyyy.
        /// </summary>
        private string _dataLimiteRetornoString = string.Empty;
        private string _dataInicialString = string.Empty;
        private string _referencias = string.Empty;
        
        /// <summary>
        /// Stamp text read from the additional data of the current organizational unit
        /// (UnidadeOrganizacionalInfo.Instance).
        /// </summary>
        private string _carimbo = string.Empty;
        private string _autorizacaoNumero = string.Empty;
        private string _autorizacaoDescricao = string.Empty;
        /// <summary>
        /// Starts at the current time. For a SERPRO service with no prior authorizations, it keeps
        /// this value because the authorization loop never runs.
        /// </summary>
        private DateTime _autorizacaoDataVencimento = Otimiza.InternalDateTime.Now;
        /// <summary>
        /// Starts as an empty array so the getter never returns null on an instance made by New().
        /// The constructor replaces it with the configured logo.
        /// </summary>
        private byte[] _logoMarca = new byte[0];
        /// <summary>
        /// Built up by concatenation. It may start with an audit warning, and each observation is
        /// then appended followed by "\n".
        /// </summary>
        private string _observacoesCsv = string.Empty;
        /// <summary>
        /// Initialized here, so it is non-null even on an instance made by New(). The constructor
        /// only appends to it and never replaces it.
        /// </summary>
        private List<ProcedimentoEscopoLista> _procedimentoEscopo = new List<ProcedimentoEscopoLista>();

        /// <summary>
        /// Gas analysis readings for the liquid fuel and for GNV, at idle and at raised engine
        /// speed. They all stay zero when the service has no gas analysis row.
        /// </summary>
        private decimal _analiseGasesCombustivelMarchaLentaCO;
        private decimal _analiseGasesCombustivelMarchaLentaDL;
        private decimal _analiseGasesCombustivelMarchaLentaHC;
        private int _analiseGasesCombustivelMarchaLentaRPM;

        private decimal _analiseGasesCombustivelMarchaAceleradaCO;
        private decimal _analiseGasesCombustivelMarchaAceleradaDL;
        private decimal _analiseGasesCombustivelMarchaAceleradaHC;
        private int _analiseGasesCombustivelMarchaAceleradaRPM;

        private decimal _analiseGasesGnvMarchaLentaCO;
        private decimal _analiseGasesGnvMarchaLentaDL;
        private decimal _analiseGasesGnvMarchaLentaHC;
        private int _analiseGasesGnvMarchaLentaRPM;

        private decimal _analiseGasesGnvMarchaAceleradaCO;
        private decimal _analiseGasesGnvMarchaAceleradaDL;
        private decimal _analiseGasesGnvMarchaAceleradaHC;
        private int _analiseGasesGnvMarchaAceleradaRPM;

        /// <summary>
        /// GNV kit data. These fields are filled only when a GNV record exists for the service. The
        /// two composite fields are built from the marca/série and identificação/nome pairs after
        /// those pairs are set.
        /// </summary>
        private string _gnvSeloNumero = string.Empty;
        private string _gnvNumeroCertificacaoOutros = string.Empty;
        private string _gnvInstaladorIdentificacao = string.Empty;
        private string _gnvInstaladorNome = string.Empty;
        private string _gnvInstaladorIdentificacaoNome = string.Empty;
        private string _gnvNumeroAtestadoQualidadeString = string.Empty;
        private string _gnvDataProximaRequalificacaoString = string.Empty;
        private string _gnvMarcaRedutor = string.Empty;
        private string _gnvNumeroSerieRedutor = string.Empty;
        private string _gnvMarcaRedutorNumeroSerie = string.Empty;
        private string _gnvCagnNumero = string.Empty;
        private string _gnvCagnNomeEmpresa = string.Empty;
        private string _gnvCagnKit = string.Empty;
        /// <summary>
        /// Cylinder list. It comes from the GNV record when one exists and otherwise straight from
        /// GNVCilindroList.Get by service id, so on a built instance it is set on both paths.
        /// </summary>
        private GNVCilindroList _dadosCilindros;

        private string _orgaoNumeroAnoPortaria = string.Empty;
        /// <summary>
        /// MinValue only on an instance made by New(). The constructor overwrites it with the
        /// portaria validity date of the organizational unit.
        /// </summary>
        private DateTime _orgaoDataValidadePortaria = DateTime.MinValue;

        /// <summary>
        /// Mechanized inspection results. They remain zero or false when the service has no
        /// mechanized inspection row, which makes _inspecaoMecanizadaNumeroEixos 0.
        /// </summary>
        private decimal _inspecaoMecanizadaDesalinhamentoEixo1;
        private decimal _inspecaoMecanizadaDesalinhamentoEixo2;
        private decimal _inspecaoMecanizadaDesequilibrioEixoDianteiro;
        private decimal _inspecaoMecanizadaDesequilibrioEixoTraseiro;
        private decimal _inspecaoMecanizadaEixoDianteiroEsquerdo;
        private decimal _inspecaoMecanizadaEixoDianteiroDireito;
        private decimal _inspecaoMecanizadaEixoTraseiroEsquerdo;
        private decimal _inspecaoMecanizadaEixoTraseiroDireito;
        private decimal _inspecaoMecanizadaDesequilibrioEixo1;
        private decimal _inspecaoMecanizadaDesequilibrioEixo2;
        private decimal _inspecaoMecanizadaDesequilibrioEixo3;
        private decimal _inspecaoMecanizadaDesequilibrioEixo4;
        private decimal _inspecaoMecanizadaDesequilibrioEixo5;
        private decimal _inspecaoMecanizadaEficienciaTotalFrenagem;
        private decimal _inspecaoMecanizadaEficiencia;
        private bool _inspecaoMecanizadaVeiculoPossui2EixosDirecionais;
        private int _inspecaoMecanizadaNumeroEixos;
        /// <summary>
        /// Raw braking efficiency for each axle. The matching properties format these values as
        /// percentages and hide axles beyond _inspecaoMecanizadaNumeroEixos.
        /// </summary>
        private decimal _eficienciaFrenagemEixo1;
        private decimal _eficienciaFrenagemEixo2;
        private decimal _eficienciaFrenagemEixo3;
        private decimal _eficienciaFrenagemEixo4;
        private decimal _eficienciaFrenagemEixo5;
        #endregion

        #region Propriedades

        /// <summary>
        /// Returns the array reference itself, so a caller that writes into it changes the logo
        /// bytes held by this report.
        /// </summary>
        public Byte[] LogoMarca
        {
            get { return this._logoMarca; }
        }

        /// <summary>
        /// Excluded from XML serialization. GetDataSetRepresentation fills this list into its own
        /// "NaoConformidadeItem" table instead.
        /// </summary>
        [XmlIgnore]
        public DadosNaoConformidadeList NaoConformidadeList
        {
            get { return this._naoConformidadeList; }
        }

        /// <summary>
        /// Also excluded from XML serialization. No statement in the shown constructor assigns
        /// _defeitoList, so this getter returns whatever the field holds.
        /// </summary>
        [XmlIgnore]
        public DadosDefeitoList DefeitoList
        {
            get { return this._defeitoList; }
        }

        /// <summary>
        /// Display type name, which reads as LaudoDravolin for LaudoSerpro services.
        /// </summary>
        public string ServicoTipo
        {
            get { return this._servicoTipo; }
        }

        public string ServicoNumero
        {
            get { return this._servicoNumero; }
        }

        /// <summary>
        /// Shows the plate when it passes the seven-character check in the constructor, and
        /// otherwise shows "NF: " followed by the vehicle invoice number. It stays empty when no
        /// characteristic row is found.
        /// </summary>
        public string ServicoPlacaNotaFiscalVeiculo
        {
            get { return this._servicoPlacaNotaFiscalVeiculo; }
        }

        public string ServicoTipoCsvNome
        {
            get { return this._servicoTipoCsvNome; }
        }

        /// <summary>
        /// The unmapped enum name. Use it instead of ServicoTipo whenever LaudoSerpro has to be
        /// told apart from LaudoDravolin.
        /// </summary>
        public string ServicoTipoOriginal
        {
            get { return this._servicoTipoOriginal; }
        }

        public string ServicoPortariaDescricao
        {
            get { return this._servicoPortariaDescricao; }
        }

        public string ServicoPortariaRegulamento
        {
            get { return this._servicoPortariaRegulamento; }
        }

        public string MarcaModelo
        {
            get { return this._marcaModelo; }
        }

        public string Chassi
        {
            get { return this._chassi; }
        }

        public string Combustivel
        {
            get { return this._combustivel; }
        }

        public string AnoFabricacao
        {
            get { return this._anoFabricacao; }
        }

        public string Placa
        {
            get { return this._placa; }
        }

        public string DravolinCsvNumeroCompleto
        {
            get { return this._dravolinCsvNumeroCompleto; }
        }

        public string ServicoObservacoes
        {
            get { return this._servicoObservacoes; }
        }

        public string ProprietarioCpfCnpj
        {
            get { return this._proprietarioCpfCnpj; }
        }

        public string ProprietarioNome
        {
            get { return this._proprietarioNome; }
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

        public string ProprietarioCelularCompleto
        {
            get { return this._proprietarioCelularCompleto; }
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

        public string ClienteCpf
        {
            get { return this._clienteCpf; }
        }

        public string ClienteNome
        {
            get { return this._clienteNome; }
        }

        public string ClienteDocumentoTipo
        {
            get { return this._clienteDocumentoTipo; }
        }

        public string ClienteDocumentoNumero
        {
            get { return this._clienteDocumentoNumero; }
        }

        public string ClienteInscricaoEstadual
        {
            get { return this._clienteInscricaoEstadual; }
        }

        public string ClienteInscricaoMunicipal
        {
            get { return this._clienteInscricaoMunicipal; }
        }

        public string ClienteCep
        {
            get { return this._clienteCep; }
        }

        public string ClienteLogradouro
        {
            get { return this._clienteLogradouro; }
        }

        public string ClienteNumero
        {
            get { return this._clienteNumero; }
        }

        public string ClienteComplemento
        {
            get { return this._clienteComplemento; }
        }

        public string ClienteBairro
        {
            get { return this._clienteBairro; }
        }

        public string ClienteMunicipio
        {
            get { return this._clienteMunicipio; }
        }

        public string ClienteEnderecoCompleto
        {
            get { return this._clienteEnderecoCompleto; }
        }

        public string ClienteUf
        {
            get { return this._clienteUf; }
        }

        public string ClienteTelefoneDDD
        {
            get { return this._clienteTelefoneDDD; }
        }

        public string ClienteTelefone
        {
            get { return this._clienteTelefone; }
        }

        public string ClienteTelefoneCompleto
        {
            get { return this._clienteTelefoneCompleto; }
        }

        public string ClienteCelularCompleto
        {
            get { return this._clienteCelularCompleto; }
        }

        public string ClienteEmail
        {
            get { return this._clienteEmail; }
        }

        public string ClienteCelularDDD
        {
            get { return this._clienteCelularDDD; }
        }

        public string ClienteCelular
        {
            get { return this._clienteCelular; }
        }

        public string ClienteFaxDDD
        {
            get { return this._clienteFaxDDD; }
        }

        public string ClienteFax
        {
            get { return this._clienteFax; }
        }

        public string ClienteFaxCompleto
        {
            get { return this._clienteFaxCompleto; }
        }

        public string CondutorNome
        {
            get { return this._condutorNome; }
        }
        public string CondutorCpf
        {
            get { return this._condutorCpf; }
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

        public string CondutorCelularCompleto
        {
            get { return this._condutorCelularCompleto; }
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
        /// Joins species and type with " / ". When both are empty at the source the result is "ND /
        /// ND", and on an instance made by New() it is just " / ".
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
        /// Swaps a formatted zero for "ND". Because Tara is formatted with "N2", zero becomes
        /// "0,00" only under a culture that uses a comma decimal separator. Under that culture,
        /// 1250.5 reads "1.250,50" and passes through unchanged.
        /// </summary>
        public string CaracteristicaTaraAtualString
        {
            get
            {
                if(_caracteristicaTaraAtualString.Equals("0,00"))
                {
                    return "ND";
                }
                else
                {
                    return this._caracteristicaTaraAtualString;
                }
            }
        }

        /// <summary>
        /// Same rule as the tara getter. A PBT formatted as "0,00" is shown as "ND", and any other
        /// text, including "ND" itself, is returned unchanged.
        /// </summary>
        public string CaracteristicaPbtAtualString
        {
            get
            {
                if (_caracteristicaPbtAtualString.Equals("0,00"))
                {
                    return "ND";
                }
                else
                {
                    return this._caracteristicaPbtAtualString;
                }
            }
        }

        /// <summary>
        /// Same zero-to-"ND" substitution applied to CMT, which is also formatted with "N2" in the
        /// constructor.
        /// </summary>
        public string CaracteristicaCmtAtual
        {
            get
            {
                if (_caracteristicaCmtAtual.Equals("0,00"))
                {
                    return "ND";
                }
                else
                {
                    return this._caracteristicaCmtAtual;
                }
            }
        }

        /// <summary>
        /// Formatting with "{0}" returns the stored text unchanged, and it gives an empty string
        /// rather than null if the field were ever null.
        /// </summary>
        public string CaracteristicaCapacidadePassageirosAtualString
        {
            get
            {
                return string.Format("{0}", _caracteristicaCapacidadePassageirosAtualString);
            }
        }

        public string CaracteristicaCapacidadeCargaAtualString
        {
            get
            {
                return string.Format("{0}", _caracteristicaCapacidadeCargaAtualString);
            }
        }

        public string InspecaoConfirmadoNome
        {
            get { return this._inspecaoConfirmadoNome; }
        }

        public string InspecaoConfirmadoCpf
        {
            get { return this._inspecaoConfirmadoCpf; }
        }

        public string InspecaoConfirmadoCrea
        {
            get { return this._inspecaoConfirmadoCrea; }
        }

        public string ProcessoConfirmadoNome
        {
            get { return this._processoConfirmadoNome; }
        }

        public string ProcessoConfirmadoCpf
        {
            get { return this._processoConfirmadoCpf; }
        }

        public string ProcessoConfirmadoCrea
        {
            get { return this._processoConfirmadoCrea; }
        }

        public string Referencias
        {
            get { return this._referencias; }
        }

        /// <summary>
        /// Already formatted as text, so consumers receive dd/MM/yyyy and never a DateTime.
        /// </summary>
        public string DataLimiteRetorno
        {
            get { return this._dataLimiteRetornoString; }
        }

        public string DataInicialString
        {
            get { return this._dataInicialString; }
        }

        public string Carimbo
        {
            get { return this._carimbo; }
        }

        public string AutorizacaoNumero
        {
            get { return this._autorizacaoNumero; }
        }

        public string AutorizacaoDescricao
        {
            get { return this._autorizacaoDescricao; }
        }

        /// <summary>
        /// Despite the name, this returns a DateTime. For SERPRO services it holds the earliest
        /// validity date among the prior authorizations.
        /// </summary>
        public DateTime AutorizacaoDataVencimentoString
        {
            get { return this._autorizacaoDataVencimento; }
        }

        public string ObservacoesCsv
        {
            get { return this._observacoesCsv; }
        }

        /// <summary>
        /// Returns the live list, so items a caller adds or removes change what
        /// GetDataSetRepresentation puts into the "ProcedimentoEscopos" table.
        /// </summary>
        public List<ProcedimentoEscopoLista> ProcedimentoEscopo
        {
            get { return this._procedimentoEscopo; }
        }

        public decimal AnaliseGasesCombustivelMarchaLentaCO
        {
            get { return _analiseGasesCombustivelMarchaLentaCO; }
        }

        public decimal AnaliseGasesCombustivelMarchaLentaDL
        {
            get { return _analiseGasesCombustivelMarchaLentaDL; }
        }

        public decimal AnaliseGasesCombustivelMarchaLentaHC
        {
            get { return _analiseGasesCombustivelMarchaLentaHC; }
        }

        public int AnaliseGasesCombustivelMarchaLentaRPM
        {
            get { return _analiseGasesCombustivelMarchaLentaRPM; }
        }

        public decimal AnaliseGasesCombustivelMarchaAceleradaCO
        {
            get { return _analiseGasesCombustivelMarchaAceleradaCO; }
        }

        public decimal AnaliseGasesCombustivelMarchaAceleradaDL
        {
            get { return _analiseGasesCombustivelMarchaAceleradaDL; }
        }

        public decimal AnaliseGasesCombustivelMarchaAceleradaHC
        {
            get { return _analiseGasesCombustivelMarchaAceleradaHC; }
        }

        public int AnaliseGasesCombustivelMarchaAceleradaRPM
        {
            get { return _analiseGasesCombustivelMarchaAceleradaRPM; }
        }

        public decimal AnaliseGasesGnvMarchaLentaCO
        {
            get { return _analiseGasesGnvMarchaLentaCO; }
        }

        public decimal AnaliseGasesGnvMarchaLentaDL
        {
            get { return _analiseGasesGnvMarchaLentaDL; }
        }

        public decimal AnaliseGasesGnvMarchaLentaHC
        {
            get { return _analiseGasesGnvMarchaLentaHC; }
        }

        public int AnaliseGasesGnvMarchaLentaRPM
        {
            get { return _analiseGasesGnvMarchaLentaRPM; }
        }

        public decimal AnaliseGasesGnvMarchaAceleradaCO
        {
            get { return _analiseGasesGnvMarchaAceleradaCO; }
        }

        public decimal AnaliseGasesGnvMarchaAceleradaDL
        {
            get { return _analiseGasesGnvMarchaAceleradaDL; }
        }

        public decimal AnaliseGasesGnvMarchaAceleradaHC
        {
            get { return _analiseGasesGnvMarchaAceleradaHC; }
        }

        public int AnaliseGasesGnvMarchaAceleradaRPM
        {
            get { return _analiseGasesGnvMarchaAceleradaRPM; }
        }

        public string GnvSeloNumero
        {
            get { return this._gnvSeloNumero; }
        }

        public string GnvNumeroCertificacaoOutros
        {
            get { return this._gnvNumeroCertificacaoOutros; }
        }

        public string GnvInstaladorIdentificacao
        {
            get { return this._gnvInstaladorIdentificacao; }
        }

        public string GnvInstaladorNome
        {
            get { return this._gnvInstaladorNome; }
        }

        /// <summary>
        /// Identification and installer name joined by " / ". Either part reads "ND" when it was
        /// empty in the GNV record.
        /// </summary>
        public string GnvInstaladorIdentificacaoNome
        {
            get { return this._gnvInstaladorIdentificacaoNome; }
        }

        public string GnvNumeroAtestadoQualidadeString
        {
            get { return this._gnvNumeroAtestadoQualidadeString; }
        }

        public string GnvDataProximaRequalificacaoString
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

        /// <summary>
        /// Reducer brand and serial number joined by " / ". It stays empty when the service has no
        /// GNV record.
        /// </summary>
        public string GnvMarcaRedutorNumeroSerie
        {
            get { return this._gnvMarcaRedutorNumeroSerie; }
        }

        public string GnvCagnNumero
        {
            get { return this._gnvCagnNumero; }
        }

        public string GnvCagnNomeEmpresa
        {
            get { return this._gnvCagnNomeEmpresa; }
        }

        public string GnvCagnKit
        {
            get { return this._gnvCagnKit; }
        }

        /// <summary>
        /// Excluded from XML serialization. It is filled into the "DadosCilindros" table by
        /// GetDataSetRepresentation.
        /// </summary>
        [XmlIgnore]
        public GNVCilindroList DadosCilindros
        {
            get { return this._dadosCilindros; }
        }

        public decimal InspecaoMecanizadaDesalinhamentoEixo1
        {
            get { return _inspecaoMecanizadaDesalinhamentoEixo1; }
        }

        public decimal InspecaoMecanizadaDesalinhamentoEixo2
        {
            get { return _inspecaoMecanizadaDesalinhamentoEixo2; }
        }

        public decimal InspecaoMecanizadaDesequilibrioEixoDianteiro
        {
            get { return _inspecaoMecanizadaDesequilibrioEixoDianteiro; }
        }

        public decimal InspecaoMecanizadaDesequilibrioEixoTraseiro
        {
            get { return _inspecaoMecanizadaDesequilibrioEixoTraseiro; }
        }

        public decimal InspecaoMecanizadaEixoDianteiroEsquerdo
        {
            get { return _inspecaoMecanizadaEixoDianteiroEsquerdo; }
        }

        public decimal InspecaoMecanizadaEixoDianteiroDireito
        {
            get { return _inspecaoMecanizadaEixoDianteiroDireito; }
        }

        public decimal InspecaoMecanizadaEixoTraseiroEsquerdo
        {
            get { return _inspecaoMecanizadaEixoTraseiroEsquerdo; }
        }

        public decimal InspecaoMecanizadaEixoTraseiroDireito
        {
            get { return _inspecaoMecanizadaEixoTraseiroDireito; }
        }

        public decimal InspecaoMecanizadaDesequilibrioEixo1
        {
            get { return _inspecaoMecanizadaDesequilibrioEixo1; }
        }

        public decimal InspecaoMecanizadaDesequilibrioEixo2
        {
            get { return _inspecaoMecanizadaDesequilibrioEixo2; }
        }

        public decimal InspecaoMecanizadaDesequilibrioEixo3
        {
            get { return _inspecaoMecanizadaDesequilibrioEixo3; }
        }

        public decimal InspecaoMecanizadaDesequilibrioEixo4
        {
            get { return _inspecaoMecanizadaDesequilibrioEixo4; }
        }

        public decimal InspecaoMecanizadaDesequilibrioEixo5
        {
            get { return _inspecaoMecanizadaDesequilibrioEixo5; }
        }

        public decimal InspecaoMecanizadaEficienciaTotalFrenagem
        {
            get { return _inspecaoMecanizadaEficienciaTotalFrenagem; }
        }

        public decimal InspecaoMecanizadaEficiencia
        {
            get { return _inspecaoMecanizadaEficiencia; }
        }

        public bool InspecaoMecanizadaVeiculoPossui2EixosDirecionais
        {
            get { return _inspecaoMecanizadaVeiculoPossui2EixosDirecionais; }
        }

        /// <summary>
        /// Controls which per-axle efficiency getters show "NA". With no mechanized inspection it
        /// is 0, so axles 3 to 5 read "NA".
        /// </summary>
        public int InspecaoMecanizadaNumeroEixos
        {
            get { return _inspecaoMecanizadaNumeroEixos; }
        }

        /// <summary>
        /// Always formatted, with no axle-count check. For example 87.456 becomes "87.46%", or
        /// "87,46%" under a comma-decimal culture, and a missing inspection gives "0.00%".
        /// </summary>
        public string EficienciaFrenagemEixo1
        {
            get {                    
                return string.Format("{0:0.00}%", this._eficienciaFrenagemEixo1); }
        }

        /// <summary>
        /// Like axle 1, axle 2 is formatted whatever the axle count, so a service without
        /// mechanized data shows a zero percentage here.
        /// </summary>
        public string EficienciaFrenagemEixo2
        {
            get {
                
                    return string.Format("{0:0.00}%", this._eficienciaFrenagemEixo2);
                
            }
        }

        /// <summary>
        /// Gives "NA" when fewer than 3 axles are recorded. For example, NumeroEixos = 2 gives
        /// "NA", and NumeroEixos = 3 with 91.2 gives "91.20%" (with the separator depending on
        /// culture).
        /// </summary>
        public string EficienciaFrenagemEixo3
        {
            get {
                if(this._inspecaoMecanizadaNumeroEixos < 3)
                {
                    return "NA";
                }
                return string.Format("{0:0.00}%", this._eficienciaFrenagemEixo3); 
            }
        }

        /// <summary>
        /// Shown only when at least 4 axles are recorded, and "NA" otherwise.
        /// </summary>
        public string EficienciaFrenagemEixo4
        {
            get {
                if (this._inspecaoMecanizadaNumeroEixos < 4)
                {
                    return "NA";
                }
                    return string.Format("{0:0.00}%", this._eficienciaFrenagemEixo4); }
        }

        /// <summary>
        /// Shown only for vehicles recorded with 5 or more axles, and "NA" otherwise.
        /// </summary>
        public string EficienciaFrenagemEixo5
        {
            get {
                if (this._inspecaoMecanizadaNumeroEixos < 5)
                {
                    return "NA";
                }
                return string.Format("{0:0.00}%", this._eficienciaFrenagemEixo5); }
        }

        public string OrgaoNumeroAnoPortaria { get { return _orgaoNumeroAnoPortaria; } }
        public DateTime OrgaoDataValidadePortaria { get { return _orgaoDataValidadePortaria; } }
        /// <summary>
        /// Uses the parameterless DateTime.ToString, so both the date format and the time part
        /// follow the current culture.
        /// </summary>
        public string OrgaoDataValidadePortariaString { get { return _orgaoDataValidadePortaria.ToString(); } }
        #endregion

        #region Construtores

        /// <summary>
        /// Builds an instance with no data loaded. Its list fields stay unset until
        /// GetDataSetRepresentation replaces the null ones with defaults, which makes it usable for
        /// producing the report schema.
        /// </summary>
        public static DadosNaoConformidade New()
        {
            return new DadosNaoConformidade();
        }

        /// <summary>
        /// Leaves every field at its initializer value. _naoConformidadeList and _dadosCilindros
        /// are therefore null here, while _procedimentoEscopo is an empty list.
        /// </summary>
        private DadosNaoConformidade() { }
        
        /// <summary>
        /// Loads every report field in one pass. Each section reads its own source by service,
        /// inspection or characteristic id, and the SERPRO check is repeated per section. Any
        /// exception raised by a lookup, including the InvalidOperationException thrown for SERPRO
        /// characteristic failures, ends construction with no instance returned.
        /// </summary>
        private DadosNaoConformidade(Servico servicoInstance, Inspecao inspecaoInstance)
        {
            _inspecao = inspecaoInstance;
            _servico = servicoInstance;
            // Combines the service number string and the year of AberturaDataHora, joined by "/".
            _servicoNumero = servicoInstance.ServicoNumeroString + "/" + servicoInstance.AberturaDataHora.Year.ToString();
            // LaudoSerpro is shown under the LaudoDravolin name. _servicoTipoOriginal below keeps
            // the real enum name for code that needs to tell them apart.
            _servicoTipo = servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro ? TipoServicoEnum.LaudoDravolin.ToString() : servicoInstance.TipoServico.ToString();
            // Stored before any branching, so it always reflects the real TipoServico even when
            // _servicoTipo shows a mapped name.
            _servicoTipoOriginal = servicoInstance.TipoServico.ToString();
            _placa = servicoInstance.Placa;
            _chassi = servicoInstance.Chassi;

            // SERPRO and SERPRO-audit services use the SERPRO-formatted CSV number. Every other
            // type uses the Dravolin-formatted number.
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                _dravolinCsvNumeroCompleto = inspecaoInstance.NumeroCsvSeproFormatado;
            }
            else
            {
                _dravolinCsvNumeroCompleto = inspecaoInstance.DravolinCsvNumeroFormatado;
            }

            // Fuel and manufacture year come from CaracteristicaSerpro for SERPRO types and from
            // Caracteristica for the rest. Both values are copied without "ND" substitution.
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                CaracteristicaSerpro caracteristicaInstancia;

                // If the characteristic lookup fails, construction stops with an exception.
                if (!CaracteristicaSerpro.TryGet(servicoInstance.CaracteristicaAtualSerproId, out caracteristicaInstancia).Sucesso)
                {
                    throw new InvalidOperationException("Não foi possível obter a característica SERPRO do serviço.");
                }

                _combustivel = caracteristicaInstancia.Combustivel;
                _anoFabricacao = caracteristicaInstancia.AnoFabricacao.ToString();
            }
            else
            {
                // For non-SERPRO services, GetCaracteristica is called directly with no success
                // check, so its own behaviour on a missing id decides what happens here.
                Caracteristica caracteristicaInstancia = Caracteristica.GetCaracteristica(servicoInstance.CaracteristicaAtualId);
                _combustivel = caracteristicaInstancia.Combustivel;
                _anoFabricacao = caracteristicaInstancia.AnoFabricacao.ToString();
            }

            _inspecaoConfirmadoCpf = inspecaoInstance.ConfirmadoCpf;
            _inspecaoConfirmadoCrea = inspecaoInstance.ConfirmadoCrea;
            _inspecaoConfirmadoNome = inspecaoInstance.ConfirmadoNome;
            _dataInicialString = inspecaoInstance.AberturaDataHoraString;
            // The deadline counts from the service opening, not the inspection opening. An opening
            // on the 5th of a month leads to a date 30 calendar days later, written dd/MM/yyyy.
            _dataLimiteRetornoString = servicoInstance.AberturaDataHora.AddDays(30).ToString("dd/MM/yyyy");
            _servicoObservacoes = servicoInstance.Observacoes;

            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                _servicoTipoCsvNome = servicoInstance.TipoCsvSerproNome;
            }
            else
            {
                _servicoTipoCsvNome = servicoInstance.TipoCsvNome;
            }

            _servicoPortariaDescricao = servicoInstance.PortariaDescricao;
            // The regulation text comes from the portaria list entry looked up by the service's
            // PortariaId.
            _servicoPortariaRegulamento = SIV.Library.Tabelas.TabelaPortarias.PortariaInfo.GetPortariaListInfo(servicoInstance.PortariaId).Regulamento;

            // Only the first process row is used when more than one is returned.
            ProcessoViewListInfo lista = ProcessoViewListInfo.GetPorId(inspecaoInstance.ProcessoId);

            if (lista.Count > 0)
            {
                ProcessoViewChildInfo processoInstance = lista[0];
                _processoConfirmadoCpf = processoInstance.ConfirmadoCpf;
                _processoConfirmadoCrea = processoInstance.ConfirmadoCrea;
                _processoConfirmadoNome = processoInstance.ConfirmadoNome;
            }

            // Brand/model is fetched from the characteristic view. The SERPRO path checks the
            // lookup's Sucesso flag, and the other path relies on the row count alone.
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                CaracteristicaSerproViewListInfo caracteristicaListaInstance;
                
                // A failed lookup here also stops construction with an exception.
                if (!CaracteristicaSerproViewListInfo.TryGetById(servicoInstance.CaracteristicaAtualSerproId, out caracteristicaListaInstance).Sucesso)
                {
                    throw new InvalidOperationException("Não foi possível obter a característica SERPRO do serviço.");
                }

                if (caracteristicaListaInstance.Count > 0)
                {
                    _marcaModelo = caracteristicaListaInstance[0].MarcaModelo;
                }
            }
            else
            {
                CaracteristicaViewListInfo caracteristicaListInstance =
                    CaracteristicaViewListInfo.GetPorId(servicoInstance.CaracteristicaAtualId);

                if (caracteristicaListInstance.Count > 0)
                {
                    CaracteristicaViewChildInfo caracteristicaInstance = caracteristicaListInstance[0];
                    _marcaModelo = caracteristicaInstance.MarcaModelo;
                }
            }
            

            // Three sources for the nonconformity list: SERPRO and SERPRO-audit services call the
            // list loader with true, RQA services build the list from the checklist, and every
            // other type calls the loader with just the inspection id.
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                _naoConformidadeList = DadosNaoConformidadeList.GetDadosNaoConformidadeList(inspecaoInstance.Id, true);
            }
            else if (servicoInstance.TipoServico != TipoServicoEnum.LaudoRQA && servicoInstance.TipoServico != TipoServicoEnum.LaudoSerpro)
            {
                _naoConformidadeList = DadosNaoConformidadeList.GetDadosNaoConformidadeList(inspecaoInstance.Id);
            }
            else
            {
                // Must run after _inspecao and _servico have been assigned, because the RQA
                // builder reads both fields.
                _naoConformidadeList = this.ObterNaoConformidadesRQA();
            }

            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                // The SERPRO path asks for the scopes with false and also skips any scope flagged
                // EscopoDesistido. Each remaining scope can add several procedure rows.
                foreach (ProcedimentoEscopoServicoSerproViewChildInfo procEscoposInstance in ProcedimentoEscopoServicoSerproViewListInfo.ObterPorServicoId(servicoInstance.Id, false))
                {
                    if (!procEscoposInstance.EscopoDesistido)
                    {
                        foreach (ProcedimentoEscopoSerproViewChildInfo procEscopoInstance in ProcedimentoEscopoSerproViewListInfo.GetById(procEscoposInstance.ProcedimentoEscopoId))
                        {
                            ProcedimentoEscopoLista peLista = new ProcedimentoEscopoLista();
                            peLista.EscopoDravolinDescricao = procEscopoInstance.EscopoDravolinNome;
                            peLista.EscopoInmetroDescricao = procEscopoInstance.EscopoInmetroNome;
                            peLista.EscopoMELMELINDescricao = procEscopoInstance.EscopoMELMELINDescricao;
                            peLista.ProcedimentoDescricao = procEscopoInstance.Procedimentos;

                            _procedimentoEscopo.Add(peLista);
                        }
                    }
                }
            }
            else
            {
                // The non-SERPRO path has no withdrawn-scope filter. Every procedure row of every
                // scope linked to the service is appended in order.
                foreach (ProcedimentoEscopoServicoViewChildInfo procEscoposInstance in ProcedimentoEscopoServicoViewListInfo.ObterPorServicoId(servicoInstance.Id))
                {
                    foreach (ProcedimentoEscopoViewChildInfo procEscopoInstance in ProcedimentoEscopoViewListInfo.ObterPorProcedimentoEscopoId(procEscoposInstance.ProcedimentoEscopoId))
                    {
                        ProcedimentoEscopoLista peLista = new ProcedimentoEscopoLista();
                        peLista.EscopoDravolinDescricao = procEscopoInstance.EscopoDravolinNome;
                        peLista.EscopoInmetroDescricao = procEscopoInstance.EscopoInmetroNome;
                        peLista.EscopoMELMELINDescricao = procEscopoInstance.EscopoMELMELINDescricao;
                        peLista.ProcedimentoDescricao = procEscopoInstance.Procedimentos;

                        _procedimentoEscopo.Add(peLista);
                    }
                }
            }

            #region Contatos
            // The view list serves only as an existence check. The full Contato is then loaded by
            // the same id to read its fields.
            PrincipalLibrary.Contatos.ContatoViewListInfo proprietarioLista = PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(servicoInstance.ProprietarioId);

            if (proprietarioLista.Count > 0)
            {
                Contato proprietarioInstance = Contato.Get(servicoInstance.ProprietarioId);
                _proprietarioCpfCnpj = proprietarioInstance.CpfCnpj;
                _proprietarioNome = proprietarioInstance.NomeRazaoSocial;
                ValidateIsEmpty(proprietarioInstance.TelefoneCompleto1, ref _proprietarioCelular);
                ValidateIsEmpty(proprietarioInstance.Bairro, ref _proprietarioBairro);
                ValidateIsEmpty(proprietarioInstance.Logradouro, ref _proprietarioLogradouro);
                ValidateIsEmpty(proprietarioInstance.Municipio, ref _proprietarioMunicipio);
                ValidateIsEmpty(proprietarioInstance.Numero, ref _proprietarioNumero);
                ValidateIsEmpty(proprietarioInstance.Telefone1, ref _proprietarioTelefone);
                ValidateIsEmpty(proprietarioInstance.Telefone1DDD, ref _proprietarioTelefoneDDD);
                ValidateIsEmpty(proprietarioInstance.TelefoneCompleto1, ref _proprietarioTelefoneCompleto);
                ValidateIsEmpty(proprietarioInstance.UF, ref _proprietarioUf);
                ValidateIsEmpty(proprietarioInstance.Cep, ref _proprietarioCep);
                ValidateIsEmpty(proprietarioInstance.Telefone2, ref _proprietarioCelular);
                ValidateIsEmpty(proprietarioInstance.Telefone2DDD, ref _proprietarioCelularDDD);
                ValidateIsEmpty(proprietarioInstance.CelularCompleto, ref _proprietarioCelularCompleto);
                ValidateIsEmpty(proprietarioInstance.Telefone3DDD, ref _proprietarioFaxDDD);
                ValidateIsEmpty(proprietarioInstance.Telefone3, ref _proprietarioFax);
                ValidateIsEmpty(proprietarioInstance.FaxCompleto, ref _proprietarioFaxCompleto);
                ValidateIsEmpty(proprietarioInstance.Email, ref _proprietarioEmail);
                ValidateIsEmpty(proprietarioInstance.DocumentoNumero, ref _proprietarioDocumentoNumero);
                ValidateIsEmpty(proprietarioInstance.DocumentoTipo, ref _proprietarioDocumentoTipo);
                ValidateIsEmpty(proprietarioInstance.Complemento, ref _proprietarioComplemento);
            }

            // Client data is read the same way, with an existence check first and then a full
            // load. The name and CPF/CNPJ are copied as-is, and the other fields go through the
            // "ND" substitution.
            PrincipalLibrary.Contatos.ContatoViewListInfo clienteLista = PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(servicoInstance.ClienteId);

            if (clienteLista.Count > 0)
            {
                Contato clienteInstance = Contato.Get(servicoInstance.ClienteId);
                _clienteNome = clienteInstance.NomeRazaoSocial;
                _clienteCpf = clienteInstance.CpfCnpj;
                ValidateIsEmpty(clienteInstance.Bairro, ref _clienteBairro);
                ValidateIsEmpty(clienteInstance.Logradouro, ref _clienteLogradouro);
                ValidateIsEmpty(clienteInstance.Municipio, ref _clienteMunicipio);
                ValidateIsEmpty(clienteInstance.Numero, ref _clienteNumero);
                ValidateIsEmpty(clienteInstance.Telefone1, ref _clienteTelefone);
                ValidateIsEmpty(clienteInstance.Telefone1DDD, ref _clienteTelefoneDDD);
                ValidateIsEmpty(clienteInstance.TelefoneCompleto1, ref _clienteTelefoneCompleto);
                ValidateIsEmpty(clienteInstance.UF, ref _clienteUf);
                ValidateIsEmpty(clienteInstance.Cep, ref _clienteCep);
                ValidateIsEmpty(clienteInstance.Telefone2, ref _clienteCelular);
                ValidateIsEmpty(clienteInstance.Telefone2DDD, ref _clienteCelularDDD);
                ValidateIsEmpty(clienteInstance.CelularCompleto, ref _clienteCelularCompleto);
                ValidateIsEmpty(clienteInstance.Telefone3DDD, ref _clienteFaxDDD);
                ValidateIsEmpty(clienteInstance.Telefone3, ref _clienteFax);
                ValidateIsEmpty(clienteInstance.FaxCompleto, ref _clienteFaxCompleto);
                ValidateIsEmpty(clienteInstance.Email, ref _clienteEmail);
                ValidateIsEmpty(clienteInstance.DocumentoNumero, ref _clienteDocumentoNumero);
                ValidateIsEmpty(clienteInstance.DocumentoTipo, ref _clienteDocumentoTipo);
                ValidateIsEmpty(clienteInstance.Complemento, ref _clienteComplemento);
            }

            // Driver data follows the same two-step pattern, keyed by CondutorId.
            PrincipalLibrary.Contatos.ContatoViewListInfo condutorLista = PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(servicoInstance.CondutorId);

            if (condutorLista.Count > 0)
            {
                Contato condutorInstance = Contato.Get(servicoInstance.CondutorId);
                _condutorNome = condutorInstance.NomeRazaoSocial;
                _condutorCpf = condutorInstance.CpfCnpj;
                ValidateIsEmpty(condutorInstance.Bairro, ref _condutorBairro);
                ValidateIsEmpty(condutorInstance.Logradouro, ref _condutorLogradouro);
                ValidateIsEmpty(condutorInstance.Municipio, ref _condutorMunicipio);
                ValidateIsEmpty(condutorInstance.Numero, ref _condutorNumero);
                ValidateIsEmpty(condutorInstance.Telefone1, ref _condutorTelefone);
                ValidateIsEmpty(condutorInstance.Telefone1DDD, ref _condutorTelefoneDDD);
                ValidateIsEmpty(condutorInstance.TelefoneCompleto1, ref _condutorTelefoneCompleto);
                ValidateIsEmpty(condutorInstance.UF, ref _condutorUf);
                ValidateIsEmpty(condutorInstance.Cep, ref _condutorCep);
                ValidateIsEmpty(condutorInstance.Telefone2, ref _condutorCelular);
                ValidateIsEmpty(condutorInstance.Telefone2DDD, ref _condutorCelularDDD);
                ValidateIsEmpty(condutorInstance.CelularCompleto, ref _condutorCelularCompleto);
                ValidateIsEmpty(condutorInstance.Telefone3DDD, ref _condutorFaxDDD);
                ValidateIsEmpty(condutorInstance.Telefone3, ref _condutorFax);
                ValidateIsEmpty(condutorInstance.FaxCompleto, ref _condutorFaxCompleto);
                ValidateIsEmpty(condutorInstance.Email, ref _condutorEmail);
                ValidateIsEmpty(condutorInstance.DocumentoNumero, ref _condutorDocumentoNumero);
                ValidateIsEmpty(condutorInstance.DocumentoTipo, ref _condutorDocumentoTipo);
                ValidateIsEmpty(condutorInstance.Complemento, ref _condutorComplemento);
            }
            #endregion

            // The SERPRO characteristic view is looked up again here, independently of the earlier
            // brand/model lookup. A service whose lookup succeeds but returns no rows leaves every
            // characteristic field empty.
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                CaracteristicaSerproViewListInfo caracteristicaListaInstance;

                // A failed lookup at this point stops construction with an exception.
                if (!CaracteristicaSerproViewListInfo.TryGetById(servicoInstance.CaracteristicaAtualSerproId, out caracteristicaListaInstance).Sucesso)
                {
                    throw new InvalidOperationException("Não foi possível obter a característica SERPRO do serviço.");
                }

                if (caracteristicaListaInstance.Count > 0)
                {
                    // A plate is shown only if it is not blank after RemoveMask and its raw length
                    // is exactly 7. Anything else, such as a blank plate, shows "NF: " followed by
                    // the invoice number of the first characteristic row.
                    if (string.IsNullOrEmpty(Otimiza.MaskedString.RemoveMask(servicoInstance.Placa)) || servicoInstance.Placa.Length != 7)
                    {
                        _servicoPlacaNotaFiscalVeiculo = string.Format("NF: {0}", caracteristicaListaInstance[0].NotaFiscalVeiculoNumero.ToString());   
                    }
                    else
                    {
                        ValidateIsEmpty(servicoInstance.Placa, ref _servicoPlacaNotaFiscalVeiculo);
                    }

                    ValidateIsEmpty(caracteristicaListaInstance[0].Chassi, ref _caracteristicaChassiAtual);

                    // A non-empty chassis with ChassiTipoRemarcacao equal to 1 gets "REM" appended
                    // directly, so "X123" becomes "X123REM". An empty chassis has already become
                    // "ND" and gets no suffix.
                    if (caracteristicaListaInstance[0].Chassi != string.Empty && caracteristicaListaInstance[0].ChassiTipoRemarcacao == 1)
                        _caracteristicaChassiAtual += "REM";

                    ValidateIsEmpty(caracteristicaListaInstance[0].EspecieVeiculo, ref _caracteristicaEspecieAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].TipoVeiculo, ref _caracteristicaTipoVeiculoAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Combustivel, ref _caracteristicaCombustivelAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Carrocaria, ref _caracteristicaCarrocariaAtual);
                    // Numeric values turned into strings are never empty, so these fields never
                    // become "ND". A zero capacity is therefore shown as "0".
                    ValidateIsEmpty(caracteristicaListaInstance[0].CapacidadePassageiros.ToString(), ref _caracteristicaCapacidadePassageirosAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].CapacidadeCarga.ToString(), ref _caracteristicaCapacidadeCargaAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Cilindradas.ToString(), ref _caracteristicaCilindradasAtualString);
                    // The "N2" format is what produces the "0,00" text that the Cmt, Tara and Pbt
                    // getters later replace with "ND".
                    ValidateIsEmpty(caracteristicaListaInstance[0].Cmt.ToString("N2"), ref _caracteristicaCmtAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Tara.ToString("N2"), ref _caracteristicaTaraAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Cor, ref _caracteristicaCorAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].MarcaModelo, ref _caracteristicaMarcaModeloAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Potencia.ToString(), ref _caracteristicaPotenciaAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Pbt.ToString("N2") , ref _caracteristicaPbtAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].AnoFabricacao.ToString(), ref _caracteristicaAnoFabricacaoStringAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].AnoModelo.ToString(), ref _caracteristicaAnoModeloAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Renavam, ref _caracteristicaRenavamAtual);
                }
            }
            else
            {
                // Non-SERPRO services apply the same field mapping to the ordinary characteristic
                // view, with no Sucesso check.
                CaracteristicaViewListInfo caracteristicaListaInstance =
                    CaracteristicaViewListInfo.GetPorId(servicoInstance.CaracteristicaAtualId);

                if (caracteristicaListaInstance.Count > 0)
                {
                    if (string.IsNullOrEmpty(Otimiza.MaskedString.RemoveMask(servicoInstance.Placa)) || servicoInstance.Placa.Length != 7)
                    {
                        _servicoPlacaNotaFiscalVeiculo =
                            string.Format("NF: {0}", caracteristicaListaInstance[0].NotaFiscalVeiculoNumero.ToString());
                    }
                    else
                    {
                        ValidateIsEmpty(servicoInstance.Placa, ref _servicoPlacaNotaFiscalVeiculo);
                    }

                    ValidateIsEmpty(caracteristicaListaInstance[0].Chassi, ref _caracteristicaChassiAtual);

                    if (caracteristicaListaInstance[0].Chassi != string.Empty && caracteristicaListaInstance[0].ChassiTipoRemarcacao == 1)
                        _caracteristicaChassiAtual += "REM";

                    ValidateIsEmpty(caracteristicaListaInstance[0].EspecieVeiculo, ref _caracteristicaEspecieAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].TipoVeiculo, ref _caracteristicaTipoVeiculoAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Combustivel, ref _caracteristicaCombustivelAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Carrocaria, ref _caracteristicaCarrocariaAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].CapacidadePassageiros.ToString(), ref _caracteristicaCapacidadePassageirosAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].CapacidadeCarga.ToString(), ref _caracteristicaCapacidadeCargaAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Cilindradas.ToString(), ref _caracteristicaCilindradasAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Cmt.ToString("N2"), ref _caracteristicaCmtAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Tara.ToString("N2"), ref _caracteristicaTaraAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Cor, ref _caracteristicaCorAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].MarcaModelo, ref _caracteristicaMarcaModeloAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Potencia.ToString(), ref _caracteristicaPotenciaAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Pbt.ToString("N2"), ref _caracteristicaPbtAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].AnoFabricacao.ToString(), ref _caracteristicaAnoFabricacaoStringAtual);
                    ValidateIsEmpty(caracteristicaListaInstance[0].AnoModelo.ToString(), ref _caracteristicaAnoModeloAtualString);
                    ValidateIsEmpty(caracteristicaListaInstance[0].Renavam, ref _caracteristicaRenavamAtual);
                }
            }

            // Only the first gas analysis row is used. With none, all sixteen readings keep their
            // zero defaults.
            AnaliseGasesViewListInfo analiseGasesListInstance = AnaliseGasesViewListInfo.GetPorServicoId(servicoInstance.Id);

            if (analiseGasesListInstance.Count > 0)
            {
                AnaliseGasesViewChildInfo analiseGasesInstance = analiseGasesListInstance[0];

                _analiseGasesCombustivelMarchaLentaCO = analiseGasesInstance.CombustivelMarchaLentaCO;
                _analiseGasesCombustivelMarchaLentaDL = analiseGasesInstance.CombustivelMarchaLentaDL;
                _analiseGasesCombustivelMarchaLentaHC = analiseGasesInstance.CombustivelMarchaLentaHC;
                _analiseGasesCombustivelMarchaLentaRPM = analiseGasesInstance.CombustivelMarchaLentaRPM;
                _analiseGasesCombustivelMarchaAceleradaCO = analiseGasesInstance.CombustivelMarchaAceleradaCO;
                _analiseGasesCombustivelMarchaAceleradaDL = analiseGasesInstance.CombustivelMarchaAceleradaDL;
                _analiseGasesCombustivelMarchaAceleradaHC = analiseGasesInstance.CombustivelMarchaAceleradaHC;
                _analiseGasesCombustivelMarchaAceleradaRPM = analiseGasesInstance.CombustivelMarchaAceleradaRPM;
                _analiseGasesGnvMarchaLentaCO = analiseGasesInstance.GnvMarchaLentaCO;
                _analiseGasesGnvMarchaLentaDL = analiseGasesInstance.GnvMarchaLentaDL;
                _analiseGasesGnvMarchaLentaHC = analiseGasesInstance.GnvMarchaLentaHC;
                _analiseGasesGnvMarchaLentaRPM = analiseGasesInstance.GnvMarchaLentaRPM;
                _analiseGasesGnvMarchaAceleradaCO = analiseGasesInstance.GnvMarchaAceleradaCO;
                _analiseGasesGnvMarchaAceleradaDL = analiseGasesInstance.GnvMarchaAceleradaDL;
                _analiseGasesGnvMarchaAceleradaHC = analiseGasesInstance.GnvMarchaAceleradaHC;
                _analiseGasesGnvMarchaAceleradaRPM = analiseGasesInstance.GnvMarchaAceleradaRPM;
            }

            // The view list only decides whether a GNV record exists. When it does, GNV.GetGNV
            // loads the full record and its cylinders.
            GNVViewListInfo lista2 = GNVViewListInfo.GetPorServicoId(servicoInstance.Id);
            GNV gnvInstance = null;
            
            if (lista2.Count > 0)
            {
                gnvInstance = GNV.GetGNV(servicoInstance.Id);
                ValidateIsEmpty(gnvInstance.RedutorMarca, ref _gnvMarcaRedutor);
                ValidateIsEmpty(gnvInstance.RedutorNumeroSerie, ref _gnvNumeroSerieRedutor);
                ValidateIsEmpty(gnvInstance.SeloNumero, ref _gnvSeloNumero);
                ValidateIsEmpty(gnvInstance.InstaladorIdentificacao, ref _gnvInstaladorIdentificacao);
                ValidateIsEmpty(gnvInstance.NumeroCertificacaoOutros, ref _gnvNumeroCertificacaoOutros);
                // The attestation number is converted to text first, so it is never empty and
                // cannot turn into "ND".
                ValidateIsEmpty(gnvInstance.NumeroAtestadoQualidade.ToString(), ref _gnvNumeroAtestadoQualidadeString);
                ValidateIsEmpty(gnvInstance.InstaladorNome, ref _gnvInstaladorNome);
                ValidateIsEmpty(gnvInstance.CagnNumero, ref _gnvCagnNumero);
                ValidateIsEmpty(gnvInstance.CagnNomeKit, ref _gnvCagnKit);
                ValidateIsEmpty(gnvInstance.CagnNomeEmpresa, ref _gnvCagnNomeEmpresa);

                // Built after the substitutions above, so an empty brand and an empty serial give
                // "ND / ND".
                _gnvMarcaRedutorNumeroSerie = string.Format("{0} / {1}", _gnvMarcaRedutor, _gnvNumeroSerieRedutor);
                _gnvInstaladorIdentificacaoNome = string.Format("{0} / {1}", _gnvInstaladorIdentificacao, _gnvInstaladorNome);
                _dadosCilindros = gnvInstance.Cilindros;
            }
            else
            {
                // Without a GNV record, cylinders are still loaded directly by service id, so
                // DadosCilindros is set on this path as well.
                _dadosCilindros = GNVCilindroList.Get(servicoInstance.Id);

            }

            // Audit-flow services, both regular and SERPRO, put this invalidity notice ahead of
            // any observations.
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoria || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                _observacoesCsv += "ESTE DOCUMENTO FOI EMITIDO UTILIZANDO O FLUXO DE AUDITORIA/TREINAMENTO E NÃO É VÁLIDO";
            }

            // Every observation is appended with a trailing "\n", so the text ends with a newline
            // whenever at least one observation exists.
            foreach (ObservacaoChild observacao in ObservacaoList.Get(servicoInstance.Id))
            {
                _observacoesCsv += observacao.Descricao + "\n";
            }

            // Read through the singleton of the current organizational unit, not the service, so
            // the stamp and portaria data reflect whichever unit is running the code.
            UnidadeOrganizacionalDadosAdicionais unidadeOrganizacionalDados =
                    UnidadeOrganizacionalDadosAdicionais.Get(UnidadeOrganizacionalInfo.Instance.Id);
            
            _carimbo = unidadeOrganizacionalDados.Carimbo;
            
            //SERPRO
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                AutorizacaoPreviaSerproViewListInfo autorizacoesLista;
                // Prior authorizations are used only when the lookup's Sucesso flag is set and
                // rows exist. Otherwise number and description stay empty and the due date keeps
                // its construction-time value.
                if (AutorizacaoPreviaSerproViewListInfo.TryGetByServicoId(servicoInstance.Id, true, out autorizacoesLista).Sucesso)
                {
                    if(autorizacoesLista.Count > 0)
                    {
                        // Starts from the first row so that the loop below can keep the earliest
                        // validity date.
                        _autorizacaoDataVencimento = autorizacoesLista[0].ValidadeAutorizacao;
                        foreach (AutorizacaoPreviaSerproViewChildInfo autorizacao in autorizacoesLista)
                        {
                            _autorizacaoNumero += string.Format("{0}\r\n", autorizacao.NumeroAutorizacao);
                            _autorizacaoDescricao += string.Format("{0}\r\n", autorizacao.AlteracaoDescricao);
                            // Keeps the smaller date. With validities on the 10th and the 3rd of
                            // one month, the field ends on the 3rd whatever the row order.
                            _autorizacaoDataVencimento = _autorizacaoDataVencimento > autorizacao.ValidadeAutorizacao ? autorizacao.ValidadeAutorizacao : _autorizacaoDataVencimento;
                        }
                        // Each authorization added "\r\n", so Trim removes only the final
                        // separator and the inner ones still split the entries into lines. For
                        // example, "A1\r\nA2\r\n" becomes "A1\r\nA2".
                        _autorizacaoNumero = _autorizacaoNumero.Trim();
                        _autorizacaoDescricao = _autorizacaoDescricao.Trim();
                    }
                }
            }
            else
            {
                // Non-SERPRO services carry a single authorization directly on the service record.
                _autorizacaoNumero = servicoInstance.AutorizacaoNumero.ToString();
                _autorizacaoDescricao = servicoInstance.AutorizacaoDescricao;
                _autorizacaoDataVencimento = servicoInstance.AutorizacaoDataVencimento;
            }

            // The logo comes from the operational parameters singleton and replaces the empty
            // default array.
            _logoMarca = SIV.Library.Parametros.ParametrosOperacionais.Instance.Logomarca;
            _orgaoNumeroAnoPortaria = unidadeOrganizacionalDados.NumeroAnoPortaria;
            _orgaoDataValidadePortaria = unidadeOrganizacionalDados.DataValidadePortaria;

            // Only the first mechanized inspection row is used. Its NumeroEixos controls the "NA"
            // output of the axle 3 to 5 efficiency getters.
            InspecaoMecanizadaViewListInfo lista3 = InspecaoMecanizadaViewListInfo.ObterPorServicoId(servicoInstance.Id);
            
            if (lista3.Count > 0)
            {
                _inspecaoMecanizadaDesalinhamentoEixo1 = lista3[0].DesalinhamentoEixo1;
                _inspecaoMecanizadaDesalinhamentoEixo2 = lista3[0].DesalinhamentoEixo2;
                _inspecaoMecanizadaDesequilibrioEixoDianteiro = lista3[0].DesequilibrioEixoDianteiro;
                _inspecaoMecanizadaDesequilibrioEixoTraseiro = lista3[0].DesequilibrioEixoTraseiro;
                _inspecaoMecanizadaEixoDianteiroEsquerdo = lista3[0].EixoDianteiroEsquerdo;
                _inspecaoMecanizadaEixoDianteiroDireito = lista3[0].EixoDianteiroDireito;
                _inspecaoMecanizadaEixoTraseiroEsquerdo = lista3[0].EixoTraseiroEsquerdo;
                _inspecaoMecanizadaEixoTraseiroDireito = lista3[0].EixoTraseiroDireito;
                _inspecaoMecanizadaDesequilibrioEixo1 = lista3[0].DesequilibrioEixo1;
                _inspecaoMecanizadaDesequilibrioEixo2 = lista3[0].DesequilibrioEixo2;
                _inspecaoMecanizadaDesequilibrioEixo3 = lista3[0].DesequilibrioEixo3;
                _inspecaoMecanizadaDesequilibrioEixo4 = lista3[0].DesequilibrioEixo4;
                _inspecaoMecanizadaDesequilibrioEixo5 = lista3[0].DesequilibrioEixo5;
                _inspecaoMecanizadaEficienciaTotalFrenagem = lista3[0].EficienciaTotalFrenagem;
                _inspecaoMecanizadaEficiencia = lista3[0].Eficiencia;
                _inspecaoMecanizadaNumeroEixos = lista3[0].NumeroEixos;
                _inspecaoMecanizadaVeiculoPossui2EixosDirecionais = lista3[0].VeiculoPossui2EixosDirecionais;
                _eficienciaFrenagemEixo1 = lista3[0].EficienciaFrenagemEixo1;
                _eficienciaFrenagemEixo2 = lista3[0].EficienciaFrenagemEixo2;
                _eficienciaFrenagemEixo3 = lista3[0].EficienciaFrenagemEixo3;
                _eficienciaFrenagemEixo4 = lista3[0].EficienciaFrenagemEixo4;
                _eficienciaFrenagemEixo5 = lista3[0].EficienciaFrenagemEixo5;
            }
        }

        /// <summary>
        /// An exact empty string becomes "ND", and any other value, including whitespace, is copied
        /// as is. Because the test is equality with string.Empty, a null input takes the else
        /// branch and is stored as null.
        /// </summary>
        private void ValidateIsEmpty(string field, ref string _atribute)
        {
            if (field == string.Empty)
            {
                _atribute = "ND";
            }
            else
            {
                _atribute = field;
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// The public way to build a filled report. Everything is loaded eagerly by the private
        /// constructor, so every database read happens during this call.
        /// </summary>
        public static DadosNaoConformidade GetNaoConformidade(Servico servicoInstance, Inspecao inspecaoInstance)
        {
            return new DadosNaoConformidade(servicoInstance, inspecaoInstance);   
        }

        /// <summary>
        /// Builds nonconformity items from the RQA checklist for the inspection and project. Level
        /// 1 and level 2 rows provide group descriptions, and any deeper row with Condicao "R"
        /// becomes an item carrying both ancestor codes and descriptions.
        /// </summary>
        private DadosNaoConformidadeList ObterNaoConformidadesRQA()
        {
            DadosNaoConformidadeList ncrList = new DadosNaoConformidadeList();

            // Map checklist codes to descriptions for the first two levels. Rows are handled in
            // the order the list returns them, so a group row has to come before its items for its
            // description to be found.
            Dictionary<string, string> dictNivelDescricao1 = new Dictionary<string, string>();
            Dictionary<string, string> dictNivelDescricao2 = new Dictionary<string, string>();

            foreach (RQACheckListInspecaoChild instance in RQACheckListInspecaoList.Get(this._inspecao.Id, this._servico.ProjetoRQAIdentificacao))
            {
                if (instance.Nivel == 1)
                {
                    // On a duplicate code only the first description is kept, which avoids the
                    // exception Dictionary.Add throws for an existing key.
                    if (!dictNivelDescricao1.ContainsKey(instance.Codigo))
                    {
                        dictNivelDescricao1.Add(instance.Codigo, instance.Descricao);
                    }
                }
                else if (instance.Nivel == 2)
                {
                    if (!dictNivelDescricao2.ContainsKey(instance.Codigo))
                    {
                        dictNivelDescricao2.Add(instance.Codigo, instance.Descricao);
                    }
                }
                else if (instance.Condicao == "R")
                {
                    // The item code must contain at least one dot, since index 1 is read. "3.2.5"
                    // gives level-1 code "3" and level-2 code "3.2", and further segments are
                    // ignored.
                    string[] codigoNcrSplit = instance.Codigo.Split('.');
                    string codigoNivel1 = codigoNcrSplit[0];
                    string codigoNivel2 = codigoNcrSplit[0] + "." + codigoNcrSplit[1];

                    string descricaoNivel1 = string.Empty;
                    // When the code is missing from the map, TryGetValue sets the out value to
                    // null, replacing the initial empty string.
                    dictNivelDescricao1.TryGetValue(codigoNivel1, out descricaoNivel1);

                    string descricaoNivel2 = string.Empty;
                    dictNivelDescricao2.TryGetValue(codigoNivel2, out descricaoNivel2);

                    // Created with id 0. The remaining arguments are the level-1 code and
                    // description, the level-2 code and description, and then the item's own code,
                    // description and additional description.
                    DadosNaoConformidadeChild ncrChild = new DadosNaoConformidadeChild(0, 
                                                                                        codigoNivel1, descricaoNivel1, codigoNivel2, descricaoNivel2,
                                                                                        instance.Codigo, instance.Descricao, instance.DescricaoAdicional);

                    // Items are added in checklist order, so the report lists them in the same
                    // order the checklist returned them.
                    ncrList.InserirNovo(ncrChild);
                }
            }

            return ncrList;
        }
        #endregion

        #region IDataReport Members

        /// <summary>
        /// Builds the DataSet and writes its XML schema to the given file path. An instance made by
        /// New() is enough, since GetDataSetRepresentation supplies default lists.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet dataSet = GetDataSetRepresentation();
            dataSet.WriteXmlSchema(fileName);
            return dataSet;
        }

        /// <summary>
        /// Replaces missing lists with loader results for id 0 or an empty list, so the DataSet
        /// always has all four tables. ObjectAdapter then gets a non-null source for each table.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {

            if (_naoConformidadeList == null)
            {
                _naoConformidadeList = DadosNaoConformidadeList.GetDadosNaoConformidadeList(0);
            }
            if (_dadosCilindros == null)
            {
                _dadosCilindros = GNVCilindroList.Get(0);
            }

            if (_procedimentoEscopo == null)
            {
                _procedimentoEscopo = new List<ProcedimentoEscopoLista>();
            }

            // Fills one table per source: this object's properties, the nonconformity items, the
            // procedure scopes and the cylinders. The table names are what report layouts bind to.
            ObjectAdapter objectAdapter = new ObjectAdapter();
            DataSet dataSet = new DataSet("NaoConformidade");
            // Fills a table named "NaoConformidadeDataSet" from this object's own public
            // properties. Members marked XmlIgnore are lists that get their own tables below.
            objectAdapter.Fill(dataSet, "NaoConformidadeDataSet", this);
            objectAdapter.Fill(dataSet, "NaoConformidadeItem", this._naoConformidadeList);
            objectAdapter.Fill(dataSet, "ProcedimentoEscopos", this._procedimentoEscopo);
            objectAdapter.Fill(dataSet, "DadosCilindros", this._dadosCilindros);

            return dataSet;
        }

        #endregion

        #region Métodos ADO.NET Estáticos

        /// <summary>
        /// Permission check on the current user's roles. It reports only whether the
        /// "DocNaoConformidadeGet" role is present and builds nothing.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("DocNaoConformidadeGet");
        }
        
        #endregion
    }
}
