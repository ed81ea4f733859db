/*
 * Collects the data for a non-conformity report on one vehicle service and its inspection, then
 * turns it into a DataSet. GetNaoConformidade runs the private constructor. That constructor reads
 * the service and inspection, then calls a chain of lookups: vehicle characteristic, process
 * confirmation, defect items, procedure scopes, owner, client and driver contacts, gas analysis,
 * GNV, observations, organizational unit and mechanized inspection. It copies the results into
 * flat private fields, which are exposed only through getters. Defect items come from the
 * inspection's defect list, or, for LaudoRQA services, from an RQA checklist reduced by
 * ObterNaoConformidadesRQA. GetDataSetRepresentation fills one table from the object itself and
 * three from its lists, and SaveXmlSchema writes that DataSet's schema to a file.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Data;
using Csla;
using Otimiza;
using SIV.Library.AnaliseGases;
using SIV.Library.Gnv;
using SIV.Library.Processos;
using SIV.Library.Relatorios;
using SIV.Library.SERPRO.Caracteristicas;
using SIV.Library.SERPRO.ProcedimentosEscopos;
using SIV.Library.SERPRO.ProcedimentosEscoposServicos;
using SIV.Library.Servicos;

using SIV.Library.Tabelas.TabelaPortarias;
using SIV.Library.Parametros;
using PrincipalLibrary.Contatos;
using SIV.Library.Observacoes;
using OtimizaCsla.Data;
using SIV.Library.InspecoesMecanizadas;
using SIV.Library.UnidadeOrganizacionalDados;

namespace SIV.Library.SERPRO.Relatorios.Defeitos
{
    /// <summary>
    /// Every public property here is get-only, so all report content is fixed once construction
    /// ends; the only later change is GetDataSetRepresentation replacing null lists. To change a
    /// value shown in the report, change the constructor step that sets its field.
    /// </summary>
    [Serializable]
    public class DadosDefeito : DataReport, IDataReport
    {
        #region Constates

        public static string GuidNaoConformidade = "EF96F44A-E8CC-4DCD-9794-14AB61D0650D";
        /// <summary>
        /// Holds the same text that GetDataSetRepresentation passes as a literal to the DataSet
        /// constructor; the two are not linked, so changing one does not change the other.
        /// </summary>
        public static string Nome = "NaoConformidade";

        #endregion

        #region Atributos

        /// <summary>
        /// Both references are kept only so ObterNaoConformidadesRQA can read the inspection id and
        /// the service's RQA project after construction has started; the constructor assigns them
        /// before anything else for that reason.
        /// </summary>
        private SIV.Library.Inspecoes.Inspecao _inspecao;
        private Servico _servico;

        private DateTime _dataInicial = DateTime.MinValue;
        private DateTime _dataFinal = DateTime.MaxValue;

        /// <summary>
        /// Built as the service number text, a slash and the four-digit year of the service's
        /// opening, so the same number opened in different years gives different report numbers.
        /// </summary>
        private String _servicoNumero = String.Empty;
        /// <summary>
        /// Holds either the plate or the text "NF: " followed by the vehicle invoice number,
        /// depending on the plate check in the characteristic step; it stays empty when the
        /// characteristic view returns no rows.
        /// </summary>
        private String _servicoPlacaNotaFiscalVeiculo = String.Empty;
        private String _servicoPortariaDescricao = String.Empty;
        private String _servicoPortariaRegulamento = String.Empty;
        private String _servicoTipoCsvNome = String.Empty;
        private String _servicoTipo = String.Empty;
        private String _marcaModelo = String.Empty;
        private String _chassi = String.Empty;
        private String _combustivel = String.Empty;
        private String _anoFabricacao = String.Empty;
        private String _placa = String.Empty;
        private String _dravolinCsvNumeroCompleto = String.Empty;
        private String _dravolinCsvDigito = String.Empty;   
        private String _servicoObservacoes = String.Empty;

        /// <summary>
        /// The owner, client and driver groups below follow the same rule: name and CPF/CNPJ are
        /// copied as they are, while the other fields go through ValidateIsEmpty and so read "ND"
        /// for an empty source. All of them stay empty when the contact is not found.
        /// </summary>
        private String _proprietarioCpfCnpj = String.Empty;
        private String _proprietarioNome = String.Empty;
        private String _proprietarioDocumentoTipo = String.Empty;
        private String _proprietarioDocumentoNumero = String.Empty;
        private String _proprietarioInscricaoEstadual = String.Empty;
        private String _proprietarioInscricaoMunicipal = String.Empty;
        private String _proprietarioCep = String.Empty;
        private String _proprietarioLogradouro = String.Empty;
        private String _proprietarioNumero = String.Empty;
        private String _proprietarioComplemento = String.Empty;
        private String _proprietarioBairro = String.Empty;
        private String _proprietarioMunicipio = String.Empty;
        private String _proprietarioEnderecoCompleto = String.Empty;
        private String _proprietarioUf = String.Empty;
        private String _proprietarioTelefoneDDD = String.Empty;
        private String _proprietarioTelefone = String.Empty;
        private String _proprietarioTelefoneCompleto = String.Empty;
        private String _proprietarioCelularCompleto = String.Empty;
        private String _proprietarioEmail = String.Empty;
        private String _proprietarioCelularDDD = String.Empty;
        private String _proprietarioCelular = String.Empty;
        private String _proprietarioFaxDDD = String.Empty;
        private String _proprietarioFax = String.Empty;
        private String _proprietarioFaxCompleto = String.Empty;

        private String _clienteCpf = String.Empty;
        private String _clienteNome = String.Empty;
        private String _clienteDocumentoTipo = String.Empty;
        private String _clienteDocumentoNumero = String.Empty;
        private String _clienteInscricaoEstadual = String.Empty;
        private String _clienteInscricaoMunicipal = String.Empty;
        private String _clienteCep = String.Empty;
        private String _clienteLogradouro = String.Empty;
        private String _clienteNumero = String.Empty;
        private String _clienteComplemento = String.Empty;
        private String _clienteBairro = String.Empty;
        private String _clienteMunicipio = String.Empty;
        private String _clienteEnderecoCompleto = String.Empty;
        private String _clienteUf = String.Empty;
        private String _clienteTelefoneDDD = String.Empty;
        private String _clienteTelefone = String.Empty;
        private String _clienteTelefoneCompleto = String.Empty;
        private String _clienteCelularCompleto = String.Empty;
        private String _clienteEmail = String.Empty;
        private String _clienteCelularDDD = String.Empty;
        private String _clienteCelular = String.Empty;
        private String _clienteFaxDDD = String.Empty;
        private String _clienteFax = String.Empty;
        private String _clienteFaxCompleto = String.Empty;

        private String _condutorCpf = String.Empty;
        private String _condutorNome = String.Empty;
        private String _condutorDocumentoTipo = String.Empty;
        private String _condutorDocumentoNumero = String.Empty;
        private String _condutorInscricaoEstadual = String.Empty;
        private String _condutorInscricaoMunicipal = String.Empty;
        private String _condutorCep = String.Empty;
        private String _condutorLogradouro = String.Empty;
        private String _condutorNumero = String.Empty;
        private String _condutorComplemento = String.Empty;
        private String _condutorBairro = String.Empty;
        private String _condutorMunicipio = String.Empty;
        private String _condutorEnderecoCompleto = String.Empty;
        private String _condutorUf = String.Empty;
        private String _condutorTelefoneDDD = String.Empty;
        private String _condutorTelefone = String.Empty;
        private String _condutorTelefoneCompleto = String.Empty;
        private String _condutorCelularCompleto = String.Empty;
        private String _condutorEmail = String.Empty;
        private String _condutorCelularDDD = String.Empty;
        private String _condutorCelular = String.Empty;
        private String _condutorFaxDDD = String.Empty;
        private String _condutorFax = String.Empty;
        private String _condutorFaxCompleto = String.Empty;

        /// <summary>
        /// Filled only from the first row of the characteristic view. Numeric source values reach
        /// these fields as text, and the weight fields are formatted with "N2".
        /// </summary>
        private String _caracteristicaPlacaAtual = String.Empty;
        private String _caracteristicaChassiAtual = String.Empty;
        private String _caracteristicaEspecieAtual = String.Empty;
        private String _caracteristicaTipoVeiculoAtual = String.Empty;
        private String _caracteristicaRenavamAtual = String.Empty;
        private String _caracteristicaCarrocariaAtual = String.Empty;
        private String _caracteristicaMarcaModeloAtual = String.Empty;
        private String _caracteristicaVersaoAtual = String.Empty;
        private String _caracteristicaCorAtual = String.Empty;
        private String _caracteristicaAnoFabricacaoStringAtual = String.Empty;
        private String _caracteristicaAnoModeloAtualString = String.Empty;
        private String _caracteristicaCombustivelAtual = String.Empty;
        private String _caracteristicaPotenciaAtualString = String.Empty;
        private String _caracteristicaCilindradasAtualString = String.Empty;
        private String _caracteristicaTaraAtualString = String.Empty;
        private String _caracteristicaPbtAtualString = String.Empty;
        /// <summary>
        /// Holds the "N2" text of the CMT value; the CaracteristicaCmtAtual getter turns the zero
        /// form "0,00" into "ND".
        /// </summary>
        private String _caracteristicaCmtAtual = String.Empty;
        private String _caracteristicaCapacidadePassageirosAtualString = String.Empty;
        private String _caracteristicaCapacidadeCargaAtualString = String.Empty;

        /// <summary>
        /// Copied straight from the inspection, so they are never replaced by "ND".
        /// </summary>
        private String _inspecaoConfirmadoNome = String.Empty;
        private String _inspecaoConfirmadoCpf = String.Empty;
        private String _inspecaoConfirmadoCrea = String.Empty;

        /// <summary>
        /// Stay empty when the process lookup returns no rows, because only a found row assigns
        /// them.
        /// </summary>
        private String _processoConfirmadoNome = String.Empty;
        private String _processoConfirmadoCpf = String.Empty;
        private String _processoConfirmadoCrea = String.Empty;

        /// <summary>
        /// Text in dd/MM/yyyy form, 30 days after the service's opening; it is not tied to the
        /// inspection's date.
        /// </summary>
        private String _dataLimiteRetornoString = String.Empty;
        private String _dataInicialString = String.Empty;
        private String _referencias = String.Empty;
        private String _carimbo = String.Empty;

        private String _autorizacaoNumero = String.Empty;
        private String _autorizacaoDescricao = String.Empty;
        /// <summary>
        /// Overwritten with the service's expiry by the full constructor, so only instances made
        /// through New keep this initializer value.
        /// </summary>
        private DateTime _autorizacaoDataVencimento = InternalDateTime.Now;
        /// <summary>
        /// Starts as an empty array so an instance from New returns a non-null LogoMarca; the full
        /// constructor replaces it with the operational parameter's logo.
        /// </summary>
        private Byte[] _logoMarca = new Byte[0];

        /// <summary>
        /// Built by concatenation in the constructor: the audit warning first, if any, then each
        /// observation followed by a newline.
        /// </summary>
        private String _observacoesCsv = String.Empty;

        /// <summary>
        /// Initialized here rather than in the constructor, so the procedure table has a list to
        /// fill even when the service has no scopes.
        /// </summary>
        private List<ProcedimentoEscopoLista> _procedimentoEscopo = new List<ProcedimentoEscopoLista>();

        /// <summary>
        /// Null for instances from New until GetDataSetRepresentation fetches the list for id 0.
        /// </summary>
        private DadosDefeitoList _defeitoList;

        /// <summary>
        /// All gas-analysis values stay at zero when the service has no gas-analysis row, so a
        /// report cannot tell a missing analysis from measured zeros by these fields alone.
        /// </summary>
        private decimal _analiseGasesCombustivelMarchaLentaCO = 0;
        private decimal _analiseGasesCombustivelMarchaLentaDL = 0;
        private decimal _analiseGasesCombustivelMarchaLentaHC = 0;
        private int _analiseGasesCombustivelMarchaLentaRPM = 0;
        private decimal _analiseGasesCombustivelMarchaAceleradaCO = 0;
        private decimal _analiseGasesCombustivelMarchaAceleradaDL = 0;
        private decimal _analiseGasesCombustivelMarchaAceleradaHC = 0;
        private int _analiseGasesCombustivelMarchaAceleradaRPM = 0;
        private decimal _analiseGasesGnvMarchaLentaCO = 0;
        private decimal _analiseGasesGnvMarchaLentaDL = 0;
        private decimal _analiseGasesGnvMarchaLentaHC = 0;
        private int _analiseGasesGnvMarchaLentaRPM = 0;
        private decimal _analiseGasesGnvMarchaAceleradaCO = 0;
        private decimal _analiseGasesGnvMarchaAceleradaDL = 0;
        private decimal _analiseGasesGnvMarchaAceleradaHC = 0;
        private int _analiseGasesGnvMarchaAceleradaRPM = 0;

        /// <summary>
        /// GNV text fields stay empty when no GNV view row exists for the service; once a GNV row
        /// exists, empty source values become "ND".
        /// </summary>
        private String _gnvSeloNumero = String.Empty;
        private String _gnvNumeroCertificacaoOutros = String.Empty;
        private String _gnvInstaladorIdentificacao = String.Empty;
        private String _gnvInstaladorNome = String.Empty;
        private String _gnvInstaladorIdentificacaoNome = String.Empty;
        private String _gnvNumeroAtestadoQualidadeString = String.Empty;
        private String _gnvDataProximaRequalificacaoString = String.Empty;
        private String _gnvMarcaRedutor = String.Empty;
        private String _gnvNumeroSerieRedutor = String.Empty;
        private String _gnvMarcaRedutorNumeroSerie = String.Empty;
        private String _gnvCagnNumero = String.Empty;
        private String _gnvCagnNomeEmpresa = String.Empty;
        private String _gnvCagnKit = String.Empty;
        /// <summary>
        /// Filled from the GNV object's cylinders when a GNV row exists, otherwise from a direct
        /// cylinder lookup by service id; null only for instances from New.
        /// </summary>
        private GNVCilindroList _dadosCilindros;

        /// <summary>
        /// Copied from the first mechanized-inspection row, and left at zero or false when there is
        /// none.
        /// </summary>
        private decimal _inspecaoMecanizadaDesalinhamentoEixo1 = 0;
        private decimal _inspecaoMecanizadaDesalinhamentoEixo2 = 0;
        private decimal _inspecaoMecanizadaDesequilibrioEixoDianteiro = 0;
        private decimal _inspecaoMecanizadaDesequilibrioEixoTraseiro = 0;
        private decimal _inspecaoMecanizadaEixoDianteiroEsquerdo = 0;
        private decimal _inspecaoMecanizadaEixoDianteiroDireito = 0;
        private decimal _inspecaoMecanizadaEixoTraseiroEsquerdo = 0;
        private decimal _inspecaoMecanizadaEixoTraseiroDireito = 0;
        private decimal _inspecaoMecanizadaDesequilibrioEixo1 = 0;
        private decimal _inspecaoMecanizadaDesequilibrioEixo2 = 0;
        private decimal _inspecaoMecanizadaDesequilibrioEixo3 = 0;
        private decimal _inspecaoMecanizadaDesequilibrioEixo4 = 0;
        private decimal _inspecaoMecanizadaDesequilibrioEixo5 = 0;
        private decimal _inspecaoMecanizadaEficienciaTotalFrenagem = 0;
        private decimal _inspecaoMecanizadaEficiencia = 0;
        private bool _inspecaoMecanizadaVeiculoPossui2EixosDirecionais = false;
        /// <summary>
        /// Controls the "NA" output of EficienciaFrenagemEixo3 to Eixo5: a count of 2, or 0 when no
        /// mechanized inspection exists, hides axles 3 to 5.
        /// </summary>
        private int _inspecaoMecanizadaNumeroEixos = 0;
        private decimal _eficienciaFrenagemEixo1 = 0;
        private decimal _eficienciaFrenagemEixo2 = 0;
        private decimal _eficienciaFrenagemEixo3 = 0;
        private decimal _eficienciaFrenagemEixo4 = 0;
        private decimal _eficienciaFrenagemEixo5 = 0;        

        private String _orgaoNumeroAnoPortaria = String.Empty;
        /// <summary>
        /// Stays DateTime.MinValue for instances from New; the constructor reads it from the
        /// organizational unit's additional data.
        /// </summary>
        private DateTime _orgaoDataValidadePortaria = DateTime.MinValue;
        #endregion

        #region Propriedades

        /// <summary>
        /// No setter; the value comes from ParametrosOperacionais.Instance.Logomarca during
        /// construction.
        /// </summary>
        public Byte[] LogoMarca
        {
            get { return _logoMarca; }
        }

        /// <summary>
        /// XmlIgnore keeps the list out of XmlSerializer output; in the DataSet it appears as its
        /// own table, NaoConformidadeItem, instead.
        /// </summary>
        [XmlIgnore]
        public DadosDefeitoList NaoConformidadeList
        {
          get { return _defeitoList; }
        }

        /// <summary>
        /// Text of the TipoServico enum value as produced by ToString.
        /// </summary>
        public String ServicoTipo
        {
            get { return _servicoTipo; }
        }

        public String ServicoNumero
        {
            get { return _servicoNumero; }
        }

        /// <summary>
        /// Read by the report instead of the raw plate when the plate must be replaced by the
        /// invoice number.
        /// </summary>
        public String ServicoPlacaNotaFiscalVeiculo
        {
            get { return _servicoPlacaNotaFiscalVeiculo; }
        }

        public String ServicoTipoCsvNome
        {
            get { return _servicoTipoCsvNome; }
        }

        public String ServicoPortariaDescricao
        {
            get { return _servicoPortariaDescricao; }
        }

        public String ServicoPortariaRegulamento
        {
            get { return _servicoPortariaRegulamento; }
        }
        
        /// <summary>
        /// Set from the same characteristic view row as CaracteristicaMarcaModeloAtual, but copied
        /// without "ND" substitution, so the two can differ when the source is empty.
        /// </summary>
        public String MarcaModelo
        {
            get { return _marcaModelo; }
        }

        public String Chassi
        {
            get { return _chassi; }
        }

        /// <summary>
        /// Comes from the CaracteristicaSerpro object, while CaracteristicaCombustivelAtual comes
        /// from the characteristic view row and may read "ND".
        /// </summary>
        public String Combustivel
        {
            get { return _combustivel; }
        }

        /// <summary>
        /// Text of the CaracteristicaSerpro object's manufacturing year.
        /// </summary>
        public String AnoFabricacao
        {
            get { return _anoFabricacao; }
        }

        public String Placa
        {
            get { return _placa; }
        }

        /// <summary>
        /// The inspection's formatted CSV number, copied without change.
        /// </summary>
        public String DravolinCsvNumeroCompleto
        {
            get { return _dravolinCsvNumeroCompleto; }
        }  
        
        /// <summary>
        /// The service's own observations, kept apart from ObservacoesCsv, which is built from the
        /// observation list.
        /// </summary>
        public String ServicoObservacoes
        {
            get { return _servicoObservacoes; }
        }

        //PROPRIETÁRIO//
        public String ProprietarioCpfCnpj
        {
            // Copied without "ND" substitution, so a missing document shows as empty text.
            get { return _proprietarioCpfCnpj; }
        }

        public String ProprietarioNome
        {
            get { return _proprietarioNome; }
        }

        public String ProprietarioDocumentoTipo
        {
            get { return _proprietarioDocumentoTipo; }
        }

        public String ProprietarioDocumentoNumero
        {
            get { return _proprietarioDocumentoNumero;}
        }

        public String ProprietarioInscricaoEstadual
        {
            get { return _proprietarioInscricaoEstadual; }
        }

        public String ProprietarioInscricaoMunicipal
        {
            get { return _proprietarioInscricaoMunicipal; }
        }

        public String ProprietarioCep
        {
            get { return _proprietarioCep; }
        }

        public String ProprietarioLogradouro
        {
            get { return _proprietarioLogradouro; }
        }

        public String ProprietarioNumero
        {
            get { return _proprietarioNumero; }
        }

        public String ProprietarioComplemento
        {
            get { return _proprietarioComplemento; }
        }

        public String ProprietarioBairro
        {
            get { return _proprietarioBairro; }
        }

        public String ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
        }

        public String ProprietarioEnderecoCompleto
        {
            get { return _proprietarioEnderecoCompleto; }
        }

        public String ProprietarioUf
        {
            get { return _proprietarioUf; }
        }

        public String ProprietarioTelefoneDDD
        {
            get { return _proprietarioTelefoneDDD; }
        }

        public String ProprietarioTelefone
        {
            get { return _proprietarioTelefone; }
        }

        /// <summary>
        /// Set from TelefoneCompleto1, which is also the first value written to the owner's celular
        /// field before Telefone2 overwrites it.
        /// </summary>
        public String ProprietarioTelefoneCompleto
        {
            get { return _proprietarioTelefoneCompleto; }
        }

        public String ProprietarioCelularCompleto
        {
            get { return _proprietarioCelularCompleto; }
        }

        public String ProprietarioEmail
        {
            get { return _proprietarioEmail; }
        }

        public String ProprietarioCelularDDD
        {
            get { return _proprietarioCelularDDD; }
        }

        /// <summary>
        /// Ends up holding the owner's Telefone2, because that later ValidateIsEmpty call
        /// overwrites the earlier TelefoneCompleto1 value.
        /// </summary>
        public String ProprietarioCelular
        {
            get { return _proprietarioCelular; }
        }

        public String ProprietarioFaxDDD
        {
            get { return _proprietarioFaxDDD; }
        }

        public String ProprietarioFax
        {
            get { return _proprietarioFax; }
        }

        public String ProprietarioFaxCompleto
        {
            get { return _proprietarioFaxCompleto; }
        }
        
        //CLIENTE//
        public String ClienteCpf
        {
            // Holds the client's CpfCnpj value, copied as is.
            get { return _clienteCpf;}
        }

        public String ClienteNome
        {
            get { return _clienteNome; }
        }

        public String ClienteDocumentoTipo
        {
            get { return _clienteDocumentoTipo; }
        }

        public String ClienteDocumentoNumero
        {
            get { return _clienteDocumentoNumero; }
        }

        public String ClienteInscricaoEstadual
        {
            get { return _clienteInscricaoEstadual; }
        }

        public String ClienteInscricaoMunicipal
        {
            get { return _clienteInscricaoMunicipal; }
        }

        public String ClienteCep
        {
            get { return _clienteCep; }
        }

        public String ClienteLogradouro
        {
            get { return _clienteLogradouro; }
        }

        public String ClienteNumero
        {
            get { return _clienteNumero; }
        }

        public String ClienteComplemento
        {
            get { return _clienteComplemento; }
        }

        public String ClienteBairro
        {
            get { return _clienteBairro; }
        }

        public String ClienteMunicipio
        {
            get { return _clienteMunicipio; }
        }

        public String ClienteEnderecoCompleto
        {
            get { return _clienteEnderecoCompleto; }
        }

        public String ClienteUf
        {
            get { return _clienteUf; }
        }

        public String ClienteTelefoneDDD
        {
            get { return _clienteTelefoneDDD; }
        }

        public String ClienteTelefone
        {
            get { return _clienteTelefone; }
        }

        public String ClienteTelefoneCompleto
        {
            get { return _clienteTelefoneCompleto; }
        }

        public String ClienteCelularCompleto
        {
            get { return _clienteCelularCompleto; }
        }

        public String ClienteEmail
        {
            get { return _clienteEmail; }
        }

        public String ClienteCelularDDD
        {
            get { return _clienteCelularDDD; }
        }

        public String ClienteCelular
        {
            get { return _clienteCelular; }
        }

        public String ClienteFaxDDD
        {
            get { return _clienteFaxDDD; }
        }

        public String ClienteFax
        {
            get { return _clienteFax; }
        }

        public String ClienteFaxCompleto
        {
            get { return _clienteFaxCompleto; }
        }

        //CONDUTOR//
        public String CondutorNome
        {
            // The driver name is copied directly, so it is empty when the contact has no name and
            // never "ND".
            get { return _condutorNome; }
        }

        public String CondutorCpf
        {
            get { return _condutorCpf; }
        }

        public String CondutorDocumentoTipo
        {
            get { return _condutorDocumentoTipo; }
        }

        public String CondutorDocumentoNumero
        {
            get { return _condutorDocumentoNumero; }
        }

        public String CondutorInscricaoEstadual
        {
            get { return _condutorInscricaoEstadual; }
        }

        public String CondutorInscricaoMunicipal
        {
            get { return _condutorInscricaoMunicipal; }
        }

        public String CondutorCep
        {
            get { return _condutorCep; }
        }

        public String CondutorLogradouro
        {
            get { return _condutorLogradouro; }
        }

        public String CondutorNumero
        {
            get { return _condutorNumero; }
        }

        public String CondutorComplemento
        {
            get { return _condutorComplemento; }
        }

        public String CondutorBairro
        {
            get { return _condutorBairro; }
        }

        public String CondutorMunicipio
        {
            get { return _condutorMunicipio; }
        }

        public String CondutorEnderecoCompleto
        {
            get { return _condutorEnderecoCompleto; }
        }

        public String CondutorUf
        {
            get { return _condutorUf; }
        }

        public String CondutorTelefoneDDD
        {
            get { return _condutorTelefoneDDD; }
        }

        public String CondutorTelefone
        {
            get { return _condutorTelefone; }
        }

        public String CondutorTelefoneCompleto
        {
            get { return _condutorTelefoneCompleto; }
        }

        public String CondutorCelularCompleto
        {
            get { return _condutorCelularCompleto; }
        }

        public String CondutorEmail
        {
            get { return _condutorEmail; }
        }

        public String CondutorCelularDDD
        {
            get { return _condutorCelularDDD; }
        }

        public String CondutorCelular
        {
            get { return _condutorCelular; }
        }

        public String CondutorFaxDDD
        {
            get { return _condutorFaxDDD; }
        }

        public String CondutorFax
        {
            get { return _condutorFax; }
        }

        public String CondutorFaxCompleto
        {
            get { return _condutorFaxCompleto; }
        }

        //CARACTERISTICAS ATUAL//
        public String CaracteristicaPlacaAtual
        {
            get { return _caracteristicaPlacaAtual; }
        }

        public String CaracteristicaChassiAtual
        {
            get { return _caracteristicaChassiAtual; }
        }

        public String CaracteristicaEspecieAtual
        {
            get { return _caracteristicaEspecieAtual; }
        }

        public String CaracteristicaTipoVeiculoAtual
        {
            get { return _caracteristicaTipoVeiculoAtual; }
        }

        public String CaracteristicaEspecieTipoAtual
        {
            // Joins species and type with " / ", e.g. "ND / ND" when the view row has both empty,
            // or " / " when no view row was found.
            get { return _caracteristicaEspecieAtual + " / " + _caracteristicaTipoVeiculoAtual; }
        }

        public String CaracteristicaRenavamAtual
        {
            get { return _caracteristicaRenavamAtual; }
        }

        public String CaracteristicaCarrocariaAtual
        {
            get { return _caracteristicaCarrocariaAtual; }
        }

        public String CaracteristicaMarcaModeloAtual
        {
            get { return _caracteristicaMarcaModeloAtual; }
        }

        public String CaracteristicaVersaoAtual
        {
            get { return _caracteristicaVersaoAtual; }
        }

        public String CaracteristicaCorAtual
        {
            get { return _caracteristicaCorAtual; }
        }

        public String CaracteristicaAnoFabricacaoStringAtual
        {
            get { return _caracteristicaAnoFabricacaoStringAtual; }
        }

        public String CaracteristicaAnoModeloAtualString
        {
            get { return _caracteristicaAnoModeloAtualString; }
        }

        public String CaracteristicaCombustivelAtual
        {
            get { return _caracteristicaCombustivelAtual; }
        }

        public String CaracteristicaPotenciaAtualString
        {
            get { return _caracteristicaPotenciaAtualString; }
        }

        public String CaracteristicaCilindradasAtualString
        {
            get { return _caracteristicaCilindradasAtualString; }
        }

        public String CaracteristicaTaraAtualString
        {
            get
            {
                // The stored text comes from ToString("N2"), so a zero tara matches "0,00" only
                // under a culture whose decimal separator is a comma; under a period culture
                // "0.00" is returned as is.
                if (_caracteristicaTaraAtualString.Equals("0,00")) return "ND";
                return _caracteristicaTaraAtualString;
            }
        }

        public String CaracteristicaPbtAtualString
        {
            get
            {
                // Same zero-to-"ND" rule as the tara, applied to the "N2" text of the PBT.
                if (_caracteristicaPbtAtualString.Equals("0,00")) return "ND";
                return _caracteristicaPbtAtualString;
            }
        }

        public String CaracteristicaCmtAtual
        {
            get
            {
                // Same zero-to-"ND" rule as the tara, applied to the "N2" text of the CMT.
                if (_caracteristicaCmtAtual.Equals("0,00")) return "ND";
                return _caracteristicaCmtAtual;
            }
        }

        public String CaracteristicaCapacidadePassageirosAtualString
        {
            // Formatting a string with "{0}" returns its text, or an empty string when it is null.
            get { return string.Format("{0}", _caracteristicaCapacidadePassageirosAtualString); }
        }

        public String CaracteristicaCapacidadeCargaAtualString
        {
            get { return string.Format("{0}", _caracteristicaCapacidadeCargaAtualString); }
        }

        //CONFIRMAÇÃO//
        public String InspecaoConfirmadoNome
        {
            // Confirmation data for the inspection; the process confirmation below comes from a
            // different lookup and may name someone else.
            get { return _inspecaoConfirmadoNome;}
        }

        public String InspecaoConfirmadoCpf
        {
           get { return _inspecaoConfirmadoCpf;}
        }

        public String InspecaoConfirmadoCrea
        {
            get { return _inspecaoConfirmadoCrea;}
        }

        public String ProcessoConfirmadoNome
        {
            // Empty when ProcessoViewListInfo.GetPorId finds no process for the inspection.
            get { return _processoConfirmadoNome; }
        }

        public String ProcessoConfirmadoCpf
        {
            get { return _processoConfirmadoCpf; }
        }

        public String ProcessoConfirmadoCrea
        {
            get { return _processoConfirmadoCrea; }
        }

        public String Referencias
        {
            get { return _referencias; }
        }

        public String DataLimiteRetorno
        {
            // Example: a service opened on the 10th of a 31-day month gives the 9th of the next
            // month, in dd/MM/yyyy form.
            get { return _dataLimiteRetornoString; }
        }

        public String DataInicialString
        {
            // Taken from the inspection's opening text, not from the service's opening.
            get { return _dataInicialString; }
        }

        public String Carimbo
        {
            // Comes from the additional data of the current organizational unit, not from the
            // service.
            get { return _carimbo; }
        }

        //AUTORIZAÇÃO CSV//
        public String AutorizacaoNumero
        {
            get { return _autorizacaoNumero; }
        }

        public String AutorizacaoDescricao
        {
            get { return _autorizacaoDescricao; }
        }

        public DateTime AutorizacaoDataVencimentoString
        {
            // Returns the DateTime itself despite the name; any text formatting is left to the
            // consumer.
            get { return _autorizacaoDataVencimento; }
        }
        public String ObservacoesCsv
        {
            // Example: an audit service with one observation "X" yields the warning text
            // immediately followed by "X\n", with no separator between them.
            get { return _observacoesCsv; }
        }
        
        public List<ProcedimentoEscopoLista> ProcedimentoEscopo
        {
            // Each entry is one procedure-scope row; scopes marked as given up are not included.
            get { return _procedimentoEscopo; }
        }

        /// <summary>
        /// Taken from the first gas-analysis row of the service; zero when there is none.
        /// </summary>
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

        /// <summary>
        /// "ND" when the GNV record exists with an empty seal number; empty when there is no GNV
        /// record.
        /// </summary>
        public String GnvSeloNumero
        {
            get { return _gnvSeloNumero; }
        }

        public String GnvNumeroCertificacaoOutros
        {
            get { return _gnvNumeroCertificacaoOutros; }
        }

        public String GnvInstaladorIdentificacao
        {
            get { return _gnvInstaladorIdentificacao; }
        }

        public String GnvInstaladorNome
        {
            get { return _gnvInstaladorNome; }
        }

        /// <summary>
        /// Built as "identificação / nome", e.g. "ND / ND" when both source fields are empty.
        /// </summary>
        public String GnvInstaladorIdentificacaoNome
        {
            get { return _gnvInstaladorIdentificacaoNome; }
        }

        public String GnvNumeroAtestadoQualidadeString
        {
            get { return _gnvNumeroAtestadoQualidadeString; }
        }

        public String GnvDataProximaRequalificacaoString
        {
            get { return _gnvDataProximaRequalificacaoString; }
        }

        public String GnvMarcaRedutor
        {
            get { return _gnvMarcaRedutor; }
        }

        public String GnvNumeroSerieRedutor
        {
            get { return _gnvNumeroSerieRedutor; }
        }

        /// <summary>
        /// Built as "marca / número de série" from the already ND-substituted fields.
        /// </summary>
        public String GnvMarcaRedutorNumeroSerie
        {
            get { return _gnvMarcaRedutorNumeroSerie; }
        }

        public String GnvCagnNumero
        {
          get { return _gnvCagnNumero; }
        }   

        public String GnvCagnNomeEmpresa
        {
           get { return _gnvCagnNomeEmpresa; }
        }   

        public String GnvCagnKit
        {
            get { return _gnvCagnKit; }
        }   

        [XmlIgnore]
        public GNVCilindroList DadosCilindros
        {
            // Excluded from XML serialization; reported through the DadosCilindros table of the
            // DataSet.
            get { return _dadosCilindros; }
        }

        /// <summary>
        /// Copied from the first mechanized-inspection row; zero when the service has none.
        /// </summary>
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
          get {  return _inspecaoMecanizadaEixoTraseiroEsquerdo; }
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
        /// Zero when no mechanized inspection exists, which makes EficienciaFrenagemEixo3 to Eixo5
        /// return "NA".
        /// </summary>
        public int InspecaoMecanizadaNumeroEixos
        {
            get { return _inspecaoMecanizadaNumeroEixos; }
        }

        public String EficienciaFrenagemEixo1
        {
            // Two decimals and a percent sign, e.g. 87.456 gives "87.46%" with the current
            // culture's decimal separator; axles 1 and 2 always format, even when no inspection
            // gave them values.
            get { return String.Format("{0:0.00}%", _eficienciaFrenagemEixo1); }
        }

        public String EficienciaFrenagemEixo2
        {
            get { return String.Format("{0:0.00}%", _eficienciaFrenagemEixo2); }
        }

        public String EficienciaFrenagemEixo3
        {
            get { 
                // With 2 axles this returns "NA"; with 3 or more it formats the stored value.
                if (_inspecaoMecanizadaNumeroEixos < 3) return "NA";
                return String.Format("{0:0.00}%", _eficienciaFrenagemEixo3); 
            }
        }

        public String EficienciaFrenagemEixo4
        {
            get {
                // Shown only for vehicles with at least 4 axles.
                if (_inspecaoMecanizadaNumeroEixos < 4) return "NA";
                return String.Format("{0:0.00}%", _eficienciaFrenagemEixo4); 
            }
        }

        public String EficienciaFrenagemEixo5
        {
            get {
                // Shown only for vehicles with 5 axles or more.
                if (_inspecaoMecanizadaNumeroEixos < 5) return "NA";
                return String.Format("{0:0.00}%", _eficienciaFrenagemEixo5); 
            }
        }    

        public String OrgaoNumeroAnoPortaria
        {
            get { return _orgaoNumeroAnoPortaria; }
        }

        public DateTime OrgaoDataValidadePortaria
        {
            // DateTime.MinValue when the instance was made through New.
            get { return _orgaoDataValidadePortaria; }
        }

        public String OrgaoDataValidadePortariaString
        {
            // Uses DateTime.ToString with no format, so the text follows the current culture and
            // includes the time part.
            get { return _orgaoDataValidadePortaria.ToString(); }
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Leaves every field at its initializer: empty strings, zero numbers, null defect and
        /// cylinder lists.
        /// </summary>
        private DadosDefeito()
        { }

        /// <summary>
        /// Order matters in several places: _inspecao and _servico must be set before the defect
        /// list step, and the first characteristic lookup throws before any contact, GNV or
        /// observation data is read. Each lookup that finds no row leaves its fields at their
        /// initial values.
        /// </summary>
        private DadosDefeito(Servico servicoInstance, SIV.Library.Inspecoes.Inspecao inspecaoInstance)
        {
            // Must come before the LaudoRQA branch, because ObterNaoConformidadesRQA reads both
            // fields.
            _inspecao = inspecaoInstance;
            _servico = servicoInstance;

            // Example: number text "42" with an opening in year Y gives "42/Y".
            _servicoNumero = servicoInstance.ServicoNumeroString + "/" + servicoInstance.AberturaDataHora.Year.ToString();
            _servicoTipo = servicoInstance.TipoServico.ToString();
            _placa = servicoInstance.Placa;
            _chassi = servicoInstance.Chassi;
            // Copied from the inspection as already formatted, without further checks.
            _dravolinCsvNumeroCompleto = inspecaoInstance.NumeroCsvSeproFormatado;
            
            //CARACTERÍSTICAS ATUAL
            CaracteristicaSerpro SerproInstance;

            // If this check fails, construction stops with an exception, so no report is built
            // with only the service number, type, plate, chassis and CSV number.
            if (!CaracteristicaSerpro.TryGet(servicoInstance.CaracteristicaAtualSerproId, out SerproInstance).Sucesso)
                throw new InvalidOperationException("Não foi possível obter a característica SERPRO do serviço.");

            // Used only for the plain Combustivel and AnoFabricacao fields; the characteristic
            // view row read later fills the Caracteristica fields.
            _combustivel = SerproInstance.Combustivel;
            _anoFabricacao = SerproInstance.AnoFabricacao.ToString();
            
            //CONFIRMAÇÃO//
            _inspecaoConfirmadoCpf = inspecaoInstance.ConfirmadoCpf;
            _inspecaoConfirmadoCrea = inspecaoInstance.ConfirmadoCrea;
            _inspecaoConfirmadoNome = inspecaoInstance.ConfirmadoNome;

            _dataInicialString = inspecaoInstance.AberturaDataHoraString;
            // Counts 30 calendar days from the service's opening date and time, then keeps only
            // the date part in text.
            _dataLimiteRetornoString = servicoInstance.AberturaDataHora.AddDays(30).ToString("dd/MM/yyyy");

            _servicoObservacoes = servicoInstance.Observacoes;
            _servicoTipoCsvNome = servicoInstance.TipoCsvNome;
            _servicoPortariaDescricao = servicoInstance.PortariaDescricao;
            // Reads the regulation through the portaria id of the service, separately from the
            // portaria description copied just above.
            _servicoPortariaRegulamento = PortariaInfo.GetPortariaListInfo(servicoInstance.PortariaId).Regulamento;

            //ATRIBUI OS DADOS DE CONFIRMAÇÃO DE PROCESSO
            ProcessoViewListInfo ProcessoViewListInfoInstance = ProcessoViewListInfo.GetPorId(inspecaoInstance.ProcessoId);
            // Only the first process row is used; any further rows are ignored.
            if (ProcessoViewListInfoInstance.Count > 0)
            {
                ProcessoViewChildInfo ProcessoViewChildInfoInstance = ProcessoViewListInfoInstance[0];
                _processoConfirmadoCpf = ProcessoViewChildInfoInstance.ConfirmadoCpf;
                _processoConfirmadoCrea = ProcessoViewChildInfoInstance.ConfirmadoCrea;
                _processoConfirmadoNome = ProcessoViewChildInfoInstance.ConfirmadoNome;
            }

            //OBTEM O NOME DA CARACTERISTICA ATUAL
            CaracteristicaSerproViewListInfo CaracteristicaSerproViewListInfoInstance;
            // Here only the returned row count decides whether MarcaModelo is set; a later step
            // repeats this lookup and throws when it fails.
            CaracteristicaSerproViewListInfo.TryGetById(servicoInstance.CaracteristicaAtualSerproId, out CaracteristicaSerproViewListInfoInstance);
            if (CaracteristicaSerproViewListInfoInstance.Count > 0)
            {
                CaracteristicaSerproViewChildInfo CaracteristicaSerproViewChildInfoInstance = CaracteristicaSerproViewListInfoInstance[0];
                _marcaModelo = CaracteristicaSerproViewChildInfoInstance.MarcaModelo;
            }

            // LaudoRQA services take their defect items from the RQA checklist; every other type
            // reads the defect list of the inspection id.
            if (servicoInstance.TipoServico != TipoServicoEnum.LaudoRQA)
            {
                _defeitoList = DadosDefeitoList.GetDadosDefeitoList(inspecaoInstance.Id);
            }
            else
            {
                _defeitoList = ObterNaoConformidadesRQA();
            }

            //PROCEDIMENTOS E ESCOPOS
            foreach (ProcedimentoEscopoServicoSerproViewChildInfo procedimentoEscopoServico in ProcedimentoEscopoServicoSerproViewListInfo.ObterPorServicoId(servicoInstance.Id, false))
            {
                // Scopes flagged EscopoDesistido add nothing to the report's procedure table.
                if (!procedimentoEscopoServico.EscopoDesistido)
                {
                    ProcedimentoEscopoSerproViewListInfo PEListInfo;
                    // A scope whose lookup fails is skipped, and construction goes on with the
                    // remaining scopes and data.
                    if (!ProcedimentoEscopoSerproViewListInfo.TryGetById(procedimentoEscopoServico.ProcedimentoEscopoId, out PEListInfo).Sucesso)
                        continue;

                    // Every row of the scope becomes one report entry, so a scope listed twice for
                    // the service appears twice.
                    foreach (ProcedimentoEscopoSerproViewChildInfo procedimentoEscopo in PEListInfo)
                    {
                        ProcedimentoEscopoLista PEList = new ProcedimentoEscopoLista();
                        PEList.EscopoDravolinDescricao = procedimentoEscopo.EscopoDravolinNome;
                        PEList.EscopoInmetroDescricao = procedimentoEscopo.EscopoInmetroNome;
                        PEList.EscopoMELMELINDescricao = procedimentoEscopo.EscopoMELMELINDescricao;
                        PEList.ProcedimentoDescricao = procedimentoEscopo.Procedimentos;
                        _procedimentoEscopo.Add(PEList);
                    }
                }
            }

            //PROPRIETÁRIO
            if (ContatoViewListInfo.GetById(servicoInstance.ProprietarioId).Count > 0)
            {
                // Loaded only after the view confirms the owner id exists; an unknown id leaves
                // every owner field empty.
                Contato ProprietarioInstance = Contato.Get(servicoInstance.ProprietarioId);
                // Name and document are copied without "ND" substitution, unlike the rest of the
                // contact data.
                _proprietarioCpfCnpj = ProprietarioInstance.CpfCnpj;
                _proprietarioNome = ProprietarioInstance.NomeRazaoSocial;
                // This value is temporary: the Telefone2 call further down writes the same field
                // again.
                ValidateIsEmpty(ProprietarioInstance.TelefoneCompleto1, ref _proprietarioCelular);
                ValidateIsEmpty(ProprietarioInstance.Bairro, ref _proprietarioBairro);
                ValidateIsEmpty(ProprietarioInstance.Logradouro, ref _proprietarioLogradouro);
                ValidateIsEmpty(ProprietarioInstance.Municipio, ref _proprietarioMunicipio);
                ValidateIsEmpty(ProprietarioInstance.Numero, ref _proprietarioNumero);
                ValidateIsEmpty(ProprietarioInstance.Telefone1, ref _proprietarioTelefone);
                ValidateIsEmpty(ProprietarioInstance.Telefone1DDD, ref _proprietarioTelefoneDDD);
                ValidateIsEmpty(ProprietarioInstance.TelefoneCompleto1, ref _proprietarioTelefoneCompleto);
                ValidateIsEmpty(ProprietarioInstance.UF, ref _proprietarioUf);
                ValidateIsEmpty(ProprietarioInstance.Cep, ref _proprietarioCep);
                // Overwrites the TelefoneCompleto1 value stored at the start of this block, so the
                // owner's celular is Telefone2, or "ND" when it is empty.
                ValidateIsEmpty(ProprietarioInstance.Telefone2, ref _proprietarioCelular);
                ValidateIsEmpty(ProprietarioInstance.Telefone2DDD, ref _proprietarioCelularDDD);
                ValidateIsEmpty(ProprietarioInstance.CelularCompleto, ref _proprietarioCelularCompleto);
                ValidateIsEmpty(ProprietarioInstance.Telefone3DDD, ref _proprietarioFaxDDD);
                ValidateIsEmpty(ProprietarioInstance.Telefone3, ref _proprietarioFax);
                ValidateIsEmpty(ProprietarioInstance.FaxCompleto, ref _proprietarioFaxCompleto);
                ValidateIsEmpty(ProprietarioInstance.Email, ref _proprietarioEmail);
                ValidateIsEmpty(ProprietarioInstance.DocumentoNumero, ref _proprietarioDocumentoNumero);
                ValidateIsEmpty(ProprietarioInstance.DocumentoTipo, ref _proprietarioDocumentoTipo);
                ValidateIsEmpty(ProprietarioInstance.Complemento, ref _proprietarioComplemento);
            }

            //CLIENTE
            if (ContatoViewListInfo.GetById(servicoInstance.ClienteId).Count > 0)
            {
                // Same pattern as the owner, but without the extra TelefoneCompleto1 write to the
                // celular field.
                Contato ClienteInstance = Contato.Get(servicoInstance.ClienteId);
                _clienteNome = ClienteInstance.NomeRazaoSocial;
                _clienteCpf = ClienteInstance.CpfCnpj;
                ValidateIsEmpty(ClienteInstance.Bairro, ref _clienteBairro);
                ValidateIsEmpty(ClienteInstance.Logradouro, ref _clienteLogradouro);
                ValidateIsEmpty(ClienteInstance.Municipio, ref _clienteMunicipio);
                ValidateIsEmpty(ClienteInstance.Numero, ref _clienteNumero);
                ValidateIsEmpty(ClienteInstance.Telefone1, ref _clienteTelefone);
                ValidateIsEmpty(ClienteInstance.Telefone1DDD, ref _clienteTelefoneDDD);
                ValidateIsEmpty(ClienteInstance.TelefoneCompleto1, ref _clienteTelefoneCompleto);
                ValidateIsEmpty(ClienteInstance.UF, ref _clienteUf);
                ValidateIsEmpty(ClienteInstance.Cep, ref _clienteCep);
                ValidateIsEmpty(ClienteInstance.Telefone2, ref _clienteCelular);
                ValidateIsEmpty(ClienteInstance.Telefone2DDD, ref _clienteCelularDDD);
                ValidateIsEmpty(ClienteInstance.CelularCompleto, ref _clienteCelularCompleto);
                ValidateIsEmpty(ClienteInstance.Telefone3DDD, ref _clienteFaxDDD);
                ValidateIsEmpty(ClienteInstance.Telefone3, ref _clienteFax);
                ValidateIsEmpty(ClienteInstance.FaxCompleto, ref _clienteFaxCompleto);
                ValidateIsEmpty(ClienteInstance.Email, ref _clienteEmail);
                ValidateIsEmpty(ClienteInstance.DocumentoNumero, ref _clienteDocumentoNumero);
                ValidateIsEmpty(ClienteInstance.DocumentoTipo, ref _clienteDocumentoTipo);
                ValidateIsEmpty(ClienteInstance.Complemento, ref _clienteComplemento);
            }

            //CONDUTOR
            if (ContatoViewListInfo.GetById(servicoInstance.CondutorId).Count > 0)
            {
                // The driver is read the same way as the client: existence check through the view,
                // then a full Contato load.
                Contato CondutorInstance = Contato.Get(servicoInstance.CondutorId);
                _condutorNome = CondutorInstance.NomeRazaoSocial;
                _condutorCpf = CondutorInstance.CpfCnpj;
                ValidateIsEmpty(CondutorInstance.Bairro, ref _condutorBairro);
                ValidateIsEmpty(CondutorInstance.Logradouro, ref _condutorLogradouro);
                ValidateIsEmpty(CondutorInstance.Municipio, ref _condutorMunicipio);
                ValidateIsEmpty(CondutorInstance.Numero, ref _condutorNumero);
                ValidateIsEmpty(CondutorInstance.Telefone1, ref _condutorTelefone);
                ValidateIsEmpty(CondutorInstance.Telefone1DDD, ref _condutorTelefoneDDD);
                ValidateIsEmpty(CondutorInstance.TelefoneCompleto1, ref _condutorTelefoneCompleto);
                ValidateIsEmpty(CondutorInstance.UF, ref _condutorUf);
                ValidateIsEmpty(CondutorInstance.Cep, ref _condutorCep);
                ValidateIsEmpty(CondutorInstance.Telefone2, ref _condutorCelular);
                ValidateIsEmpty(CondutorInstance.Telefone2DDD, ref _condutorCelularDDD);
                ValidateIsEmpty(CondutorInstance.CelularCompleto, ref _condutorCelularCompleto);
                ValidateIsEmpty(CondutorInstance.Telefone3DDD, ref _condutorFaxDDD);
                ValidateIsEmpty(CondutorInstance.Telefone3, ref _condutorFax);
                ValidateIsEmpty(CondutorInstance.FaxCompleto, ref _condutorFaxCompleto);
                ValidateIsEmpty(CondutorInstance.Email, ref _condutorEmail);
                ValidateIsEmpty(CondutorInstance.DocumentoNumero, ref _condutorDocumentoNumero);
                ValidateIsEmpty(CondutorInstance.DocumentoTipo, ref _condutorDocumentoTipo);
                ValidateIsEmpty(CondutorInstance.Complemento, ref _condutorComplemento);
            }


            //CARACTERISTICAS
            CaracteristicaSerproViewListInfo CaracteristicaSerproViewListInfoAtual;
            // This is the second lookup of the same characteristic id, after the one at the
            // marca/modelo step. A failure here stops construction with an exception.
            if (!CaracteristicaSerproViewListInfo.TryGetById(servicoInstance.CaracteristicaAtualSerproId, out CaracteristicaSerproViewListInfoAtual).Sucesso)
                throw new InvalidOperationException("Não foi possível obter a característica SERPRO do serviço.");

            // When the view returns no rows, the plate-or-invoice field and all Caracteristica
            // fields stay empty rather than "ND".
            if (CaracteristicaSerproViewListInfoAtual.Count > 0)
            {
                // The length check uses the raw plate: "ABC1234" has 7 characters and is kept,
                // while a masked "ABC-1234" has 8 and leads to the invoice branch.
                if ((String.IsNullOrEmpty(MaskedString.RemoveMask(servicoInstance.Placa))) || (servicoInstance.Placa.Length != 7))
                {
                    // Example: invoice number 123 gives "NF: 123".
                    _servicoPlacaNotaFiscalVeiculo = String.Format("NF: {0}", CaracteristicaSerproViewListInfoAtual[0].NotaFiscalVeiculoNumero.ToString());
                }
                else
                {
                    // Here the plate is non-empty after unmasking, so the assignment stores the
                    // plate itself.
                    ValidateIsEmpty(servicoInstance.Placa, ref _servicoPlacaNotaFiscalVeiculo);
                }
                // Empty chassis becomes "ND"; the suffix check below compares the raw value, so
                // "ND" never gets the suffix.
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].Chassi, ref _caracteristicaChassiAtual);
                // The suffix is appended with no separator, e.g. chassis "X" with remarking type 1
                // becomes "XREM".
                if (CaracteristicaSerproViewListInfoAtual[0].Chassi != String.Empty && CaracteristicaSerproViewListInfoAtual[0].ChassiTipoRemarcacao == 1)
                    _caracteristicaChassiAtual += "REM";
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].EspecieVeiculo, ref _caracteristicaEspecieAtual);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].TipoVeiculo, ref _caracteristicaTipoVeiculoAtual);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].Combustivel, ref _caracteristicaCombustivelAtual);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].Carrocaria, ref _caracteristicaCarrocariaAtual);
                // A number's text form is never empty, so a zero capacity reads "0" here, not
                // "ND".
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].CapacidadePassageiros.ToString(), ref _caracteristicaCapacidadePassageirosAtualString);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].CapacidadeCarga.ToString(), ref _caracteristicaCapacidadeCargaAtualString);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].Cilindradas.ToString(), ref _caracteristicaCilindradasAtualString);
                // "N2" adds group separators and two decimals, e.g. 1500 becomes "1.500,00" under
                // a comma culture; zero becomes "0,00", which the getter maps to "ND".
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].Cmt.ToString("N2"), ref _caracteristicaCmtAtual);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].Tara.ToString("N2"), ref _caracteristicaTaraAtualString);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].Cor, ref _caracteristicaCorAtual);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].MarcaModelo, ref _caracteristicaMarcaModeloAtual);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].Potencia.ToString(), ref _caracteristicaPotenciaAtualString);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].Pbt.ToString("N2"), ref _caracteristicaPbtAtualString);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].AnoFabricacao.ToString(), ref _caracteristicaAnoFabricacaoStringAtual);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].AnoModelo.ToString(), ref _caracteristicaAnoModeloAtualString);
                ValidateIsEmpty(CaracteristicaSerproViewListInfoAtual[0].Renavam, ref _caracteristicaRenavamAtual);
            }

            //TRILHO DE AUDITORIA - ANALISES DOS GASES
            AnaliseGasesViewListInfo ListaAnaliseGases = AnaliseGasesViewListInfo.GetPorServicoId(servicoInstance.Id);
            // Only the first gas-analysis row of the service is copied.
            if (ListaAnaliseGases.Count > 0)
            {
                AnaliseGasesViewChildInfo AnaliseGasesInstance = ListaAnaliseGases[0];
                _analiseGasesCombustivelMarchaLentaCO = AnaliseGasesInstance.CombustivelMarchaLentaCO;
                _analiseGasesCombustivelMarchaLentaDL = AnaliseGasesInstance.CombustivelMarchaLentaDL;
                _analiseGasesCombustivelMarchaLentaHC = AnaliseGasesInstance.CombustivelMarchaLentaHC;
                _analiseGasesCombustivelMarchaLentaRPM = AnaliseGasesInstance.CombustivelMarchaLentaRPM;
                _analiseGasesCombustivelMarchaAceleradaCO = AnaliseGasesInstance.CombustivelMarchaAceleradaCO;
                _analiseGasesCombustivelMarchaAceleradaDL = AnaliseGasesInstance.CombustivelMarchaAceleradaDL;
                _analiseGasesCombustivelMarchaAceleradaHC = AnaliseGasesInstance.CombustivelMarchaAceleradaHC;
                _analiseGasesCombustivelMarchaAceleradaRPM = AnaliseGasesInstance.CombustivelMarchaAceleradaRPM;
                _analiseGasesGnvMarchaLentaCO = AnaliseGasesInstance.GnvMarchaLentaCO;
                _analiseGasesGnvMarchaLentaDL = AnaliseGasesInstance.GnvMarchaLentaDL;
                _analiseGasesGnvMarchaLentaHC = AnaliseGasesInstance.GnvMarchaLentaHC;
                _analiseGasesGnvMarchaLentaRPM = AnaliseGasesInstance.GnvMarchaLentaRPM;
                _analiseGasesGnvMarchaAceleradaCO = AnaliseGasesInstance.GnvMarchaAceleradaCO;
                _analiseGasesGnvMarchaAceleradaDL = AnaliseGasesInstance.GnvMarchaAceleradaDL;
                _analiseGasesGnvMarchaAceleradaHC = AnaliseGasesInstance.GnvMarchaAceleradaHC;
                _analiseGasesGnvMarchaAceleradaRPM = AnaliseGasesInstance.GnvMarchaAceleradaRPM;
            }

            //GNV - Gás Natural Veicular
            GNVViewListInfo ListaGNVs = GNVViewListInfo.GetPorServicoId(servicoInstance.Id);
            // Loaded only when the view shows a GNV record, so the GNV object is never fetched for
            // services without one.
            GNV GNVInstance = null;
            if (ListaGNVs.Count > 0)
            {
                // Fetched by service id, the same key used for the view check above.
                GNVInstance = GNV.GetGNV(servicoInstance.Id);
                ValidateIsEmpty(GNVInstance.RedutorMarca, ref _gnvMarcaRedutor);
                ValidateIsEmpty(GNVInstance.RedutorNumeroSerie, ref _gnvNumeroSerieRedutor);
                ValidateIsEmpty(GNVInstance.SeloNumero, ref _gnvSeloNumero);
                ValidateIsEmpty(GNVInstance.InstaladorIdentificacao, ref _gnvInstaladorIdentificacao);
                ValidateIsEmpty(GNVInstance.NumeroCertificacaoOutros, ref _gnvNumeroCertificacaoOutros);
                ValidateIsEmpty(GNVInstance.NumeroAtestadoQualidade.ToString(), ref _gnvNumeroAtestadoQualidadeString);
                ValidateIsEmpty(GNVInstance.InstaladorNome, ref _gnvInstaladorNome);
                ValidateIsEmpty(GNVInstance.CagnNumero, ref _gnvCagnNumero);
                ValidateIsEmpty(GNVInstance.CagnNomeKit, ref _gnvCagnKit);
                ValidateIsEmpty(GNVInstance.CagnNomeEmpresa, ref _gnvCagnNomeEmpresa);

                // Combines the already substituted values, so an empty brand and serial give "ND /
                // ND".
                _gnvMarcaRedutorNumeroSerie = String.Format("{0} / {1}", _gnvMarcaRedutor, _gnvNumeroSerieRedutor);
                _gnvInstaladorIdentificacaoNome = String.Format("{0} / {1}", _gnvInstaladorIdentificacao, _gnvInstaladorNome);

                // Takes the cylinders from the loaded GNV object rather than querying them again.
                _dadosCilindros = GNVInstance.Cilindros;
            }
            else
            {
                //Obter os dados do cilindro para o instalador diferenciado
                _dadosCilindros = GNVCilindroList.Get(servicoInstance.Id);
            }

            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoria || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                // Uses += on the empty field, so the warning is the first text and observations
                // follow it directly.
                _observacoesCsv += "ESTE DOCUMENTO FOI EMITIDO UTILIZANDO O FLUXO DE AUDITORIA/TREINAMENTO E NÃO É VÁLIDO";
            }

            //OBTEM AS OBSERVAÇÕES
            foreach (ObservacaoChild item in ObservacaoList.Get(servicoInstance.Id))
            {
                // Each observation ends with "\n", so the text always ends with a newline when at
                // least one observation exists.
                _observacoesCsv = _observacoesCsv + item.Descricao + "\n";
            }

            // The unit comes from UnidadeOrganizacionalInfo.Instance, so stamp and portaria data
            // reflect that unit, not a unit stored on the service.
            UnidadeOrganizacionalDadosAdicionais unidadeOrganizacionalDadosAdicionaisInstance = UnidadeOrganizacionalDadosAdicionais.Get(UnidadeOrganizacionalInfo.Instance.Id);
            _carimbo = unidadeOrganizacionalDadosAdicionaisInstance.Carimbo;

            // Text of the service's authorization number; the description and expiry follow
            // unchanged.
            _autorizacaoNumero = servicoInstance.AutorizacaoNumero.ToString();
            _autorizacaoDescricao = servicoInstance.AutorizacaoDescricao;
            _autorizacaoDataVencimento = servicoInstance.AutorizacaoDataVencimento;

            // Replaces the empty array from the field initializer with the operational parameter's
            // logo.
            _logoMarca = ParametrosOperacionais.Instance.Logomarca;

            // Read from the same additional-data object as the stamp, fetched once for both uses.
            _orgaoNumeroAnoPortaria = unidadeOrganizacionalDadosAdicionaisInstance.NumeroAnoPortaria;
            _orgaoDataValidadePortaria = unidadeOrganizacionalDadosAdicionaisInstance.DataValidadePortaria;            

            InspecaoMecanizadaViewListInfo ListaInspecaoMecanizada = InspecaoMecanizadaViewListInfo.ObterPorServicoId(servicoInstance.Id);
            // Only the first mechanized-inspection row is copied; without one, every mechanized
            // field stays zero or false.
            if (ListaInspecaoMecanizada.Count > 0)
            {
                _inspecaoMecanizadaDesalinhamentoEixo1 = ListaInspecaoMecanizada[0].DesalinhamentoEixo1;
                _inspecaoMecanizadaDesalinhamentoEixo2 = ListaInspecaoMecanizada[0].DesalinhamentoEixo2;
                _inspecaoMecanizadaDesequilibrioEixoDianteiro = ListaInspecaoMecanizada[0].DesequilibrioEixoDianteiro;
                _inspecaoMecanizadaDesequilibrioEixoTraseiro = ListaInspecaoMecanizada[0].DesequilibrioEixoTraseiro;
                _inspecaoMecanizadaEixoDianteiroEsquerdo = ListaInspecaoMecanizada[0].EixoDianteiroEsquerdo;
                _inspecaoMecanizadaEixoDianteiroDireito = ListaInspecaoMecanizada[0].EixoDianteiroDireito;
                _inspecaoMecanizadaEixoTraseiroEsquerdo = ListaInspecaoMecanizada[0].EixoTraseiroEsquerdo;
                _inspecaoMecanizadaEixoTraseiroDireito = ListaInspecaoMecanizada[0].EixoTraseiroDireito;
                _inspecaoMecanizadaDesequilibrioEixo1 = ListaInspecaoMecanizada[0].DesequilibrioEixo1;
                _inspecaoMecanizadaDesequilibrioEixo2 = ListaInspecaoMecanizada[0].DesequilibrioEixo2;
                _inspecaoMecanizadaDesequilibrioEixo3 = ListaInspecaoMecanizada[0].DesequilibrioEixo3;
                _inspecaoMecanizadaDesequilibrioEixo4 = ListaInspecaoMecanizada[0].DesequilibrioEixo4;
                _inspecaoMecanizadaDesequilibrioEixo5 = ListaInspecaoMecanizada[0].DesequilibrioEixo5;
                _inspecaoMecanizadaEficienciaTotalFrenagem = ListaInspecaoMecanizada[0].EficienciaTotalFrenagem;
                _inspecaoMecanizadaEficiencia = ListaInspecaoMecanizada[0].Eficiencia;
                // Drives the "NA" rule of the per-axle braking properties.
                _inspecaoMecanizadaNumeroEixos = ListaInspecaoMecanizada[0].NumeroEixos;
                _inspecaoMecanizadaVeiculoPossui2EixosDirecionais = ListaInspecaoMecanizada[0].VeiculoPossui2EixosDirecionais;
                _eficienciaFrenagemEixo1 = ListaInspecaoMecanizada[0].EficienciaFrenagemEixo1;
                _eficienciaFrenagemEixo2 = ListaInspecaoMecanizada[0].EficienciaFrenagemEixo2;
                _eficienciaFrenagemEixo3 = ListaInspecaoMecanizada[0].EficienciaFrenagemEixo3;
                _eficienciaFrenagemEixo4 = ListaInspecaoMecanizada[0].EficienciaFrenagemEixo4;
                _eficienciaFrenagemEixo5 = ListaInspecaoMecanizada[0].EficienciaFrenagemEixo5;
            }
        }

        /// <summary>
        /// Despite its name it only assigns: an empty source becomes "ND", any other value is
        /// copied. A null source is not equal to String.Empty, so null is copied as null rather
        /// than turned into "ND".
        /// </summary>
        private void ValidateIsEmpty(String field, ref String _atribute)
        {
            // Only the exact empty string counts; whitespace such as " " is copied as is.
            if (field == String.Empty)
            {
                _atribute = "ND";
            }
            else
            {
                _atribute = field;
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Returns an instance with no service data; GetDataSetRepresentation can still build a
        /// DataSet from it because it fills the missing lists first.
        /// </summary>
        public static DadosDefeito New()
        {
            return new DadosDefeito();
        }

        /// <summary>
        /// Builds the full report data and can throw InvalidOperationException when a
        /// characteristic lookup fails; it does not itself call CanGetObject.
        /// </summary>
        public static DadosDefeito GetNaoConformidade(Servico servicoInstance, SIV.Library.Inspecoes.Inspecao inspecaoInstance)
        {
            return new DadosDefeito(servicoInstance, inspecaoInstance);
        } 

        #endregion

        /// <summary>
        /// Turns RQA checklist items into defect rows. Level 1 and level 2 items only provide group
        /// descriptions, and other items with condition "R" become rows labelled with their two
        /// parent groups.
        /// </summary>
        private DadosDefeitoList ObterNaoConformidadesRQA()
        {
            DadosDefeitoList retorno = new DadosDefeitoList();

            // Keyed by group code; the first description seen for a code is kept and later
            // duplicates are ignored.
            System.Collections.Generic.Dictionary<String, String> dictionaryNivel1 = new System.Collections.Generic.Dictionary<string, string>();
            System.Collections.Generic.Dictionary<String, String> dictionaryNivel2 = new System.Collections.Generic.Dictionary<string, string>();

            // Reads the checklist for the stored inspection and the service's RQA project, which
            // is why the constructor sets both fields before calling this.
            SIV.Library.RQA.CheckListInspecoes.RQACheckListInspecaoList list = SIV.Library.RQA.CheckListInspecoes.RQACheckListInspecaoList.Get(_inspecao.Id, _servico.ProjetoRQAIdentificacao);

            foreach (SIV.Library.RQA.CheckListInspecoes.RQACheckListInspecaoChild item in list)
            {
                // Items at level 1 and level 2 never become defect rows themselves.
                if (item.Nivel == 1)
                {
                    if (!dictionaryNivel1.ContainsKey(item.Codigo))
                    {
                        dictionaryNivel1.Add(item.Codigo, item.Descricao);
                    }
                }
                else if (item.Nivel == 2)
                {
                    if (!dictionaryNivel2.ContainsKey(item.Codigo))
                    {
                        dictionaryNivel2.Add(item.Codigo, item.Descricao);
                    }
                }
                else if (item.Condicao == "R")
                {
                    // Example: code "3.2.5" gives group "3" and subgroup "3.2". Codes here need at
                    // least one dot; a code without one makes codigos[1] throw
                    // IndexOutOfRangeException.
                    String[] codigos = item.Codigo.Split('.');
                    String nivel1 = codigos[0];
                    String nivel2 = codigos[0] + "." + codigos[1];

                    String stringNivel1 = String.Empty;
                    // A parent group that has not yet been read leaves the description null,
                    // because TryGetValue sets the out value to null on a miss; a parent must come
                    // before its children in the list.
                    dictionaryNivel1.TryGetValue(nivel1, out stringNivel1);

                    String stringNivel2 = String.Empty;
                    dictionaryNivel2.TryGetValue(nivel2, out stringNivel2);

                    // Every RQA row gets Guid.Empty as its id, so these rows cannot be told apart
                    // by id.
                    SIV.Library.SERPRO.Relatorios.Defeitos.DadosDefeitoChild NC = new SIV.Library.SERPRO.Relatorios.Defeitos.DadosDefeitoChild(Guid.Empty, 
                                                                                                                              nivel1, 
                                                                                                                              stringNivel1, 
                                                                                                                              nivel2, 
                                                                                                                              stringNivel2, 
                                                                                                                              item.Codigo, 
                                                                                                                              item.Descricao,
                                                                                                                              item.DescricaoAdicional);

                    // Rows keep the checklist's order; items with any other condition are skipped.
                    retorno.InserirNovo(NC);
                }
            }

            // Returns an empty list when the checklist has no "R" items.
            return retorno;
        }

        #region Relatório Não Conformidade

        /// <summary>
        /// Salva o XML Schema
        /// </summary>        
        public DataSet SaveXmlSchema(String fileName)
        {
            // Builds the DataSet first, so the written schema always matches the tables
            // GetDataSetRepresentation produces; the DataSet is returned so the caller need not
            // build it again.
            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);            
            return ds;
        }

        /// <summary>
        /// Cria DataSet que representa o reltório
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            //se não possuir, cria listas vazias
            if (_defeitoList == null)
                _defeitoList = DadosDefeitoList.GetDadosDefeitoList(0);

            // Together with the defect-list check above, this replaces nulls left by New with
            // lists fetched for id 0. It changes the object's own fields, so a later call finds
            // them already set.
            if (_dadosCilindros == null)
                _dadosCilindros = GNVCilindroList.Get(0);

            // The field initializer already creates this list; the check only matters if it were
            // ever set to null.
            if (_procedimentoEscopo == null)
                _procedimentoEscopo = new System.Collections.Generic.List<ProcedimentoEscopoLista>();

            // One adapter fills all four tables; the first Fill reads this object's public
            // properties into the NaoConformidadeDataSet table.
            ObjectAdapter adapter = new ObjectAdapter();
            DataSet ds = new DataSet("NaoConformidade");
            //Adiciona o DataTable NaoConformidadeDataSet
            adapter.Fill(ds, "NaoConformidadeDataSet", this);

            // The three list tables are filled after the main one, each from the list held in the
            // matching field.
            adapter.Fill(ds, "NaoConformidadeItem", _defeitoList);
            adapter.Fill(ds, "ProcedimentoEscopos", _procedimentoEscopo);
            adapter.Fill(ds, "DadosCilindros", _dadosCilindros);
            return ds;
        }        
        #endregion

        public static bool CanGetObject()
        {
            // Permission is checked against the current CSLA user's role "DocNaoConformidadeGet";
            // no other rule takes part.
            return Csla.ApplicationContext.User.IsInRole("DocNaoConformidadeGet");
        }
    }
}
