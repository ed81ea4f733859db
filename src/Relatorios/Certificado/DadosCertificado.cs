/*
 * Gathers everything an inspection certificate report prints into one serializable object, built
 * from a service (Servico) and its inspection. The private two-argument constructor, reached
 * through GetCertificado, runs a long fixed sequence of lookups: certificate, invoice,
 * technicians, process, owner, organization, scopes, vehicle characteristics, mechanized
 * inspection, GNV, photos, gas analysis, parameters and authorizations. It takes the Serpro
 * lookups when the service type is LaudoSerpro or LaudoAuditoriaSerpro and the plain ones
 * otherwise, and ValidateIsEmpty turns most empty source values into "ND". The helpers
 * PreencherTipoCsv, PreencherEscopo and PreencherEscopoSerpro read fields set earlier in the
 * constructor, so its step order matters, and several failed lookups end construction early with a
 * return, leaving later fields at their starting values. GetDataSetRepresentation then exposes the
 * object and its lists as named DataSet tables for the report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using OtimizaCsla.Data;
using Csla;
using SIV.Library.Servicos;
using FiscalLibrary.NotaFiscal;
using SIV.Library.AnaliseGases;
using SIV.Library.Gnv;
using SIV.Library.Relatorios.CSV;
using PrincipalLibrary.Contatos;
using SIV.Library.Tabelas.TabelaCertificado;
using SIV.Library.SERPRO.Relatorios.Autorizacoes;
using SIV.Library.Usuarios;
using SIV.Library.Tabelas.TabelaPortarias;
using SIV.Library.Processos;
using SIV.Library.Observacoes;
using SIV.Library.Inspecoes;
using SIV.Library.Caracteristicas;
using SIV.Library.Fotos;
using SIV.Library.UnidadeOrganizacionalDados;
using SIV.Library.InspecoesMecanizadas;
using OtimizaCoreSF;
using ClientDeployment.Library;
using System.Xml.Serialization;
using SIV.Library.Fotos.Laudo;
using PrincipalLibrary;
using SIV.Library.Parametros;
using Otimiza;
using SIV.Library.SERPRO.Tabelas.TiposCsvSerpro;
using SIV.Library.SERPRO.ProcedimentosEscoposServicos;
using SIV.Library.SERPRO.ProcedimentosEscopos;
using SIV.Library.SERPRO.Relatorios.Csv;
using SIV.Library.SERPRO.DadosEspecificos;
using SIV.Library.SERPRO.Caracteristicas;
using SIV.Library.ProcedimentosEscoposServicos;
using SIV.Library.ProcedimentosEscopos;
using SIVWinMensagens;

namespace SIV.Library.Relatorios.Certificado
{
    /// <summary>
    /// DadosCertificado
    /// </summary>
    [Serializable()]
    public class DadosCertificado : DataReport, IDataReport
    {
        #region Classes

        #endregion

        #region Atributos

        #region Membros

        #region membros padrão

        /// <summary>
        /// Two identifier/name pairs exposed as public static fields. Because they are mutable
        /// statics rather than constants, a reassignment anywhere changes them for every later
        /// reader in the process.
        /// </summary>
        public static string GuidCertificado = "7444FB51-ADB3-4575-BE88-AFE973B9AB84";
        public static string NomeCertificado = "Certificado";
        public static string GuidCertificadoAcessibilidade = "587EF5E7-8D7C-4684-AB4E-8CDBBFDCE02C";
        public static string NomeCertificadoAcessibilidade = "CertificadoAcessibilidade";

        #endregion

        #region CsvInfo

        /// <summary>
        /// CSV data for non-Serpro services, loaded in the constructor by CsvInfo.GetCsvInfo.
        /// GetDataSetRepresentation creates an empty one with CsvInfo.New when it is still null, so
        /// the Csv and DadosEspecificos tables can still be filled.
        /// </summary>
        private CsvInfo _csvInfo;
        /// <summary>
        /// Serpro counterpart of _csvInfo, loaded only for LaudoSerpro and LaudoAuditoriaSerpro
        /// services. The constructor loads exactly one of the two CSV fields, and
        /// GetDataSetRepresentation fills in an empty default on demand.
        /// </summary>
        private CsvSerproInfo _csvSerproInfo;

        #endregion

        #region ServicoInstance

        /// <summary>
        /// The service passed to the constructor. It stays null for objects made by New, which
        /// makes GetDataSetRepresentation pick the CSV source from ParametrosOperacionais instead
        /// of from the service type; ServicoCertificadoNumeroFormatado reads its opening year.
        /// </summary>
        Servicos.Servico servicoInstance;

        #endregion

        #region Escopo

        /// <summary>
        /// Set to true when the first MELMELIN entry of a non-withdrawn Serpro scope has code 1007;
        /// both PreencherTipoCsv and the constructor run that scan. It feeds the GNV type, the
        /// receipt declaration and the requalification description.
        /// </summary>
        private bool _possuiEscopoGnvInicial = false;
        /// <summary>
        /// Becomes true only when the requalification description built near the end of the
        /// constructor is not empty, so an early return before that step leaves it false.
        /// </summary>
        private bool _exibirDataProximaRequalificacao;

        #endregion

        #region Específicos dos Mercados

        #region Dravolin

        /// <summary>
        /// Cylinder requalification warnings built by ObterDescricaoDataProximaRequalificacao, one
        /// line per cylinder, each ending in a carriage return and line feed.
        /// </summary>
        private string _descricaoDataProximaRequalificacao = string.Empty;
        /// <summary>
        /// Starts true and is recomputed from the service type in the constructor. It controls the
        /// test banner in ServicoCertificadoNumeroFormatado and the notice added in front of the
        /// observations.
        /// </summary>
        private bool _isServicoDravolin = true;
        /// <summary>
        /// Raised when the service has market-specific data. For Serpro services that means any
        /// specific-data row, or a SINISTRADO, GNV-initial or GNV_PERIODICO type; for other
        /// services, a CSV type whose characteristic type is not NaoAplicavel.
        /// </summary>
        private bool _contemDadosEspecificos = false;
        /// <summary>
        /// Copied from the service's UtilizarFotoManualCertificado flag. The same flag makes the
        /// photo fallback take the first manual photo.
        /// </summary>
        private bool _utilizarPrimeiraFotoAdicionalCI = false;

        #endregion

        /// <summary>
        /// PrimeiroCertificado
        /// </summary>
        private DateTime _dataPrimeiraInspecao = DateTime.MinValue;

        #endregion

        #region Servico

        /// <summary>
        /// Id
        /// </summary>
        private int _id;

        #region GNV

        /// <summary>
        /// ServicoInspecaoGnv
        /// </summary>
        private bool _inspecaoGnv = false;

        #endregion

        #region Cabecário

        /// <summary>
        /// GNV category text: "INICIAL", "RETIRADA" or "PERIODICO", set by PreencherTipoCsv and
        /// again by the Serpro branch of the constructor. It stays empty for services without a GNV
        /// case.
        /// </summary>
        private string _tipoGnv = string.Empty;

        /// <summary>
        /// ServicoNumero
        /// </summary>
        private string _servicoNumeroString = string.Empty;

        #region Certificado

        /// <summary>
        /// Certificate number chosen in the constructor, either from the approved certificate or,
        /// for a cancelled or in-correction inspection, from the certificate of the other status.
        /// It is 0 when none is chosen, which makes ServicoCertificadoNumeroFormatado return an
        /// empty string.
        /// </summary>
        private int _servicoCertificadoNumero;
        /// <summary>
        /// Filled from the ServicoId of the first gas analysis row. It remains 0 when there is no
        /// row or the gas lookup throws.
        /// </summary>
        private int _servicoIdCertificado;

        #endregion

        /// <summary>
        /// DadosAutorizacoes
        /// </summary>
        private List<DadoAutorizacao> _dadosAutorizacoes = new List<DadoAutorizacao>();

        #region AutorizacaoNumero

        /// <summary>
        /// Authorization number text. It holds "N/A" when no single authorization number applies,
        /// as decided in the constructor's authorization step.
        /// </summary>
        private string _servicoAutorizacaoNumeroString = string.Empty;

        #endregion

        #region AberturaDataHora

        /// <summary>
        /// ServicoAberturaDataHora
        /// </summary>
        private DateTime _servicoAberturaDataHora = DateTime.MinValue;

        /// <summary>
        /// ServicoAberturaDataHoraString
        /// </summary>
        private string _servicoAberturaDataHoraString = string.Empty;

        #endregion

        /// <summary>
        /// Numeric CSV type copied from the service. PreencherEscopo and the non-Serpro branches of
        /// the constructor choose their wording and validity dates by its value.
        /// </summary>
        private int _tipoCsvId;

        /// <summary>
        /// ServicoNotaFiscal
        /// </summary>
        private string _servicoPlacaNotaFiscal = string.Empty;

        #region DataLimiteRetorno

        /// <summary>
        /// ServicoDataLimiteRetorno
        /// </summary>
        private string _dataLimiteRetorno = string.Empty;

        #endregion

        #region ConcluidoDataHora

        /// <summary>
        /// ConcluidoDataHora
        /// </summary>
        private string _concluidoDataHora = string.Empty;

        #endregion

        #region Prisma

        /// <summary>
        /// PrismaString
        /// </summary>
        private string _prismaString = string.Empty;

        #endregion

        #region Chassi

        /// <summary>
        /// ServicoChassi
        /// </summary>
        private string _servicoChassi = string.Empty;

        #endregion

        #region PortariaInmetro + Regulamento

        /// <summary>
        /// PortariaInmetro
        /// </summary>
        private string _portariaInmetro = "n/d";

        /// <summary>
        /// Escopo
        /// </summary>
        private string _escopo = "N/D";

        /// <summary>
        /// Regulamento
        /// </summary>
        private string _regulamento = string.Empty;

        /// <summary>
        /// PortariaRegulamento
        /// </summary>
        private string _portariaRegulamento = string.Empty;

        /// <summary>
        /// EscopoPortariaRegulamento
        /// </summary>
        private string _escopoPortariaRegulamento = string.Empty;

        #endregion

        /// <summary>
        /// ServicoTipoCsvId
        /// </summary>
        private string _tipoCsvSerproId = string.Empty;

        /// <summary>
        /// AutorizacaoDescricao
        /// </summary>
        private string _autorizacaoDescricao = string.Empty;


        #region Propriedades para geração do Check Digit

        /// <summary>
        /// Serviço Analises de Gases
        /// </summary>
        private bool _servicoAnaliseGases;

        /// <summary>
        /// SerivicoDataEmissaoString
        /// </summary>
        private string _servicoDataEmissaoString = string.Empty;

        /// <summary>
        /// ServicoGNV
        /// </summary>
        private bool _servicoGNV;

        /// <summary>
        /// ServicoUsuarioNome
        /// </summary>
        private string _servicoUsuarioNome = string.Empty;

        #endregion

        #endregion

        #region Veículo

        #region Original

        #region PlacaOriginal

        /// <summary>
        /// PlacaOriginal
        /// </summary>
        private string _placaOriginal = string.Empty;

        #endregion

        #region ChassiOriginal

        /// <summary>
        /// ChassiOriginal
        /// </summary>
        private string _chassiOriginal = string.Empty;

        #endregion

        #region EspecieOriginal

        /// <summary>
        /// EspecieOriginal
        /// </summary>
        private string _especieOriginal = string.Empty;

        #endregion

        #region TipoVeiculoOriginal

        /// <summary>
        /// TipoVeiculoOriginal
        /// </summary>
        private string _tipoVeiculoOriginal = string.Empty;

        /// <summary>
        /// EspecieTipoVeiculoOriginal
        /// </summary>
        private string _especieTipoVeiculoOriginal = string.Empty;

        #endregion

        #region RenavamOriginal

        /// <summary>
        /// RenavamOriginal
        /// </summary>
        private string _renavamOriginal = string.Empty;

        #endregion

        #region CarrocariaOriginal

        /// <summary>
        /// CarrocariaOriginal
        /// </summary>
        private string _carrocariaOriginal = string.Empty;

        #endregion

        #region MarcaModeloVersaoOriginal

        /// <summary>
        /// MarcaModeloVersaoOriginal
        /// </summary>
        private string _marcaModeloVersaoOriginal = string.Empty;

        #endregion

        #region CorOriginal

        /// <summary>
        /// CorOriginal
        /// </summary>
        private string _corOriginal = string.Empty;

        #endregion

        #region AnoFabricacaoOriginal

        /// <summary>
        /// AnoFabricacaoOriginalString
        /// </summary>
        private string _anoFabricacaoOriginalString = string.Empty;

        /// <summary>
        /// AnoFabricacaoAnoModeloOriginalString
        /// </summary>
        public string AnoFabricacaoAnoModeloOriginalString
        {
            // Joins fabrication and model years with " / ". With a loaded characteristic both
            // parts hold numbers or "ND"; without any characteristic row both stay empty and the
            // result is just " / ".
            get { return string.Format("{0} / {1}", _anoFabricacaoOriginalString, _anoModeloOriginalString); }
        }

        #endregion

        #region AnoModeloOriginal

        /// <summary>
        /// AnoModeloOriginalString
        /// </summary>
        private string _anoModeloOriginalString = string.Empty;

        #endregion

        #region CombustivelOriginal

        /// <summary>
        /// CombustivelOriginal
        /// </summary>
        private string _combustivelOriginal = string.Empty;

        #endregion

        #region PotenciaOriginal

        /// <summary>
        /// PotenciaOriginalString
        /// </summary>
        private string _potenciaOriginalString = string.Empty;

        #endregion

        #region CilindradaOriginal

        /// <summary>
        /// CilindradasOriginalString
        /// </summary>
        private string _cilindradasOriginalString = string.Empty;

        #endregion

        #region TaraOriginal

        /// <summary>
        /// TaraOriginalString
        /// </summary>
        private string _taraOriginalString = string.Empty;

        #endregion

        #region PbtOriginal

        /// <summary>
        /// PbtOriginalString
        /// </summary>
        private string _pbtOriginalString = string.Empty;

        #endregion

        #region CmtOriginal

        /// <summary>
        /// CmtOriginal
        /// </summary>
        private string _cmtOriginal = string.Empty;

        #endregion

        #region CapacidadePassageirosOriginal

        /// <summary>
        /// CapacidadePassageirosOriginalString
        /// </summary>
        private string _capacidadePassageirosOriginalString = string.Empty;

        #endregion

        #region CapacidadeCargaOriginal

        /// <summary>
        /// CapacidadeCargaOriginalString
        /// </summary>
        private string _capacidadeCargaOriginalString = string.Empty;

        /// <summary>
        /// CapacidadeCargaPassageirosOriginal
        /// </summary>
        public string CapacidadeCargaPassageirosOriginalString
        {
            // Lays out passengers and cargo as "{passengers} P / {cargo} TON"; for example 5
            // passengers and a cargo text of 1,50 give "5 P / 1,50 TON". The cargo text is
            // N2-formatted, so its decimal separator follows the current culture.
            get { return string.Format("{0} P / {1} TON", _capacidadePassageirosOriginalString, _capacidadeCargaOriginalString); }
        }

        #endregion

        #endregion

        #region Atual

        #region PlacaAtual

        /// <summary>
        /// PlacaAtual
        /// </summary>
        private string _placaAtual = string.Empty;

        #endregion

        #region ChassiAtual

        /// <summary>
        /// ChassiAtual
        /// </summary>
        private string _chassiAtual = string.Empty;

        #endregion

        #region EspecieAtual

        /// <summary>
        /// EspecieAtual
        /// </summary>
        private string _especieAtual = string.Empty;

        #endregion

        #region TipoVeiculoAtual

        /// <summary>
        /// TipoVeiculoAtual
        /// </summary>
        private string _tipoVeiculoAtual = string.Empty;

        /// <summary>
        /// EspecieTipoVeiculoAtual
        /// </summary>
        private string _especieTipoVeiculoAtual = string.Empty;

        #endregion

        #region RenavamAtual

        /// <summary>
        /// RenavamAtual
        /// </summary>
        private string _renavamAtual = string.Empty;

        #endregion

        #region CarrocariaAtual

        /// <summary>
        /// CarrocariaAtual
        /// </summary>
        private string _carrocariaAtual = string.Empty;

        #endregion

        #region MarcaModeloVersaoAtual

        /// <summary>
        /// MarcaModeloVersaoAtual
        /// </summary>
        private string _marcaModeloVersaoAtual = string.Empty;


        /// <summary>
        /// VersaoAtual
        /// </summary>
        private string _versaoAtual = string.Empty;

        #endregion

        #region CorAtual

        /// <summary>
        /// CorAtual
        /// </summary>
        private string _corAtual = string.Empty;

        #endregion

        #region AnoFabricacaoAtual

        /// <summary>
        /// AnoFabricacaoStringAtual
        /// </summary>
        private string _anoFabricacaoStringAtual = string.Empty;

        /// <summary>
        /// AnoFabricacaoAnoModeloAtualString
        /// </summary>
        public string AnoFabricacaoAnoModeloAtualString
        {
            // Same " / " join as the original-vehicle version, applied to the years of the current
            // characteristic.
            get { return string.Format("{0} / {1}", _anoFabricacaoStringAtual, _anoModeloAtualString); }
        }

        #endregion

        #region AnoModeloAtual

        private string _anoModeloAtualString = string.Empty;

        #endregion

        #region CombustivelAtual

        /// <summary>
        /// CombustivelAtual
        /// </summary>
        private string _combustivelAtual = string.Empty;

        #endregion

        #region PotenciaAtual

        /// <summary>
        /// PotenciaAtualString
        /// </summary>
        private string _potenciaAtualString = string.Empty;

        #endregion

        #region CilindradaAtual

        /// <summary>
        /// CilindradaAtualString
        /// </summary>
        private string _cilindradasAtualString = string.Empty;

        #endregion

        #region TaraAtual

        /// <summary>
        /// TaraAtualString
        /// </summary>
        private string _taraAtualString = string.Empty;

        #endregion

        #region PbtAtual

        /// <summary>
        /// PbtAtualString
        /// </summary>
        private string _pbtAtualString = string.Empty;

        #endregion

        #region CmtAtual

        /// <summary>
        /// CmtAtual
        /// </summary>
        private string _cmtAtual = string.Empty;

        #endregion

        #region CapacidadePassageirosAtual

        /// <summary>
        /// CapacidadePassageirosAtualString
        /// </summary>
        private string _capacidadePassageirosAtualString = string.Empty;

        #endregion

        #region CapacidadeCargaAtual

        /// <summary>
        /// CapacidadeCargaAtualString
        /// </summary>
        private string _capacidadeCargaAtualString = string.Empty;

        /// <summary>
        /// CapacidadeCargaPassageirosAtual
        /// </summary>
        public string CapacidadeCargaPassageirosAtualString
        {
            // Same passenger and cargo layout as CapacidadeCargaPassageirosOriginalString, applied
            // to the current characteristic.
            get { return string.Format("{0} P / {1} TON", _capacidadePassageirosAtualString, _capacidadeCargaAtualString); }
        }

        #endregion

        #region NotaFiscalNumero

        /// <summary>
        /// NotaFiscalVeiculoNumero
        /// </summary>
        private string _notaFiscalVeiculoNumero = string.Empty;

        #endregion

        #region GNV

        #region CagnNumero

        /// <summary>
        /// CagnNumero
        /// </summary>
        private string _cagnNumero = string.Empty;

        #endregion

        #region CagnNomeEmpresa

        /// <summary>
        /// CagnNomeEmpresa
        /// </summary>
        private string _cagnNomeEmpresa = string.Empty;

        #endregion

        #region CagnNome

        /// <summary>
        /// CagnKit
        /// </summary>
        private string _cagnKit = string.Empty;

        #endregion

        #region SeloNumero

        /// <summary>
        /// SeloNumero
        /// </summary>
        private string _seloNumero = string.Empty;

        #endregion

        #region GNVNumeroCertificacaoOutros

        /// <summary>
        /// GNVNumeroCertificacaoOutros
        /// </summary>
        private string _gnvNumeroCertificacaoOutros = string.Empty;

        #endregion

        #region GnvInstaladorIdentificacaoNome

        /// <summary> 
        /// GnvInstaladorIdentificacao
        /// </summary> 
        private string _gnvInstaladorIdentificacao = string.Empty;

        /// <summary> 
        /// GnvInstaladorNome
        /// </summary> 
        private string _gnvInstaladorNome = string.Empty;

        /// <summary>
        /// GNVInstaladorIdentificacaoNome 
        /// </summary> 
        private string _gnvInstaladorIdentificacaoNome = string.Empty;

        #endregion

        #region NumeroAtestadoQualidade

        /// <summary>
        /// NumeroAtestadoQualidadeString
        /// </summary>
        private string _numeroAtestadoQualidadeString = string.Empty;

        #endregion

        #region GnvFabricante

        /// <summary>
        /// GnvFabricante
        /// </summary>
        private string _gnvFabricante = string.Empty;

        #endregion

        #region ProximaRequalificacao

        /// <summary>
        /// GNVDataProximaRequalificacaoString
        /// </summary>
        private string _gnvDataProximaRequalificacaoString = string.Empty;

        /// <summary>
        /// Lets the report show the requalification block only when
        /// DescricaoDataProximaRequalificacao holds at least one warning line.
        /// </summary>
        public bool ExibirDataProximaRequalificacao
        {
            get { return _exibirDataProximaRequalificacao; }
        }

        #endregion

        #region RedutorMarcaNumeroSerie

        /// <summary>
        /// GnvMarcaRedutor
        /// </summary>
        private string _gnvMarcaRedutor = string.Empty;

        /// <summary>
        /// GnvNumeroSerieRedutor
        /// </summary>
        private string _gnvNumeroSerieRedutor = string.Empty;

        /// <summary>
        /// GnvMarcaRedutorNumeroSerie
        /// </summary>
        private string _gnvMarcaRedutorNumeroSerie = string.Empty;

        #endregion

        #region Certificado

        #region DataValidade

        /// <summary>
        /// DataValidade
        /// </summary>
        private DateTime _dataValidade = DateTime.MinValue;

        /// <summary>
        /// DataValidadeString
        /// </summary>
        private string _dataValidadeString = string.Empty;

        #endregion

        #region DataProximaInspecao

        /// <summary>
        /// DataProximaInspecaoString
        /// </summary>
        private string _dataProximaInspecaoString = string.Empty;

        #endregion

        /// <summary>
        /// NotaFiscalServicoNumero
        /// </summary>
        private string _notaFiscalServicoNumero = string.Empty;

        #endregion

        #region Analise de Gases

        #region Combustivel

        #region Marcha Lenta

        #region CO

        /// <summary>
        /// CombustivelMarchaLentaCO
        /// </summary>
        private decimal _combustivelMarchaLentaCO;

        #endregion

        #region DL

        /// <summary>
        /// CombustivelMarchaLentaDL
        /// </summary>
        private decimal _combustivelMarchaLentaDL;

        #endregion

        #region HC

        /// <summary>
        /// CombustivelMarchaLentaHC
        /// </summary>
        private decimal _combustivelMarchaLentaHC;

        #endregion

        #region RPM

        /// <summary>
        /// CombustivelMarchaLentaRPM
        /// </summary>
        private int _combustivelMarchaLentaRPM;

        #endregion

        #endregion

        #region Marcha Acelerada

        #region CO

        /// <summary>
        /// CombustivelMarchaAceleradaCO
        /// </summary>
        private decimal _combustivelMarchaAceleradaCO;

        #endregion

        #region DL

        /// <summary>
        /// CombustivelMarchaAceleradaDL
        /// </summary>
        private decimal _combustivelMarchaAceleradaDL;

        #endregion

        #region CO

        /// <summary>
        /// CombustivelMarchaAceleradaHC
        /// </summary>
        private decimal _combustivelMarchaAceleradaHC;

        #endregion

        #region CO

        /// <summary>
        /// CombustivelMarchaAceleradaRPM
        /// </summary>
        private int _combustivelMarchaAceleradaRPM;

        #endregion

        #endregion

        #endregion

        #region Gnv

        #region Marcha Lenta

        #region CO

        /// <summary>
        /// GnvMarchaLentaCO
        /// </summary>
        private decimal _gnvMarchaLentaCO;

        /// <summary>
        /// GnvMarchaLentaCOString
        /// </summary>
        private string _gnvMarchaLentaCOString = string.Empty;

        #endregion

        #region DL

        /// <summary>
        /// GnvMarchaLentaDL
        /// </summary>
        private decimal _gnvMarchaLentaDL;

        #endregion

        #region HC

        /// <summary>
        /// GnvMarchaLentaHC
        /// </summary>
        private decimal _gnvMarchaLentaHC;

        #endregion

        #region RPM

        /// <summary>
        /// GnvMarchaLentaRPM
        /// </summary>
        private int _gnvMarchaLentaRPM;

        #endregion

        #endregion

        #region Marcha Acelerada

        #region CO

        /// <summary>
        /// GnvMarchaAceleradaCO
        /// </summary>
        private decimal _gnvMarchaAceleradaCO;

        #endregion

        #region DL

        /// <summary>
        /// GnvMarchaAceleradaDL
        /// </summary>
        private decimal _gnvMarchaAceleradaDL;

        #endregion

        #region HC

        /// <summary>
        /// GnvMarchaAceleradaHC
        /// </summary>
        private decimal _gnvMarchaAceleradaHC;

        #endregion

        #region Rpm

        /// <summary>
        /// GnvMarchaAceleradaRPM
        /// </summary>
        private int _gnvMarchaAceleradaRPM;

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion

        #region Inspecao

        #region Numero

        /// <summary>
        /// InspecaoDravolinCsvNumeroString
        /// </summary>
        private string _inspecaoDravolinCsvNumeroString = string.Empty;

        #endregion

        #region AberturaDataHora

        /// <summary>
        /// InspecaoAberturaDataHora
        /// </summary>
        private DateTime _inspecaoAberturaDataHora = DateTime.MinValue;

        #endregion

        #region ConcluidoDataHora

        /// <summary>
        /// InspecaoConcluidoDataHoraString
        /// </summary>
        private string _inspecaoConcluidoDataHoraString = string.Empty;

        #endregion

        #region ResponsavelTecnico

        #region Nome

        /// <summary>
        /// ResponsavelTecnicoNome
        /// </summary>
        private string _responsavelTecnicoNome = string.Empty;

        #endregion

        #region CREA

        /// <summary>
        /// ResponsavelTecnicoCrea
        /// </summary>
        private string _responsavelTecnicoCrea = string.Empty;

        #endregion

        #endregion

        #endregion

        #region UnidadeOrganizacional

        #region InmetroCodigo

        /// <summary>
        /// InMetroCodigoString
        /// </summary>
        private string _inmetroCodigoString = string.Empty;

        #endregion

        #region Carimbo

        /// <summary>
        /// OrgaoCarimbo
        /// </summary>
        private string _orgaoCarimbo = string.Empty;

        #endregion

        #region Codigo

        /// <summary>
        /// OrgaoCodigoString
        /// </summary>
        private string _orgaoCodigoString = string.Empty;

        #endregion

        #region NumeroAnoPortaria

        /// <summary>
        /// OrgaoNumeroAnoPortaria
        /// </summary>
        private string _orgaoNumeroAnoPortaria = string.Empty;

        #endregion

        #region DataValidadePortaria

        /// <summary>
        /// OrgaoDataValidadePortaria
        /// </summary>
        private DateTime _orgaoDataValidadePortaria = DateTime.MinValue;

        /// <summary>
        /// OrgaoDataValidadePortariaString
        /// </summary>
        public string OrgaoDataValidadePortariaString
        {
            // Uses DateTime.ToString with no format, so the text follows the current culture. An
            // organization that was never loaded shows DateTime.MinValue.
            get { return _orgaoDataValidadePortaria.ToString(); }
        }

        #endregion

        #endregion

        #region Outros

        #region Escopo

        /// <summary>
        /// EscopoNome
        /// </summary>
        private string _escopoNome = string.Empty;

        #endregion

        #region Observacao

        /// <summary>
        /// Observacoes
        /// </summary>
        private string _observacoes = string.Empty;

        #endregion

        #endregion

        #region Inspetor

        #region Nome

        /// <summary>
        /// InspetorNome
        /// </summary>
        private string _inspetorNome = string.Empty;

        #endregion

        #region Crea

        /// <summary>
        /// InspetorCrea
        /// </summary>
        private string _inspetorCrea = string.Empty;

        #endregion

        #region AberturaDataHora

        /// <summary>
        /// ProcessoAberturaDataHora
        /// </summary>
        private DateTime _processoAberturaDataHora = DateTime.MinValue;

        /// <summary>
        /// ProcessoAberturaDataHoraString
        /// </summary>
        public string ProcessoAberturaDataHoraString
        {
            // Default-culture text of the process opening time. It shows DateTime.MinValue when no
            // process row was found.
            get { return _processoAberturaDataHora.ToString(); }
        }

        #endregion

        #endregion
        /// <summary>
        /// Foto
        /// </summary>
        private FotoInfo _foto;

        #region GNV

        #region Responsabilidades

        #region Instalador

        #region Identificacao

        #endregion

        #region ProximaRequalificacao

        #endregion

        #endregion
        #region Redutor

        #region Numero


        #endregion
        #region Marca

        #endregion

        #endregion


        #endregion

        #endregion

        #region Fotos

        #region FotoVeiculo

        /// <summary>
        /// FotoVeiculo
        /// </summary>
        private byte[] _fotoVeiculo;

        /// <summary>
        /// FotoVeiculo
        /// </summary>
        private byte[] _fotoVeiculoTraseira;

        /// <summary>
        /// FotoVeiculo
        /// </summary>
        private byte[] _fotoVeiculoDianteira;

        #endregion

        #region FotoChassi

        /// <summary>
        /// FotoChassi
        /// </summary>
        private byte[] _fotoChassi;
        /// <summary>
        /// True only when a manual photo flagged as the chassis photo was found; the chassis photo
        /// has no fallback source.
        /// </summary>
        private bool _fotoChassiInformada;


        #endregion

        #region FotoTraseira

        /// <summary>
        /// FotoTraseira
        /// </summary>
        private byte[] _fotoTraseira;

        #endregion

        #region FotoDianteira

        /// <summary>
        /// FotoDianteira
        /// </summary>
        private byte[] _fotoDianteira;

        #endregion

        #region FotoPlaca

        /// <summary>
        /// FotoPlaca
        /// </summary>
        private byte[] _fotoPlaca;

        #endregion

        #region FotoPanoramica

        /// <summary>
        /// FotoPanoramica
        /// </summary>
        private byte[] _fotoPanoramica;

        #endregion
        #region PossuiFotoN

        /// <summary>
        /// Per-slot flags set only by the additional-photo loop at the end of the photo step. Slots
        /// 1 and 2 are flagged only if that loop filled them, so a rear or front photo placed there
        /// earlier leaves the flag false.
        /// </summary>
        private bool _possuiFoto1;
        private bool _possuiFoto2;
        private bool _possuiFoto3;
        private bool _possuiFoto4;
        private bool _possuiFoto5;
        private bool _possuiFoto6;
        private bool _possuiFoto7;
        private bool _possuiFoto8;
        private bool _possuiFoto9;

        #endregion


        /// <summary>
        /// Nine photo slots. Slots 1 and 2 are filled first with the rear and front vehicle photos.
        /// The additional-photo loop then fills slots 1 and 2 only if they are still empty, and
        /// writes slots 3 to 9 from the manual photos at positions 2 to 8.
        /// </summary>
        private byte[] _foto1;
        private byte[] _foto2;
        private byte[] _foto3;
        private byte[] _foto4;
        private byte[] _foto5;
        private byte[] _foto6;
        private byte[] _foto7;
        private byte[] _foto8;
        private byte[] _foto9;
        #endregion

        #region DeclaracaoRecebimento

        /// <summary>
        /// Copied from ParametrosOperacionais. It also decides whether the receipt declaration text
        /// is built or replaced by a fixed run of X characters.
        /// </summary>
        private bool _emitirDeclaracaoRecebimento;

        /// <summary>
        /// Copied from the InmetroPreto operational parameter for the report to read.
        /// </summary>
        private bool _inmetroCorPreto;

        #endregion

        #region Dravolin

        #region InspecaoMecanizada

        /// <summary>
        /// Mechanized inspection measurements copied from the first row for the service; they all
        /// stay 0 when there is no row.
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
        /// <summary>
        /// Axle count from the mechanized inspection. EficienciaFrenagemEixo3 to 5 print "NA" for
        /// axles beyond it, so with no row (count 0) those three all show "NA".
        /// </summary>
        private int _inspecaoMecanizadaNumeroEixos;

        #endregion

        #region Frenagem

        /// <summary>
        /// Per-axle braking efficiency, exposed only as formatted percentage strings.
        /// </summary>
        private decimal _eficienciaFrenagemEixo1;
        private decimal _eficienciaFrenagemEixo2;
        private decimal _eficienciaFrenagemEixo3;
        private decimal _eficienciaFrenagemEixo4;
        private decimal _eficienciaFrenagemEixo5;

        #endregion

        #region GNV

        /// <summary>
        /// Cylinder list built from the service by DadosCertificadoCilindrosListInfo.
        /// GetDataSetRepresentation replaces a null value with an empty list so that its table
        /// always exists.
        /// </summary>
        private DadosCertificadoCilindrosListInfo _dadosCilindros;

        #endregion

        #endregion

        #region Laudo

        #region Foto

        #region Outro

        /// <summary>
        /// Description of the manual photo flagged as the chassis photo, set together with
        /// _fotoChassi.
        /// </summary>
        private string _fotoChassiDescricao = string.Empty;

        /// <summary>
        /// Starts as an empty array and is replaced by the Logomarca operational parameter in the
        /// constructor.
        /// </summary>
        private byte[] _logoMarca = new byte[0];

        private string _fotoLocalizacao = string.Empty;

        /// <summary>
        /// Descriptions that go with Foto1 to Foto9. They are set in the same additional-photo loop
        /// as the PossuiFoto flags, so they stay empty for slots that were filled earlier.
        /// </summary>
        private string _descricaoFoto1 = string.Empty;
        private string _descricaoFoto2 = string.Empty;
        private string _descricaoFoto3 = string.Empty;
        private string _descricaoFoto4 = string.Empty;
        private string _descricaoFoto5 = string.Empty;
        private string _descricaoFoto6 = string.Empty;
        private string _descricaoFoto7 = string.Empty;
        private string _descricaoFoto8 = string.Empty;
        private string _descricaoFoto9 = string.Empty;

        /// <summary>
        /// Manual photos of the inspection whose FotoTipoId is 19 or 20, exported as the
        /// OutrosFotoManualList table.
        /// </summary>
        private List<FotoManualViewChildInfo> _outrosFotoManualList = new List<FotoManualViewChildInfo>();
        #endregion

        #endregion
        #endregion

        #region Proprietario
        /// <summary>
        /// Inspection kind label: "INSPEÇÃO INICIAL", "INSPEÇÃO PERIÓDICA", or empty when neither
        /// GNV case applies.
        /// </summary>
        private string _inspecaoPeriodicaInicial = string.Empty;
        /// <summary>
        /// Owner CPF/CNPJ, set to "ND" when the contact's value is empty.
        /// </summary>
        private string _proprietarioCpfCnpj = string.Empty;

        /// <summary>
        /// ProprietarioNomeRazaoSocial
        /// </summary>
        private string _proprietarioNomeRazaoSocial = string.Empty;

        /// <summary>
        /// ProprietarioCep
        /// </summary>
        private string _proprietarioCep = string.Empty;

        /// <summary>
        /// ProprietarioLogradouro
        /// </summary>
        private string _proprietarioLogradouro = string.Empty;

        /// <summary>
        /// ProprietarioNumero
        /// </summary>
        private string _proprietarioNumero = string.Empty;

        /// <summary>
        /// ProprietarioBairro
        /// </summary>
        private string _proprietarioBairro = string.Empty;

        /// <summary>
        /// ProprietarioMunicipio
        /// </summary>
        private string _proprietarioMunicipio = string.Empty;

        /// <summary>
        /// ProprietarioUf
        /// </summary>
        private string _proprietarioUf = string.Empty;

        /// <summary>
        /// ProprietarioEnderecoCompleto
        /// </summary>
        private string _proprietarioEnderecoCompleto = string.Empty;

        /// <summary>
        /// ProprietarioTelefoneDDD
        /// </summary>
        private string _proprietarioTelefoneDDD = string.Empty;

        /// <summary>
        /// ProprietarioTelefone
        /// </summary>
        private string _proprietarioTelefone = string.Empty;

        /// <summary>
        /// ProprietarioTelefoneCompleto
        /// </summary>
        private string _proprietarioTelefoneCompleto = string.Empty;

        /// <summary>
        /// ProprietarioCelularDDD
        /// </summary>
        private string _proprietarioCelularDDD = string.Empty;

        /// <summary>
        /// ProprietarioCelular
        /// </summary>
        private string _proprietarioCelular = string.Empty;

        /// <summary>
        /// ProprietarioCelularCompleto
        /// </summary>
        private string _proprietarioCelularCompleto = string.Empty;

        /// <summary>
        /// ProprietarioTelefoneFaxEmail
        /// </summary>
        private string _proprietarioTelefoneFaxEmail = string.Empty;

        /// <summary>
        /// ProprietarioTelefoneCelular
        /// </summary>
        private string _proprietarioTelefoneCelular = string.Empty;

        /// <summary>
        /// ProprietarioFaxDDD
        /// </summary>
        private string _proprietarioFaxDDD = string.Empty;

        /// <summary>
        /// ProprietarioFax
        /// </summary>
        private string _proprietarioFax = string.Empty;

        /// <summary>
        /// ProprietarioFaxCompleto
        /// </summary>
        private string _proprietarioFaxCompleto = string.Empty;

        /// <summary>
        /// ProprietarioComplemento
        /// </summary>
        private string _proprietarioComplemento = string.Empty;

        #endregion

        #region Novos campos com a versão Novo Inmetro

        /// <summary>
        /// Declaração de Recebimento
        /// </summary>
        private string _declaracaoRecebimento = string.Empty;


        /// <summary>
        /// Revisão do documento RevisaoDocumentoCI
        /// </summary>
        private string _revisaoDocumentoCI = string.Empty;

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion

        #region Colections
        /// <summary>
        /// Scope and procedure rows built from the service's scopes, exported as the
        /// ProcedimentoEscopos table.
        /// </summary>
        private List<ProcedimentoEscopoLista> _procedimentoEscopo = new List<ProcedimentoEscopoLista>();
        #endregion

        #endregion

        #region Propriedades

        public bool IsServicoDravolin
        {
            get
            {
                return _isServicoDravolin;
            }
        }

        /// <summary>
        /// DescricaoDataProximaRequalificacao
        /// </summary>
        public string DescricaoDataProximaRequalificacao
        {
            get { return _descricaoDataProximaRequalificacao; }
        }

        /// <summary>
        /// Contém dados específicos do mercado
        /// </summary>
        public bool ContemDadosEspecificos
        {
            get { return _contemDadosEspecificos; }
        }

        /// <summary>
        /// UtilizarPrimeiraFotoAdicionalCI
        /// </summary>
        public bool UtilizarPrimeiraFotoAdicionalCI
        {
            get { return _utilizarPrimeiraFotoAdicionalCI; }
        }

        /// <summary>
        /// PrimeiroCertificado
        /// </summary>
        public DateTime DataPrimeiraInspecao
        {
            get { return _dataPrimeiraInspecao; }
        }

        #region Servico

        /// <summary>
        /// Id
        /// </summary>
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Responsabilidades
        /// </summary>
        public string TipoGnv
        {
            get { return _tipoGnv; }
            // The public setter is used by the constructor's Serpro branch, while PreencherTipoCsv
            // writes the field directly.
            set { _tipoGnv = value; }
        }

        #region Cabecário

        /// <summary>
        /// ServicoNumero
        /// </summary>
        public string ServicoNumeroString
        {
            get { return _servicoNumeroString; }
        }

        #region Certificado

        public int ServicoCertificadoNumero
        {
            get { return _servicoCertificadoNumero; }
        }


        /// <summary>
        /// Formats the certificate number as five digits, a slash and the service's opening year;
        /// for example, number 42 on a service opened in year Y gives "00042/Y". A number with more
        /// than five digits is kept whole, because PadLeft never cuts.
        /// </summary>
        public string ServicoCertificadoNumeroFormatado
        {
            get
            {
                // A service that is not Dravolin returns the test-document text even when a number
                // exists.
                if (!this._isServicoDravolin)
                {
                    return "Documento de Testes/Sem Validade";
                }

                // A zero number means the constructor chose no certificate, so nothing is printed
                // rather than "00000".
                if (this._servicoCertificadoNumero == 0)
                {
                    return string.Empty;
                }

                // Reads servicoInstance, so it needs an object built through GetCertificado. The
                // year is the service's opening year, not the current year.
                return string.Format("{0}/{1}", this._servicoCertificadoNumero.ToString().PadLeft(5, '0'), this.servicoInstance.AberturaDataHora.Year.ToString());
            }
        }
        public int ServicoIdCertificado
        {
            get { return _servicoIdCertificado; }
        }

        #endregion

        /// <summary>
        /// DadosAutorizacoes
        /// </summary>
        public List<DadoAutorizacao> DadosAutorizacoes
        {
            get { return _dadosAutorizacoes; }
        }

        #region AutorizacaoNumero

        /// <summary>
        /// AutorizacaoNumeroString
        /// </summary>
        public string ServicoAutorizacaoNumeroString
        {
            get { return _servicoAutorizacaoNumeroString; }
        }

        #endregion

        #region AberturaDataHora

        /// <summary>
        /// ServicoAberturaDataHora
        /// </summary>
        public DateTime ServicoAberturaDataHora
        {
            get { return _servicoAberturaDataHora; }
        }

        /// <summary>
        /// ServicoAberturaDataHoraString
        /// </summary>
        public string ServicoAberturaDataHoraString
        {
            get { return _servicoAberturaDataHoraString; }
        }

        #endregion

        /// <summary>
        /// ServicoNotaFiscal
        /// </summary>
        public string ServicoPlacaNotaFiscal
        {
            get { return _servicoPlacaNotaFiscal; }
        }

        #region DataLimiteRetorno

        /// <summary>
        /// DataLimiteRetorno
        /// </summary>
        public string DataLimiteRetorno
        {
            get { return _dataLimiteRetorno; }
        }

        #endregion

        #region ConcluidoDataHora

        /// <summary>
        /// ConcluidoDataHora
        /// </summary>
        public string ConcluidoDataHora
        {
            get { return _concluidoDataHora; }
        }

        #endregion

        #region Prisma

        /// <summary>
        /// PrismaString
        /// </summary>
        public string PrismaString
        {
            get { return _prismaString; }
        }

        #endregion

        #region Chassi

        /// <summary>
        /// ServicoChassi
        /// </summary>
        public string ServicoChassi
        {
            get { return _servicoChassi; }
        }

        #endregion

        #region PortariaInmetro + Escopo + Regulamento

        /// <summary>
        /// PortariaInmetro
        /// </summary>
        public string PortariaInmetro
        {
            // Pads the ordinance to four characters with leading zeros: "12" becomes "0012", and
            // the starting value "n/d" becomes "0n/d". Values of four or more characters come back
            // unchanged.
            get { return _portariaInmetro.PadLeft(4, '0'); }
        }

        /// <summary>
        /// Escopo
        /// </summary>
        public string Escopo
        {
            get { return _escopo; }
        }

        /// <summary>
        /// Regulamento
        /// </summary>
        public string Regulamento
        {
            get { return _regulamento; }
        }

        /// <summary>
        /// PortariaRegulamento
        /// </summary>
        public string PortariaRegulamento
        {
            // Uses the unpadded ordinance. Ordinance "12" with regulation "R" gives "12 - R",
            // while PortariaInmetro shows "0012".
            get { return string.Format("{0} - {1}", _portariaInmetro, _regulamento); }
        }

        /// <summary>
        /// EscopoPortariaRegulamento
        /// </summary>
        public string EscopoPortariaRegulamento
        {
            // Combines scope name, ordinance and regulation; for example, scope "AUTOMÓVEL
            // MODIFICADO", ordinance "12" and regulation "R" give "AUTOMÓVEL MODIFICADO / PORT.12
            // - R".
            get
            {return string.Format("{0} / PORT.{1} - {2}", _escopoNome, _portariaInmetro, _regulamento);
            }
        }

        #endregion

        /// <summary>
        /// ServicoTipoCsvId
        /// </summary>
        public int TipoCsvId
        {
            get { return _tipoCsvId; }
        }

        /// <summary>
        /// ServicoTipoCsvIdString
        /// </summary>
        public string TipoCsvSerproId
        {
            get { return _tipoCsvSerproId; }
        }

        /// <summary>
        /// _autorizacaoDescricao
        /// </summary>
        public string AutorizacaoDescricao
        {
            get { return _autorizacaoDescricao; }
        }

        #region PropriedadesCheckDigit

        #region ServicoAnaliseGases

        /// <summary>
        /// ServicoAnaliseGases
        /// </summary>
        public bool ServicoAnaliseGases
        {
            get { return _servicoAnaliseGases; }
        }

        #endregion

        /// <summary>
        /// SerivicoDataEmissao
        /// </summary>
        public string SerivicoDataEmissaoString
        {
            get { return _servicoDataEmissaoString; }
        }

        #region ServicoGNV

        /// <summary>
        /// ServicoGNV
        /// </summary>
        public bool ServicoGNV
        {
            get { return _servicoGNV; }
        }

        #endregion

        /// <summary>
        /// ServicoUsuarioNome
        /// </summary>
        public string ServicoUsuarioNome
        {
            get { return _servicoUsuarioNome; }
        }

        #endregion

        #endregion

        #region Veiculo

        #region Original

        /// <summary>
        /// PlacaOriginal
        /// </summary>
        public string PlacaOriginal
        {
            get { return _placaOriginal; }
        }

        /// <summary>
        /// ChassiOriginal
        /// </summary>
        public string ChassiOriginal
        {
            get { return _chassiOriginal; }
        }

        /// <summary>
        /// EspecieOriginal
        /// </summary>
        public string EspecieOriginal
        {
            get { return _especieOriginal; }
        }

        /// <summary>
        /// TipoVeiculoOriginal
        /// </summary>
        public string TipoVeiculoOriginal
        {
            get { return _tipoVeiculoOriginal; }
        }

        /// <summary>
        /// EspecieTipoVeiculoOriginal
        /// </summary>
        public string EspecieTipoVeiculoOriginal
        {
            get { return _especieTipoVeiculoOriginal; }
        }

        /// <summary>
        /// RenavamOriginal
        /// </summary>
        public string RenavamOriginal
        {
            get { return _renavamOriginal; }
        }

        /// <summary>
        /// CarrocariaOriginal
        /// </summary>
        public string CarrocariaOriginal
        {
            get { return _carrocariaOriginal; }
        }

        /// <summary>
        /// MarcaModeloVersaoOriginal
        /// </summary>
        public string MarcaModeloVersaoOriginal
        {
            get { return _marcaModeloVersaoOriginal; }
        }

        /// <summary>
        /// CorOriginal
        /// </summary>
        public string CorOriginal
        {
            get { return _corOriginal; }
        }

        /// <summary>
        /// AnoFabricacaoOriginalString
        /// </summary>
        public string AnoFabricacaoOriginalString
        {
            get { return _anoFabricacaoOriginalString; }
        }

        /// <summary>
        /// AnoModeloOriginalString
        /// </summary>
        public string AnoModeloOriginalString
        {
            get { return _anoModeloOriginalString; }
        }

        /// <summary>
        /// CombustivelOriginal
        /// </summary>
        public string CombustivelOriginal
        {
            get { return _combustivelOriginal; }
        }

        /// <summary>
        /// PotenciaOriginalString
        /// </summary>
        public string PotenciaOriginalString
        {
            get { return _potenciaOriginalString; }
        }

        /// <summary>
        /// CilindradasOriginalString
        /// </summary>
        public string CilindradasOriginalString
        {
            get { return _cilindradasOriginalString; }
        }

        /// <summary>
        /// TaraOriginalString
        /// </summary>
        public string TaraOriginalString
        {
            get
            {
                // Tara is stored as N2 text, and an exact "0,00" (zero under a comma-decimal
                // culture) is shown as "ND". A zero formatted with another separator, such as
                // "0.00", is returned unchanged.
                if (_taraOriginalString.Equals("0,00"))
                {
                    return "ND";
                }

                return _taraOriginalString;
            }
        }

        /// <summary>
        /// PbtOriginalString
        /// </summary>
        public string PbtOriginalString
        {
            get
            {
                // Same zero-to-"ND" rule as TaraOriginalString, applied to the gross total weight
                // text.
                if (_pbtOriginalString.Equals("0,00"))
                {
                    return "ND";
                }

                return _pbtOriginalString;
            }
        }

        /// <summary>
        /// CmtOriginal
        /// </summary>
        public string CmtOriginal
        {
            get
            {
                // Same zero-to-"ND" rule, applied to the CMT text of the original vehicle.
                if (_cmtOriginal.Equals("0,00"))
                {
                    return "ND";
                }

                return _cmtOriginal;
            }
        }

        /// <summary>
        /// CapacidadePassageirosOriginalString
        /// </summary>
        public string CapacidadePassageirosOriginalString
        {
            get { return _capacidadePassageirosOriginalString; }
        }

        /// <summary>
        /// CapacidadeCargaOriginalString
        /// </summary>
        public string CapacidadeCargaOriginalString
        {
            get { return _capacidadeCargaOriginalString; }

        }

        #endregion

        #region Atual

        /// <summary>
        /// PlacaAtual
        /// </summary>
        public string PlacaAtual
        {
            get { return _placaAtual; }
        }

        /// <summary>
        /// ChassiAtual
        /// </summary>
        public string ChassiAtual
        {
            get { return _chassiAtual; }
        }

        /// <summary>
        /// EspecieAtual
        /// </summary>
        public string EspecieAtual
        {
            get { return _especieAtual; }
        }

        /// <summary>
        /// TipoVeiculoAtual
        /// </summary>
        public string TipoVeiculoAtual
        {
            get { return _tipoVeiculoAtual; }
        }

        /// <summary>
        /// EspecieTipoVeiculoAtual
        /// </summary>
        public string EspecieTipoVeiculoAtual
        {
            get { return _especieTipoVeiculoAtual; }
        }

        /// <summary>
        /// RenavamAtual
        /// </summary>
        public string RenavamAtual
        {
            get { return _renavamAtual; }
        }

        /// <summary>
        /// CarrocariaAtual
        /// </summary>
        public string CarrocariaAtual
        {
            get { return _carrocariaAtual; }
        }

        /// <summary>
        /// MarcaModeloVersaoAtual
        /// </summary>
        public string MarcaModeloVersaoAtual
        {
            get { return _marcaModeloVersaoAtual; }
        }

        /// <summary>
        /// VersaoAtual
        /// </summary>
        public string VersaoAtual
        {
            get { return _versaoAtual; }
        }

        /// <summary>
        /// CorAtual
        /// </summary>
        public string CorAtual
        {
            get { return _corAtual; }
        }

        /// <summary>
        /// AnoFabricacaoStringAtual
        /// </summary>
        public string AnoFabricacaoStringAtual
        {
            get { return _anoFabricacaoStringAtual; }
        }

        /// <summary>
        /// AnoModeloAtual
        /// </summary>
        public string AnoModeloAtualString
        {
            get { return _anoModeloAtualString; }
        }

        /// <summary>
        /// CombustivelAtual
        /// </summary>
        public string CombustivelAtual
        {
            get { return _combustivelAtual; }
        }

        /// <summary>
        /// PotenciaAtualString
        /// </summary>
        public string PotenciaAtualString
        {
            get { return _potenciaAtualString; }
        }

        /// <summary>
        /// CilindradaAtualString
        /// </summary>
        public string CilindradasAtualString
        {
            get { return _cilindradasAtualString; }
        }

        /// <summary>
        /// TaraAtualString
        /// </summary>
        public string TaraAtualString
        {
            get
            {
                // Current-vehicle tara, with the same "0,00"-to-"ND" replacement as the original
                // value.
                if (_taraAtualString.Equals("0,00"))
                {
                    return "ND";
                }

                return _taraAtualString;
            }
        }

        /// <summary>
        /// PbtAtualString
        /// </summary>
        public string PbtAtualString
        {
            get
            {
                // Same zero-to-"ND" rule for the current gross total weight.
                if (_pbtAtualString.Equals("0,00"))
                {
                    return "ND";
                }

                return _pbtAtualString;
            }
        }

        /// <summary>
        /// CmtAtual
        /// </summary>
        public string CmtAtual
        {
            get
            {
                // Same zero-to-"ND" rule for the current CMT.
                if (_cmtAtual.Equals("0,00"))
                {
                    return "ND";
                }

                return _cmtAtual;
            }
        }

        /// <summary>
        /// CapacidadePassageirosAtualString
        /// </summary>
        public string CapacidadePassageirosAtualString
        {
            get { return _capacidadePassageirosAtualString; }
        }

        /// <summary>
        /// CapacidadeCargaAtualString
        /// </summary>
        public string CapacidadeCargaAtualString
        {
            get { return _capacidadeCargaAtualString; }
        }

        /// <summary>
        /// NotaFiscalVeiculoNumero
        /// </summary>
        public string NotaFiscalVeiculoNumero
        {
            get { return _notaFiscalVeiculoNumero; }
        }

        #region GNV

        /// <summary>
        /// CagnNumero
        /// </summary>
        public string CagnNumero
        {
            get { return _cagnNumero; }
        }

        /// <summary>
        /// CagnNomeEmpresa
        /// </summary>
        public string CagnNomeEmpresa
        {
            get { return _cagnNomeEmpresa; }
        }

        /// <summary>
        /// CagnNome
        /// </summary>
        public string CagnKit
        {
            get { return _cagnKit; }
        }

        /// <summary>
        /// SeloNumero
        /// </summary>
        public string SeloNumero
        {
            get { return _seloNumero; }
        }

        /// <summary>
        /// GNVNumeroCertificacaoOutros
        /// </summary>
        public string GNVNumeroCertificacaoOutro
        {
            get { return _gnvNumeroCertificacaoOutros; }
        }

        /// <summary>
        /// GnvInstaladorIdentificacao
        /// </summary>
        public string GnvInstaladorIdentificação
        {
            get { return _gnvInstaladorIdentificacao; }
        }

        /// <summary>
        /// GnvInstaladorNome
        /// </summary>
        public string GnvInstaladorNome
        {
            get { return _gnvInstaladorNome; }
        }

        /// <summary>
        /// GNVInstaladorIdentificacaoNome
        /// </summary>
        public string GnvInstaladorIdentificacaoNome
        {
            get { return _gnvInstaladorIdentificacaoNome; }
        }

        /// <summary>
        /// NumeroAtestadoQualidadeString
        /// </summary>
        public string NumeroAtestadoQualidadeString
        {
            get { return _numeroAtestadoQualidadeString; }
        }

        /// <summary>
        /// GnvFabricante
        /// </summary>
        public string GNVFabricante
        {
            get { return _gnvFabricante; }
        }

        /// <summary>
        /// GNVDataProximaRequalificacaoString
        /// </summary>
        public string GNVDataProximaRequalificacaoString
        {
            get { return _gnvDataProximaRequalificacaoString; }
        }

        /// <summary>
        /// GnvMarcaRedutor
        /// </summary>
        public string GnvMarcaRedutor
        {
            get { return _gnvMarcaRedutor; }
        }

        /// <summary>
        /// GnvNumeroSerieRedutor
        /// </summary>
        public string GnvNumeroSerieRedutor
        {
            get { return _gnvNumeroSerieRedutor; }
        }

        /// <summary>
        /// GnvMarcaRedutorNumeroSerie
        /// </summary>
        public string GnvMarcaRedutorNumeroSerie
        {
            get { return _gnvMarcaRedutorNumeroSerie; }
        }

        #endregion

        #region Certificado

        /// <summary>
        /// DataValidadeString
        /// </summary>
        public string DataValidadeString
        {
            get { return _dataValidadeString; }
        }

        /// <summary>
        /// DataProximaInspecaoString
        /// </summary>
        public string DataProximaInspecaoString
        {
            get { return _dataProximaInspecaoString; }
        }

        /// <summary>
        /// NotaFiscalServicoNumero
        /// </summary>
        public string NotaFiscalServicoNumero
        {
            get { return _notaFiscalServicoNumero; }
        }

        #endregion

        #region AnaliseGases

        #region Combustivel

        #region MarchaLenta

        /// <summary>
        /// CombustivelMarchaLentaCO
        /// </summary>
        public decimal CombustivelMarchaLentaCO
        {
            get { return _combustivelMarchaLentaCO; }
        }

        /// <summary>
        /// CombustivelMarchaLentaDL
        /// </summary>
        public decimal CombustivelMarchaLentaDL
        {
            get { return _combustivelMarchaLentaDL; }
        }

        /// <summary>
        /// CombustivelMarchaLentaHC
        /// </summary>
        public decimal CombustivelMarchaLentaHC
        {
            get { return _combustivelMarchaLentaHC; }
        }

        /// <summary>
        /// CombustivelMarchaLentaRPM
        /// </summary>
        public int CombustivelMarchaLentaRPM
        {
            get { return _combustivelMarchaLentaRPM; }
        }

        #endregion

        #region MarchaAcelerada

        /// <summary>
        /// CombustivelMarchaAceleradaCO
        /// </summary>
        public decimal CombustivelMarchaAceleradaCO
        {
            get { return _combustivelMarchaAceleradaCO; }
        }

        /// <summary>
        /// CombustivelMarchaAceleradaDL
        /// </summary>
        public decimal CombustivelMarchaAceleradaDL
        {
            get { return _combustivelMarchaAceleradaDL; }
        }

        /// <summary>
        /// CombustivelMarchaAceleradaHC
        /// </summary>
        public decimal CombustivelMarchaAceleradaHC
        {
            get { return _combustivelMarchaAceleradaHC; }
        }

        /// <summary>
        /// CombustivelMarchaAceleradaRPM
        /// </summary>
        public int CombustivelMarchaAceleradaRPM
        {
            get { return _combustivelMarchaAceleradaRPM; }
        }

        #endregion

        #endregion

        #region Gnv

        #region MarchaLenta

        /// <summary>
        /// GnvMarchaLentaCO
        /// </summary>
        public decimal GnvMarchaLentaCO
        {
            get { return _gnvMarchaLentaCO; }
        }

        /// <summary>
        /// GnvMarchaLentaCOString
        /// </summary>
        public string GnvMarchaLentaCOString
        {
            get { return _gnvMarchaLentaCOString; }
        }

        /// <summary>
        /// GnvMarchaLentaDL
        /// </summary>
        public decimal GnvMarchaLentaDL
        {
            get { return _gnvMarchaLentaDL; }
        }

        /// <summary>
        /// GnvMarchaLentaHC
        /// </summary>
        public decimal GnvMarchaLentaHC
        {
            get { return _gnvMarchaLentaHC; }
        }

        /// <summary>
        /// GnvMarchaLentaRPM
        /// </summary>
        public int GnvMarchaLentaRPM
        {
            get { return _gnvMarchaLentaRPM; }
        }

        #endregion

        #region MarchaAcelerada

        /// <summary>
        /// GnvMarchaAceleradaCO
        /// </summary>
        public decimal GnvMarchaAceleradaCO
        {
            get { return _gnvMarchaAceleradaCO; }
        }

        /// <summary>
        /// GnvMarchaAceleradaDL
        /// </summary>
        public decimal GnvMarchaAceleradaDL
        {
            get { return _gnvMarchaAceleradaDL; }
        }

        /// <summary>
        /// GnvMarchaAceleradaHC
        /// </summary>
        public decimal GnvMarchaAceleradaHC
        {
            get { return _gnvMarchaAceleradaHC; }
        }

        /// <summary>
        /// GnvMarchaAceleradaRPM
        /// </summary>
        public int GnvMarchaAceleradaRPM
        {
            get { return _gnvMarchaAceleradaRPM; }
        }

        #endregion

        #endregion

        #endregion

        #region Inspecao

        /// <summary>
        /// InspecaoDravolinCsvNumeroString
        /// </summary>
        public string InspecaoDravolinCsvNumeroString
        {
            get { return _inspecaoDravolinCsvNumeroString; }
        }

        /// <summary>
        /// InspecaoAberturaDataHora
        /// </summary>
        public DateTime InspecaoAberturaDataHora
        {
            get { return _inspecaoAberturaDataHora; }
        }

        /// <summary>
        /// InspecaoConcluidoDataHoraString
        /// </summary>
        public string InspecaoConcluidoDataHoraString
        {
            get { return _inspecaoConcluidoDataHoraString; }
        }

        #region ResponsavelTecnico

        #region Nome

        /// <summary>
        /// ResponsavelTecnicoNome
        /// </summary>
        public string ResponsavelTecnicoNome
        {
            get { return _responsavelTecnicoNome; }
        }

        #endregion

        #region CREA

        /// <summary>
        /// ResponsavelTecniocoCrea
        /// </summary>
        public string ResponsavelTecniocoCrea
        {
            get { return _responsavelTecnicoCrea; }
        }

        #endregion

        #endregion

        #endregion

        #region UnidadeOrganizacional

        /// <summary>
        /// InMetroCodigo
        /// </summary>
        public string InMetroCodigoString
        {
            // Pads to four characters again. The constructor already stores a padded code, while
            // an object made by New keeps an empty code, which this shows as "0000".
            get { return _inmetroCodigoString.PadLeft(4, '0'); }
        }

        /// <summary>
        /// OrgaoCarimbo
        /// </summary>
        public string OrgaoCarimbo
        {
            get { return _orgaoCarimbo; }
        }

        /// <summary>
        /// OrgaoCodigoString
        /// </summary>
        public string OrgaoCodigoString
        {
            get { return _orgaoCodigoString; }
        }

        /// <summary>
        /// OrgaoNumeroAnoPortaria
        /// </summary>
        public string OrgaoNumeroAnoPortaria
        {
            get { return _orgaoNumeroAnoPortaria; }
        }

        /// <summary>
        /// OrgaoDataValidadePortaria
        /// </summary>
        public DateTime OrgaoDataValidadePortaria
        {
            get { return _orgaoDataValidadePortaria; }
        }

        #endregion

        #region Outros

        /// <summary>
        /// EscopoNome
        /// </summary>
        public string EscopoNome
        {
            get { return _escopoNome; }
        }

        /// <summary>
        /// Observacoes
        /// </summary>
        public string Observacoes
        {
            get { return _observacoes; }
        }

        #endregion

        #region Inspetor

        /// <summary>
        /// InspetorNome
        /// </summary>
        public string InspetorNome
        {
            get { return _inspetorNome; }
        }

        /// <summary>
        /// InspetorCrea
        /// </summary>
        public string InspetorCrea
        {
            get { return _inspetorCrea; }
        }

        /// <summary>
        /// ProcessoAberturaDataHora
        /// </summary>
        public DateTime ProcessoAberturaDataHora
        {
            get { return _processoAberturaDataHora; }
        }

        #endregion

        /// <summary>
        /// Foto
        /// </summary>
        public FotoInfo Foto
        {
            get { return _foto; }
        }

        #region Fotos

        #region FotoVeiculo

        /// <summary>
        /// FotoVeiculo
        /// </summary>
        public byte[] FotoVeiculo
        {
            get { return _fotoVeiculo; }
            set { _fotoVeiculo = value; }
        }
        /// <summary>
        /// FotoVeiculo
        /// </summary>
        public byte[] FotoVeiculoTraseira
        {
            get { return _fotoVeiculoTraseira; }
            set { _fotoVeiculoTraseira = value; }
        }

        /// <summary>
        /// FotoVeiculo
        /// </summary>
        public byte[] FotoVeiculoDianteira
        {
            get { return _fotoVeiculoDianteira; }
            set { _fotoVeiculoDianteira = value; }
        }

        #endregion

        #region FotoChassi

        /// <summary>
        /// FotoChassi
        /// </summary>
        public byte[] FotoChassi
        {
            get { return _fotoChassi; }
        }

        public bool FotoChassiInformada
        {
            get { return _fotoChassiInformada; }
        }

        public string FotoChassiDescricao
        {
            get { return _fotoChassiDescricao; }
        }

        public byte[] LogoMarca
        {
            get { return _logoMarca; }
        }

        public string FotoLocalizacao
        {
            get { return _fotoLocalizacao; }
        }

        #endregion

        #region FotoTraseira

        /// <summary>
        /// FotoTraseira
        /// </summary>
        public byte[] FotoTraseira
        {
            get { return _fotoTraseira; }
        }

        #endregion

        #region FotoDianteira

        /// <summary>
        /// FotoDianteira
        /// </summary>
        public byte[] FotoDianteira
        {
            get { return _fotoDianteira; }
        }

        #endregion

        #region FotoPlaca

        /// <summary>
        /// FotoPlaca
        /// </summary>
        public byte[] FotoPlaca
        {
            get { return _fotoPlaca; }
        }

        #endregion

        #region FotoPanoramica

        /// <summary>
        /// FotoPanoramica
        /// </summary>
        public byte[] FotoPanoramica
        {
            get { return _fotoPanoramica; }
        }

        #endregion

        #region DescricaoFotoN

        public string DescricaoFoto1
        {
            get { return _descricaoFoto1; }
        }

        public string DescricaoFoto2
        {
            get { return _descricaoFoto2; }
        }

        public string DescricaoFoto3
        {
            get { return _descricaoFoto3; }
        }

        public string DescricaoFoto4
        {
            get { return _descricaoFoto4; }
        }

        public string DescricaoFoto5
        {
            get { return _descricaoFoto5; }
        }

        public string DescricaoFoto6
        {
            get { return _descricaoFoto6; }
        }

        public string DescricaoFoto7
        {
            get { return _descricaoFoto7; }
        }

        public string DescricaoFoto8
        {
            get { return _descricaoFoto8; }
        }

        public string DescricaoFoto9
        {
            get { return _descricaoFoto9; }
        }
        #endregion
        #region PossuiFotoN

        public bool PossuiFoto1
        {
            get { return _possuiFoto1; }
        }

        public bool PossuiFoto2
        {
            get { return _possuiFoto2; }
        }

        public bool PossuiFoto3
        {
            get { return _possuiFoto3; }
        }

        public bool PossuiFoto4
        {
            get { return _possuiFoto4; }
        }

        public bool PossuiFoto5
        {
            get { return _possuiFoto5; }
        }

        public bool PossuiFoto6
        {
            get { return _possuiFoto6; }
        }

        public bool PossuiFoto7
        {
            get { return _possuiFoto7; }
        }

        public bool PossuiFoto8
        {
            get { return _possuiFoto8; }
        }

        public bool PossuiFoto9
        {
            get { return _possuiFoto9; }
        }

        #endregion


        public byte[] Foto1
        {
            get { return _foto1; }
        }

        public byte[] Foto2
        {
            get { return _foto2; }
        }

        public byte[] Foto3
        {
            get { return _foto3; }
        }

        public byte[] Foto4
        {
            get { return _foto4; }
        }

        public byte[] Foto5
        {
            get { return _foto5; }
        }

        public byte[] Foto6
        {
            get { return _foto6; }
        }

        public byte[] Foto7
        {
            get { return _foto7; }
        }

        public byte[] Foto8
        {
            get { return _foto8; }
        }
        public byte[] Foto9
        {
            get { return _foto9; }
        }

        public List<FotoManualViewChildInfo> OutrosFotoManualList
        {
            get { return _outrosFotoManualList; }
        }

        #endregion

        #region DeclaracaoRecebimento


        public string InspecaoPeriodicaInicial
        {
            get { return _inspecaoPeriodicaInicial; }
        }
        /// <summary>
        /// ProprietarioCpfCnpj
        /// </summary>
        public string ProprietarioCpfCnpj
        {
            get { return _proprietarioCpfCnpj; }
        }

        /// <summary>
        /// ProprietarioNomeRazaoSocial
        /// </summary>
        public string ProprietarioNomeRazaoSocial
        {
            get { return _proprietarioNomeRazaoSocial; }
        }

        /// <summary>
        /// ProprietarioCep
        /// </summary>
        public string ProprietarioCep
        {
            get { return _proprietarioCep; }
        }

        /// <summary>
        /// ProprietarioLogradouro
        /// </summary>
        public string ProprietarioLogradouro
        {
            get { return _proprietarioLogradouro; }
        }

        /// <summary>
        /// ProprietarioNumero
        /// </summary>
        public string ProprietarioNumero
        {
            get { return _proprietarioNumero; }
        }

        /// <summary>
        /// ProprietarioBairro
        /// </summary>
        public string ProprietarioBairro
        {
            get { return _proprietarioBairro; }
        }

        /// <summary>
        /// ProprietarioMunicipio
        /// </summary>
        public string ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
        }

        /// <summary>
        /// ProprietarioUf
        /// </summary>
        public string ProprietarioUf
        {
            get { return _proprietarioUf; }
        }

        /// <summary>
        /// ProprietarioEnderecoCompleto
        /// </summary>
        public string ProprietarioEnderecoCompleto
        {
            get { return _proprietarioEnderecoCompleto; }
        }

        /// <summary>
        /// ProprietarioTelefoneDDD
        /// </summary>
        public string ProprietarioTelefoneDDD
        {
            get { return _proprietarioTelefoneDDD; }
        }

        /// <summary>
        /// ProprietarioTelefone
        /// </summary>
        public string ProprietarioTelefone
        {
            get { return _proprietarioTelefone; }
        }

        /// <summary>
        /// ProprietarioTelefoneCompleto
        /// </summary>
        public string ProprietarioTelefoneCompleto
        {
            // Builds "DDD / number" from the two stored parts on each read; a contact with neither
            // value gives "ND / ND".
            get { return string.Format("{0} / {1}", _proprietarioTelefoneDDD, _proprietarioTelefone); }
        }

        /// <summary>
        /// ProprietarioCelularDDD
        /// </summary>
        public string ProprietarioCelularDDD
        {
            get { return _proprietarioCelularDDD; }
        }

        /// <summary>
        /// ProprietarioCelular
        /// </summary>
        public string ProprietarioCelular
        {
            get { return _proprietarioCelular; }
        }

        /// <summary>
        /// ProprietarioCelularCompleto
        /// </summary>
        public string ProprietarioCelularCompleto
        {
            // Same "DDD / number" layout, applied to the contact's second phone.
            get { return string.Format("{0} / {1}", _proprietarioCelularDDD, _proprietarioCelular); }
        }

        /// <summary>
        /// ProprietarioTelefoneFaxEmail
        /// </summary>
        public string ProprietarioTelefoneFaxEmail
        {
            get { return _proprietarioTelefoneFaxEmail; }
        }

        /// <summary>
        /// ProprietarioTelefoneCelular
        /// </summary>
        public string ProprietarioTelefoneCelular
        {
            get { return _proprietarioTelefoneCelular; }
        }

        /// <summary>
        /// ProprietarioFaxDDD
        /// </summary>
        public string ProprietarioFaxDDD
        {
            get { return _proprietarioFaxDDD; }
        }

        /// <summary>
        /// ProprietarioFax
        /// </summary>
        public string ProprietarioFax
        {
            get { return _proprietarioFax; }
        }

        /// <summary>
        /// ProprietarioFaxCompleto
        /// </summary>
        public string ProprietarioFaxCompleto
        {
            // Returns the contact's third complete phone text as stored by the constructor, with
            // "ND" when it was empty.
            get { return _proprietarioFaxCompleto; }
        }

        /// <summary>
        /// ProprietarioComplemento
        /// </summary>
        public string ProprietarioComplemento
        {
            get { return _proprietarioComplemento; }
        }

        public bool EmitirDeclaracaoRecebimento
        {
            get { return _emitirDeclaracaoRecebimento; }
        }
        public bool InmetroCorPreto
        {
            get { return _inmetroCorPreto; }
        }

        #region Novos campos com a versão Novo Inmetro

        /// <summary>
        /// Declaração de Recebimento
        /// </summary>
        public string DeclaracaoRecebimento
        {
            get { return _declaracaoRecebimento; }
        }



        /// <summary>
        /// Revisão do documento CI
        /// </summary>
        public string RevisaoDocumentoCI
        {
            get { return _revisaoDocumentoCI; }
        }


        #endregion

        #endregion

        #endregion

        #region Dravolin

        #region InspecoesMecanizadas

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

        public int InspecaoMecanizadaNumeroEixos
        {
            get { return _inspecaoMecanizadaNumeroEixos; }
        }

        #endregion

        #region Frenagem

        public string EficienciaFrenagemEixo1
        {
            // Formats with two decimals and a percent sign: 65.5 gives "65.50%", with the decimal
            // separator of the current culture.
            get { return string.Format("{0:0.00}%", _eficienciaFrenagemEixo1); }
        }

        public string EficienciaFrenagemEixo2
        {
            get { return string.Format("{0:0.00}%", _eficienciaFrenagemEixo2); }
        }

        public string EficienciaFrenagemEixo3
        {
            get
            {
                // Axle 3 exists only from three axles up, so a two-axle vehicle prints "NA" here.
                if (_inspecaoMecanizadaNumeroEixos < 3)
                {
                    return "NA";
                }

                return string.Format("{0:0.00}%", _eficienciaFrenagemEixo3);
            }
        }

        public string EficienciaFrenagemEixo4
        {
            get
            {
                // Same rule for the fourth axle: fewer than four axles prints "NA".
                if (_inspecaoMecanizadaNumeroEixos < 4)
                {
                    return "NA";
                }

                return string.Format("{0:0.00}%", _eficienciaFrenagemEixo4);
            }
        }

        public string EficienciaFrenagemEixo5
        {
            get
            {
                // The fifth axle value is printed only for vehicles with five or more axles.
                if (_inspecaoMecanizadaNumeroEixos < 5)
                {
                    return "NA";
                }

                return string.Format("{0:0.00}%", _eficienciaFrenagemEixo5);
            }
        }
        public List<ProcedimentoEscopoLista> ProcedimentoEscopo
        {
            get { return _procedimentoEscopo; }
        }
        #endregion

        #endregion

        #region GNV

        /// <summary>
        /// XmlSerializer leaves the cylinder list out; the list reaches the report as the
        /// DadosCilindros table built by GetDataSetRepresentation.
        /// </summary>
        [XmlIgnore]
        public DadosCertificadoCilindrosListInfo DadosCilindros
        {
            get { return _dadosCilindros; }
        }

        #endregion
        #endregion

        #endregion

        #endregion

        #region Construtores


        /// <summary>
        /// Factory that runs the full loading constructor. Every lookup runs synchronously inside
        /// it, and the Serpro characteristic lookups throw InvalidOperationException when they
        /// fail.
        /// </summary>
        public static DadosCertificado GetCertificado(Servicos.Servico servicoInstance, SIV.Library.Inspecoes.Inspecao inspecaoInstance)
        {
            return new DadosCertificado(servicoInstance, inspecaoInstance);
        }

        /// <summary>
        /// Construtor novo
        /// </summary>
        public static DadosCertificado New()
        {
            // Creates an object with only default field values and no service;
            // GetDataSetRepresentation can still build every table from it.
            return new DadosCertificado();
        }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        private DadosCertificado()
        {
        }


        #endregion

        #region Permissões

        public static bool CanGetObject()
        {
            // Allowed only when the current Csla user is in the DocCertificadoInspecaoGet role.
            return Csla.ApplicationContext.User.IsInRole("DocCertificadoInspecaoGet");
        }

        #endregion

        #region DataPortal

        /// <summary>
        /// Cria dataset para edição no menu preferências do usuario, essa rotina é apenas para testes não usar no sistema
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            // Builds the same DataSet as the report gets, writes only its schema to fileName, and
            // also returns the DataSet.
            DataSet CertificadoDataSet = GetDataSetRepresentation();
            CertificadoDataSet.WriteXmlSchema(fileName);

            return CertificadoDataSet;
        }

        public DataSet GetDataSetRepresentation()
        {
            // A null cylinder list, as in objects made by New, is replaced with an empty one so
            // the DadosCilindros table is still created. This changes the object itself, not just
            // the DataSet.
            if (_dadosCilindros == null)
            {
                _dadosCilindros = DadosCertificadoCilindrosListInfo.New();
            }

            // Same guard for the scope list, so the ProcedimentoEscopos table always exists.
            if (_procedimentoEscopo == null)
                _procedimentoEscopo = new List<ProcedimentoEscopoLista>();

            // Each Fill call below adds one table with the given name, in this order: CI (this
            // object), DadosCilindros, ProcedimentoEscopos, DadosAutorizacoes, Csv,
            // DadosEspecificos and OutrosFotoManualList.
            ObjectAdapter adapter = new ObjectAdapter();
            DataSet CertificadoDataSet = new DataSet("CertificadoDataSet");

            adapter.Fill(CertificadoDataSet, "CI", this);
            adapter.Fill(CertificadoDataSet, "DadosCilindros", _dadosCilindros);
            adapter.Fill(CertificadoDataSet, "ProcedimentoEscopos", _procedimentoEscopo);
            adapter.Fill(CertificadoDataSet, "DadosAutorizacoes", _dadosAutorizacoes);

            // With a service, its type picks the Serpro or the plain CSV object. Either way, the
            // Csv and DadosEspecificos tables come from the same CSV object, which is created
            // empty if it was never loaded.
            if (servicoInstance != null)
            {
                if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
                {
                    if (_csvSerproInfo == null)
                    {
                        _csvSerproInfo = CsvSerproInfo.New();
                    }
                    adapter.Fill(CertificadoDataSet, "Csv", _csvSerproInfo);
                    adapter.Fill(CertificadoDataSet, "DadosEspecificos", _csvSerproInfo.DadosEspecificos);

                }
                else
                {
                    if (_csvInfo == null)
                    {
                        _csvInfo = CsvInfo.New();
                    }
                    adapter.Fill(CertificadoDataSet, "Csv", _csvInfo);
                    adapter.Fill(CertificadoDataSet, "DadosEspecificos", _csvInfo.DadosEspecificos);
                }
            }
            else
            {
                // Without a service (an object from New), the EmitirCsvSerpro operational
                // parameter decides which CSV flavour shapes the tables.
                if (ParametrosOperacionais.Instance.EmitirCsvSerpro)
                {
                    if (_csvSerproInfo == null)
                    {
                        _csvSerproInfo = CsvSerproInfo.New();
                    }
                    adapter.Fill(CertificadoDataSet, "Csv", _csvSerproInfo);
                    adapter.Fill(CertificadoDataSet, "DadosEspecificos", _csvSerproInfo.DadosEspecificos);
                }
                else
                {
                    if (_csvInfo == null)
                    {
                        _csvInfo = CsvInfo.New();
                    }
                    adapter.Fill(CertificadoDataSet, "Csv", _csvInfo);
                    adapter.Fill(CertificadoDataSet, "DadosEspecificos", _csvInfo.DadosEspecificos);
                }
            }

            adapter.Fill(CertificadoDataSet, "OutrosFotoManualList", _outrosFotoManualList);

            return CertificadoDataSet;
        }

        #endregion

        /// <summary>
        /// Loads every report value for one service and inspection. The steps run in a fixed order
        /// because later steps read fields set by earlier ones; for example, PreencherEscopo needs
        /// the current vehicle type. Failed lookups of the first-inspection date, Serpro scopes,
        /// specific data, receipt declaration, requalification description or authorizations end
        /// construction with a plain return, while failed Serpro characteristic lookups throw.
        /// </summary>
        private DadosCertificado(Servico servico, Inspecao inspecaoInstance)
        {
            #region Inicialização

            #region Estaticos

            #region Dravolin

            // This block resets each field to its starting value before any lookup; a value that
            // no later step reaches keeps what is set here.
            this._descricaoDataProximaRequalificacao = string.Empty;
            this._isServicoDravolin = true;
            this._contemDadosEspecificos = false;
            this._utilizarPrimeiraFotoAdicionalCI = false;

            #endregion

            this._dataPrimeiraInspecao = DateTime.MinValue;

            #endregion

            #region Servico

            #region GNV

            this._tipoGnv = string.Empty;

            #endregion

            #region Cabecário

            this._servicoNumeroString = string.Empty;

            #region Certificado

            #endregion

            this._dadosAutorizacoes = new List<DadoAutorizacao>();

            #region AutorizacaoNumero

            this._servicoAutorizacaoNumeroString = string.Empty;

            #endregion

            #region AberturaDataHora

            this._servicoAberturaDataHora = DateTime.MinValue;
            this._servicoAberturaDataHoraString = string.Empty;

            #endregion

            this._servicoPlacaNotaFiscal = string.Empty;

            #region DataLimiteRetorno

            this._dataLimiteRetorno = string.Empty;

            #endregion

            #region ConcluidoDataHora

            this._concluidoDataHora = string.Empty;

            #endregion

            #region Prisma

            this._prismaString = string.Empty;

            #endregion

            #region Chassi

            this._servicoChassi = string.Empty;

            #endregion

            #region PortariaInmetro + ... + Regulamento


            // Defaults for ordinance and scope; the portaria lookup below replaces the ordinance.
            this._portariaInmetro = "n/d";
            this._escopo = "N/D";
            this._regulamento = string.Empty;
            this._portariaRegulamento = string.Empty;
            this._escopoPortariaRegulamento = string.Empty;

            #endregion

            this._tipoCsvSerproId = string.Empty;
            this._autorizacaoDescricao = string.Empty;

            #region Propriedades para geração do Check Digit

            this._servicoDataEmissaoString = string.Empty;
            this._servicoUsuarioNome = string.Empty;

            #endregion

            #endregion

            #region Veiculo

            #region Original

            #region PlacaOriginal

            this._placaOriginal = string.Empty;

            #endregion

            #region ChassiOriginal

            this._chassiOriginal = string.Empty;

            #endregion

            #region EspecieOriginal

            this._especieOriginal = string.Empty;

            #endregion

            #region TipoVeiculoOriginal

            this._tipoVeiculoOriginal = string.Empty;
            this._especieTipoVeiculoOriginal = string.Empty;

            #endregion

            #region RenavamOriginal

            this._renavamOriginal = string.Empty;

            #endregion

            #region CarrocariaOriginal

            this._carrocariaOriginal = string.Empty;

            #endregion

            #region MarcaModeloVersaoOriginal

            this._marcaModeloVersaoOriginal = string.Empty;

            #endregion

            #region CorOriginal

            this._corOriginal = string.Empty;

            #endregion

            #region AnoFabricacaoOriginal

            this._anoFabricacaoOriginalString = string.Empty;

            #endregion

            #region AnoModeloOriginalString

            this._anoModeloOriginalString = string.Empty;

            #endregion

            #region CombustivelOriginal

            this._combustivelOriginal = string.Empty;

            #endregion

            #region PotenciaOriginal

            this._potenciaOriginalString = string.Empty;

            #endregion

            #region CilindradaOriginal

            this._cilindradasOriginalString = string.Empty;

            #endregion

            #region TaraOriginal

            this._taraOriginalString = string.Empty;

            #endregion

            #region PbtOriginal

            this._pbtOriginalString = string.Empty;

            #endregion

            #region CmtOriginal

            this._cmtOriginal = string.Empty;

            #endregion

            #region CapacidadePassageirosOriginal

            this._capacidadePassageirosOriginalString = string.Empty;

            #endregion

            #region CapacidadeCargaOriginal

            this._capacidadeCargaOriginalString = string.Empty;

            #endregion

            #endregion

            #region Atual

            #region PlacaAtual

            this._placaAtual = string.Empty;

            #endregion

            #region ChassiAtual

            this._chassiAtual = string.Empty;

            #endregion

            #region EspecieAtual

            this._especieAtual = string.Empty;

            #endregion

            #region TipoVeiculoAtual

            this._tipoVeiculoAtual = string.Empty;

            #endregion

            #region RenavamAtual

            this._renavamAtual = string.Empty;

            #endregion

            #region CarrocariaAtual

            this._carrocariaAtual = string.Empty;

            #endregion

            #region MarcaModeloVersaoAtual

            this._marcaModeloVersaoAtual = string.Empty;
            this._versaoAtual = string.Empty;

            #endregion

            #region CorAtual

            this._corAtual = string.Empty;

            #endregion

            #region AnoFabricacaoAtual

            this._anoFabricacaoStringAtual = string.Empty;

            #endregion

            #region AnoModeloAtual

            this._anoModeloAtualString = string.Empty;

            #endregion

            #region CombustivelAtual

            this._combustivelAtual = string.Empty;

            #endregion

            #region PotenciaAtual

            this._potenciaAtualString = string.Empty;

            #endregion

            #region CilindradaAtual

            this._cilindradasAtualString = string.Empty;

            #endregion

            #region TaraAtual

            this._taraAtualString = string.Empty;

            #endregion

            #region PbtAtual

            this._pbtAtualString = string.Empty;

            #endregion

            #region CmtAtual

            this._cmtAtual = string.Empty;

            #endregion

            #region CapacidadePassageiros

            this._capacidadePassageirosAtualString = string.Empty;

            #endregion

            #region CapacidadeCarga

            this._capacidadeCargaAtualString = string.Empty;

            #endregion

            this._notaFiscalVeiculoNumero = string.Empty;

            #endregion

            #region GNV

            this._cagnNumero = string.Empty;
            this._cagnNomeEmpresa = string.Empty;
            this._cagnKit = string.Empty;
            this._seloNumero = string.Empty;
            this._gnvNumeroCertificacaoOutros = string.Empty;
            this._gnvInstaladorIdentificacao = string.Empty;
            this._gnvInstaladorNome = string.Empty;
            this._gnvInstaladorIdentificacaoNome = string.Empty;
            this._numeroAtestadoQualidadeString = string.Empty;
            this._gnvFabricante = string.Empty;
            this._gnvDataProximaRequalificacaoString = string.Empty;
            this._gnvMarcaRedutor = string.Empty;
            this._gnvNumeroSerieRedutor = string.Empty;
            this._gnvMarcaRedutorNumeroSerie = string.Empty;

            #endregion

            #region Certificado

            this._dataValidade = DateTime.MinValue;

            this._dataValidadeString = string.Empty;
            this._dataProximaInspecaoString = string.Empty;
            this._notaFiscalServicoNumero = string.Empty;

            #endregion

            #region Analise de Gases

            #region Gnv

            #region Marcha Lenta

            this._gnvMarchaLentaCOString = string.Empty;

            #endregion

            #endregion

            #endregion

            #region Inspecao

            this._inspecaoDravolinCsvNumeroString = string.Empty;
            this._inspecaoAberturaDataHora = DateTime.MinValue;
            this._inspecaoConcluidoDataHoraString = string.Empty;
            this._responsavelTecnicoNome = string.Empty;
            this._responsavelTecnicoCrea = string.Empty;

            #endregion

            #region UnidadeOrganizacional

            this._inmetroCodigoString = string.Empty;
            this._orgaoCarimbo = string.Empty;
            this._orgaoCodigoString = string.Empty;
            this._orgaoNumeroAnoPortaria = string.Empty;
            this._orgaoDataValidadePortaria = DateTime.MinValue;

            #endregion

            #region Outros

            this._escopoNome = string.Empty;
            this._observacoes = string.Empty;

            #endregion

            #region Inspetor

            this._inspetorNome = string.Empty;
            this._inspetorCrea = string.Empty;
            this._processoAberturaDataHora = DateTime.MinValue;

            #endregion

            #region GNV

            #region Instalador

            #endregion
            #region Redutor

            #endregion
            #endregion

            #endregion

            #region Fotos

            #region FotoVeiculo

            #endregion

            this._fotoChassiDescricao = string.Empty;
            this._logoMarca = new byte[0];
            this._fotoLocalizacao = string.Empty;
            this._descricaoFoto1 = string.Empty;
            this._descricaoFoto2 = string.Empty;
            this._descricaoFoto3 = string.Empty;
            this._descricaoFoto4 = string.Empty;
            this._descricaoFoto5 = string.Empty;
            this._descricaoFoto6 = string.Empty;
            this._descricaoFoto7 = string.Empty;
            this._descricaoFoto8 = string.Empty;
            this._descricaoFoto9 = string.Empty;


            this._outrosFotoManualList = new List<FotoManualViewChildInfo>();
            #endregion

            #region Proprietario

            this._inspecaoPeriodicaInicial = string.Empty;
            this._proprietarioCpfCnpj = string.Empty;
            this._proprietarioNomeRazaoSocial = string.Empty;
            this._proprietarioCep = string.Empty;
            this._proprietarioLogradouro = string.Empty;
            this._proprietarioNumero = string.Empty;
            this._proprietarioBairro = string.Empty;
            this._proprietarioMunicipio = string.Empty;
            this._proprietarioUf = string.Empty;
            this._proprietarioEnderecoCompleto = string.Empty;
            this._proprietarioTelefoneDDD = string.Empty;
            this._proprietarioTelefone = string.Empty;
            this._proprietarioTelefoneCompleto = string.Empty;
            this._proprietarioCelularDDD = string.Empty;
            this._proprietarioCelular = string.Empty;
            this._proprietarioCelularCompleto = string.Empty;
            this._proprietarioTelefoneFaxEmail = string.Empty;
            this._proprietarioTelefoneCelular = string.Empty;
            this._proprietarioFaxDDD = string.Empty;
            this._proprietarioFax = string.Empty;
            this._proprietarioFaxCompleto = string.Empty;
            this._proprietarioComplemento = string.Empty;

            #endregion

            #region Novos campos com a versão Novo Inmetro

            // Declaração de Recebimento
            this._declaracaoRecebimento = string.Empty;


            // Revisão do Documento CI
            this._revisaoDocumentoCI = string.Empty;

            #endregion

            #region Colections
            this._procedimentoEscopo = new List<ProcedimentoEscopoLista>();
            #endregion

            #endregion

            #region Variáveis locais

            Mensagem erro = new Mensagem();

            #endregion

            #region Atribuição de campos

            #region Dravolin

            // Only LaudoDravolin and LaudoSerpro count as valid. Every other type prints the test
            // banner in the certificate number and adds the audit notice to the observations.
            this._isServicoDravolin = (servico.TipoServico == TipoServicoEnum.LaudoDravolin || servico.TipoServico == TipoServicoEnum.LaudoSerpro);

            #endregion

            // Serpro service types load the Serpro CSV data and any other type loads the plain CSV
            // data, so only one of the two CSV fields is filled.
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                _csvSerproInfo = CsvSerproInfo.GetCsvSerproInfo(true, servico, inspecaoInstance);
            }
            else
            {
                _csvInfo = CsvInfo.GetCsvInfo(true, servico, inspecaoInstance);
            }

            // Stored before any helper call, because PreencherTipoCsv, PreencherEscopo and the
            // certificate number format all read servicoInstance.
            this.servicoInstance = servico;

            this._id = this.servicoInstance.Id;

            // Service number plus opening year; for example, number "123" opened in year Y gives
            // "123/Y".
            this._servicoNumeroString = this.servicoInstance.ServicoNumeroString + "/" + this.servicoInstance.AberturaDataHora.Year;
            // Only LaudoSerpro takes its number from the Serpro prior-authorization list. Every
            // other type, LaudoAuditoriaSerpro included, uses the service's own authorization
            // number, where 0 means "N/A".
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro)
            {
                AutorizacaoPreviaSerproViewListInfo autorizacoesAutorizacaoPreviaSerproViewListInfo = null;
                if (!AutorizacaoPreviaSerproViewListInfo.TryGetByServicoId(this.servicoInstance.Id, true, out autorizacoesAutorizacaoPreviaSerproViewListInfo).Sucesso)
                {
                    this._servicoAutorizacaoNumeroString = "N/A";
                }
                else
                {
                    // Exactly one authorization yields its number; no entry or several entries
                    // give "N/A", as does a failed lookup above.
                    this._servicoAutorizacaoNumeroString = autorizacoesAutorizacaoPreviaSerproViewListInfo.Count == 0 || autorizacoesAutorizacaoPreviaSerproViewListInfo.Count > 1 ? "N/A" : autorizacoesAutorizacaoPreviaSerproViewListInfo[0].NumeroAutorizacao;
                }
            }
            else
            {
                this._servicoAutorizacaoNumeroString = this.servicoInstance.AutorizacaoNumero == 0 ? "N/A" : this.servicoInstance.AutorizacaoNumero.ToString();
            }

            this._tipoCsvId = this.servicoInstance.TipoCsvId;
            this._tipoCsvSerproId = this.servicoInstance.TipoCsvSerproId;

            // The formatted timestamp is never empty, so this stores the "dd/MM/yyyy HH:mm:ss"
            // text directly.
            ValidateIsEmpty(this.servicoInstance.AberturaDataHora.ToString("dd/MM/yyyy HH:mm:ss"), out this._servicoAberturaDataHoraString);
            ValidateIsEmpty(this.servicoInstance.Chassi, out this._servicoChassi);

            // A remarked chassis gets "REM" appended, so "9ABC" becomes "9ABCREM". The check reads
            // the service's chassis itself, so an empty chassis stays "ND" with no suffix.
            if (this.servicoInstance.Chassi != string.Empty && this.servicoInstance.ChassiRemarcado)
            {
                this._servicoChassi += "REM";
            }

            // Upper-cased before the empty check, so the stored description is either in capitals
            // or "ND".
            ValidateIsEmpty(this.servicoInstance.AutorizacaoDescricao.ToUpper(), out this._autorizacaoDescricao);

            // Only the date part of the return deadline is kept.
            ValidateIsEmpty(this.servicoInstance.DataLimiteRetorno.ToString("dd/MM/yyyy"), out this._dataLimiteRetorno);
            ValidateIsEmpty(this.servicoInstance.Prisma.ToString(), out this._prismaString);

            // Ordinance and regulation come from the portaria record referenced by the service;
            // empty values become "ND".
            PortariaInfo portariaInstance = PortariaInfo.GetPortariaListInfo(this.servicoInstance.PortariaId);

            ValidateIsEmpty(portariaInstance.Portaria, out this._portariaInmetro);
            ValidateIsEmpty(portariaInstance.Regulamento, out this._regulamento);

            // These two values sit with the check-digit fields. The emission text is the
            // inspection's concluded-date string.
            this._servicoAnaliseGases = this.servicoInstance.AnaliseGases;
            this._servicoDataEmissaoString = inspecaoInstance.ConcluidoDataHoraString;

            // Certificate choice: an approved certificate wins. Without one, a cancelled or
            // in-correction inspection takes the certificate returned for status true. In any
            // other case the number stays 0 and no issuing user is looked up.
            CertificadoViewListInfo certificadoCertificadoViewListInfo = CertificadoViewListInfo.GetPorServicoId(servico.Id);

            if (certificadoCertificadoViewListInfo.Count > 0)
            {
                CertificadoViewChildInfo currentCertificadoCertificadoViewChildInfo = null;

                if (certificadoCertificadoViewListInfo.ExisteCertificadoAprovado())
                {
                    currentCertificadoCertificadoViewChildInfo = certificadoCertificadoViewListInfo.ObterCertificadoPorStatus(false);

                    this._servicoCertificadoNumero = currentCertificadoCertificadoViewChildInfo.Numero;
                }
                else if (inspecaoInstance.Status == StatusInspecao.Cancelada || inspecaoInstance.Status == StatusInspecao.EmCorrecao)
                {
                    currentCertificadoCertificadoViewChildInfo = certificadoCertificadoViewListInfo.ObterCertificadoPorStatus(true);

                    this._servicoCertificadoNumero = currentCertificadoCertificadoViewChildInfo.Numero;
                }

                if (currentCertificadoCertificadoViewChildInfo != null)
                {
                    // The issuing user's login becomes the service user name; with no matching
                    // user it stays empty.
                    UsuarioViewListInfo usuarioUsuarioViewListInfo = UsuarioViewListInfo.GetPorId(currentCertificadoCertificadoViewChildInfo.EmitidoUsuarioId);

                    if (usuarioUsuarioViewListInfo.Count > 0)
                    {
                        this._servicoUsuarioNome = usuarioUsuarioViewListInfo[0].Login;
                    }
                }
            }

            string notaFiscalNumero = string.Empty;

            // The invoice number comes from the service's last invoice. If there is none, it comes
            // from the NFS-e: the NFS-e number, or the RPS number when the NFS-e number is empty.
            // If there is still nothing, it is "0".
            notaFiscalNumero = SIV.Library.NotasFiscais.NotaFiscalInfo.ObterUltimoNumero(this._id);

            if (notaFiscalNumero == string.Empty && servico.NfseId != Guid.Empty)
            {
                Nfse nfseInstance;

                // When the NFS-e lookup fails, the number stays empty here and becomes "0" below.
                if (Nfse.TryGet(servico.NfseId, out nfseInstance).Sucesso)
                {
                    if (string.IsNullOrEmpty(nfseInstance.NfseNumero))
                    {
                        notaFiscalNumero = nfseInstance.RpsNumero.ToString();
                    }
                    else
                    {
                        notaFiscalNumero = nfseInstance.NfseNumero;
                    }
                }
            }

            // Forcing "0" means the ValidateIsEmpty call below never turns the invoice number into
            // "ND".
            if (notaFiscalNumero == string.Empty)
            {
                notaFiscalNumero = "0";
            }

            ValidateIsEmpty(notaFiscalNumero, out this._notaFiscalServicoNumero);

            InspecaoViewListInfo inspecaoViewListInfo;

            // Serpro types print the Serpro-formatted CSV number; other types print the plain
            // formatted CSV number.
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                ValidateIsEmpty(inspecaoInstance.NumeroCsvSeproFormatado, out this._inspecaoDravolinCsvNumeroString);
            }
            else
            {
                ValidateIsEmpty(inspecaoInstance.DravolinCsvNumeroFormatado, out this._inspecaoDravolinCsvNumeroString);
            }

            // This field is filled from the inspection's opening-time text, not from a conclusion
            // time.
            ValidateIsEmpty(inspecaoInstance.AberturaDataHoraString, out this._inspecaoConcluidoDataHoraString);
            // The next inspection is one year after the inspection opened; an opening on the 10th
            // of a month gives the 10th of that month a year later. DateTime.AddYears turns 29
            // February into 28 February.
            this._dataProximaInspecaoString = inspecaoInstance.AberturaDataHora.AddYears(1).ToString("dd/MM/yyyy");
            this._responsavelTecnicoNome = inspecaoInstance.ConfirmadoNome;
            this._responsavelTecnicoCrea = inspecaoInstance.ConfirmadoCrea;

            // For a CSV correction, the responsible technician shown is whoever confirmed the
            // replaced inspection, when that inspection is found; otherwise the current confirmer
            // set above remains.
            if (inspecaoInstance.CsvCorrecao)
            {
                inspecaoViewListInfo = InspecaoViewListInfo.GetPorId(inspecaoInstance.InspecaoSubstituidaId);

                if (inspecaoViewListInfo.Count > 0)
                {
                    this._responsavelTecnicoNome = inspecaoViewListInfo[0].ConfirmadoNome;
                    this._responsavelTecnicoCrea = inspecaoViewListInfo[0].ConfirmadoCrea;
                }
            }

            // The process record supplies the inspector and the process opening time. That time
            // later drives validity dates, photo lookups and the requalification description; with
            // no row, these values stay at their defaults.
            ProcessoViewListInfo processoInstance = ProcessoViewListInfo.GetPorId(inspecaoInstance.ProcessoId);

            if (processoInstance.Count > 0)
            {
                this._inspetorNome = processoInstance[0].ConfirmadoNome;
                this._inspetorCrea = processoInstance[0].ConfirmadoCrea;
                this._processoAberturaDataHora = processoInstance[0].AberturaDataHora;
            }

            // A failure here ends the constructor early. Everything from the owner data on then
            // keeps its starting value, and no exception reaches the caller.
            if (!ObterDataPrimeiraInspecao(servico.Id, inspecaoInstance.ProcessoId, out this._dataPrimeiraInspecao).Sucesso)
                return;

            // Owner data comes from the first contact row; without a row, every owner field keeps
            // its starting value.
            ContatoViewListInfo contatoViewListInfo = ContatoViewListInfo.GetById(this.servicoInstance.ProprietarioId);

            if (contatoViewListInfo.Count > 0)
            {
                ValidateIsEmpty(contatoViewListInfo[0].NomeRazaoSocial, out this._proprietarioNomeRazaoSocial);

                // Same rule as ValidateIsEmpty, written out: an empty CPF/CNPJ shows as "ND".
                if (contatoViewListInfo[0].CpfCnpj.Equals(string.Empty))
                {
                    this._proprietarioCpfCnpj = "ND";
                }
                else
                {
                    this._proprietarioCpfCnpj = contatoViewListInfo[0].CpfCnpj;
                }

                ValidateIsEmpty(contatoViewListInfo[0].Bairro, out this._proprietarioBairro);
                ValidateIsEmpty(contatoViewListInfo[0].Logradouro, out this._proprietarioLogradouro);
                ValidateIsEmpty(contatoViewListInfo[0].Municipio, out this._proprietarioMunicipio);
                ValidateIsEmpty(contatoViewListInfo[0].Numero, out this._proprietarioNumero);

                ValidateIsEmpty(contatoViewListInfo[0].Telefone1, out this._proprietarioTelefone);
                ValidateIsEmpty(contatoViewListInfo[0].Telefone1DDD, out this._proprietarioTelefoneDDD);
                ValidateIsEmpty(contatoViewListInfo[0].TelefoneCompleto1, out this._proprietarioTelefoneCompleto);

                ValidateIsEmpty(contatoViewListInfo[0].UF, out this._proprietarioUf);

                ValidateIsEmpty(contatoViewListInfo[0].Cep, out this._proprietarioCep);

                ValidateIsEmpty(contatoViewListInfo[0].Telefone2, out this._proprietarioCelular);
                ValidateIsEmpty(contatoViewListInfo[0].Telefone2DDD, out this._proprietarioCelularDDD);
                ValidateIsEmpty(contatoViewListInfo[0].TelefoneCompleto2, out this._proprietarioCelularCompleto);
                ValidateIsEmpty(contatoViewListInfo[0].Telefone3DDD, out this._proprietarioFaxDDD);
                ValidateIsEmpty(contatoViewListInfo[0].Telefone3, out this._proprietarioFax);
                ValidateIsEmpty(contatoViewListInfo[0].TelefoneCompleto3, out this._proprietarioFaxCompleto);

                ValidateIsEmpty(contatoViewListInfo[0].Complemento, out this._proprietarioComplemento);
                // The full address uses the raw contact values, not the "ND" substitutes. Street
                // S, number 10, empty complement and district D give "S, 10 - D"; with complement
                // C it becomes "S, 10 - C - D".
                this._proprietarioEnderecoCompleto = string.Format("{0}, {1}", contatoViewListInfo[0].Logradouro, contatoViewListInfo[0].Numero);
                if (contatoViewListInfo[0].Complemento == string.Empty)
                {
                    this._proprietarioEnderecoCompleto += " - " + contatoViewListInfo[0].Bairro;
                }
                else
                {
                    this._proprietarioEnderecoCompleto += string.Format(" - {0} - {1}", contatoViewListInfo[0].Complemento, contatoViewListInfo[0].Bairro);
                }
            }

            // Organization data comes from the current organizational unit, not from the service.
            var unidadeOrganizacionalDadosAdicionais = UnidadeOrganizacionalDadosAdicionais.Get(UnidadeOrganizacionalInfo.Instance.Id);

            // The Inmetro code is zero-padded to four digits, so 7 becomes "0007" and the text is
            // never empty or "ND".
            ValidateIsEmpty(unidadeOrganizacionalDadosAdicionais.InmetroCodigo.ToString().PadLeft(4, '0'), out this._inmetroCodigoString);
            this._orgaoCarimbo = unidadeOrganizacionalDadosAdicionais.Carimbo;
            ValidateIsEmpty(unidadeOrganizacionalDadosAdicionais.DravolinCodigo.ToString(), out this._orgaoCodigoString);
            this._orgaoNumeroAnoPortaria = unidadeOrganizacionalDadosAdicionais.NumeroAnoPortaria;
            this._orgaoDataValidadePortaria = unidadeOrganizacionalDadosAdicionais.DataValidadePortaria;

            // Non-Dravolin services get the audit notice first, and the observation lines are
            // appended after it.
            if (!this._isServicoDravolin)
            {
                this._observacoes += "ESTE DOCUMENTO FOI EMITIDO UTILIZANDO O FLUXO DE AUDITORIA/TREINAMENTO E NÃO É VÁLIDO";
            }


            ObservacaoList observacaoList = ObservacaoList.Get(this._id);

            foreach (ObservacaoChild item in observacaoList)
            {
                // Each observation of the service is appended, followed by a newline.
                this._observacoes += item.Descricao + "\n";
            }

            // Needs servicoInstance and the CSV type fields set above. It sets
            // _possuiEscopoGnvInicial, _tipoGnv and sometimes _escopoNome, which PreencherEscopo
            // may later keep, extend or overwrite.
            PreencherTipoCsv();

            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                // Serpro scopes marked as withdrawn are skipped, and each remaining scope
                // contributes one row per procedure found for it.
                foreach (ProcedimentoEscopoServicoSerproViewChildInfo item in ProcedimentoEscopoServicoSerproViewListInfo.ObterPorServicoId(this.servicoInstance.Id, false))
                {
                    if (item.EscopoDesistido)
                    {
                        continue;
                    }

                    ProcedimentoEscopoSerproViewListInfo procedimentoEscopoSerproViewListInfo = null;

                    // A failed lookup skips only this scope; construction goes on.
                    if (!ProcedimentoEscopoSerproViewListInfo.TryGetById(item.ProcedimentoEscopoId, out procedimentoEscopoSerproViewListInfo).Sucesso)
                    {
                        continue;
                    }

                    foreach (ProcedimentoEscopoSerproViewChildInfo item2 in procedimentoEscopoSerproViewListInfo)
                    {
                        // Each procedure entry becomes one list row carrying the Dravolin, Inmetro
                        // and MELMELIN scope names and the procedure text.
                        ProcedimentoEscopoLista procedimentoEscopoItem = new ProcedimentoEscopoLista();

                        procedimentoEscopoItem.EscopoDravolinDescricao = item2.EscopoDravolinNome;
                        procedimentoEscopoItem.EscopoInmetroDescricao = item2.EscopoInmetroNome;
                        procedimentoEscopoItem.EscopoMELMELINDescricao = item2.EscopoMELMELINDescricao;
                        procedimentoEscopoItem.ProcedimentoDescricao = item2.Procedimentos;

                        this._procedimentoEscopo.Add(procedimentoEscopoItem);
                    }
                }
            }
            else
            {
                // Non-Serpro scopes have no withdrawal check here, so every scope of the service
                // contributes its procedure rows.
                foreach (ProcedimentoEscopoServicoViewChildInfo item in ProcedimentoEscopoServicoViewListInfo.ObterPorServicoId(this.servicoInstance.Id))
                {
                    foreach (ProcedimentoEscopoViewChildInfo item2 in ProcedimentoEscopoViewListInfo.ObterPorProcedimentoEscopoId(item.ProcedimentoEscopoId))
                    {
                        ProcedimentoEscopoLista procedimentoEscopoItem = new ProcedimentoEscopoLista();

                        procedimentoEscopoItem.EscopoDravolinDescricao = item2.EscopoDravolinNome;
                        procedimentoEscopoItem.EscopoInmetroDescricao = item2.EscopoInmetroNome;
                        procedimentoEscopoItem.EscopoMELMELINDescricao = item2.EscopoMELMELINDescricao;
                        procedimentoEscopoItem.ProcedimentoDescricao = item2.Procedimentos;

                        this._procedimentoEscopo.Add(procedimentoEscopoItem);
                    }
                }
            }

            // Repeats the code-1007 scan done by PreencherTipoCsv. Here a failed MELMELIN lookup
            // ends the whole constructor instead of only the scan.
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                ProcedimentoEscopoServicoSerproViewListInfo procedimentoEscopoServicoSerproViewListInfo = ProcedimentoEscopoServicoSerproViewListInfo.ObterPorServicoId(this.servicoInstance.Id, false);
                foreach (ProcedimentoEscopoServicoSerproViewChildInfo item in procedimentoEscopoServicoSerproViewListInfo)
                {
                    EscopoMELMELINSerproViewListInfo escopoMELMELINViewListInfo;

                    if (item.EscopoDesistido)
                    {
                        continue;
                    }

                    if (!EscopoMELMELINSerproViewListInfo.TryGetById(item.EscopoDravolinId, out escopoMELMELINViewListInfo).Sucesso)
                    {
                        return;
                    }

                    // The MELMELIN list is looked up by this item's scope id, so its first entry is
                    // used. An entry with code 1007 marks the service as having the initial GNV scope.
                    if (escopoMELMELINViewListInfo[0].Codigo == 1007)
                    {
                        this._possuiEscopoGnvInicial = true;
                    }
                }

                // A failed specific-data lookup ends construction; any returned row sets the
                // specific-data flag.
                DadoEspecificoViewListInfo dadoEspecificoViewListInfo;
                if (!DadoEspecificoViewListInfo.TryGetByServicoId(servico.Id, out dadoEspecificoViewListInfo).Sucesso)
                {
                    return;
                }

                if (dadoEspecificoViewListInfo.Count > 0)
                {
                    this._contemDadosEspecificos = true;
                }

                if (this._tipoCsvSerproId == TipoCsvSerproEnum.SINISTRADO.ToString())
                {
                    this._contemDadosEspecificos = true;
                }
                // NORMAL Serpro type with the initial GNV scope. Ordinances 7 and 10 give
                // "INICIAL" and any other ordinance gives "RETIRADA", matching PreencherTipoCsv.
                if (this._tipoCsvSerproId == TipoCsvSerproEnum.NORMAL.ToString() && this._possuiEscopoGnvInicial)
                {
                    this._inspecaoPeriodicaInicial = "INSPEÇÃO INICIAL";
                    // Written through the TipoGnv setter; PreencherTipoCsv has already stored the
                    // same value for this case.
                    this.TipoGnv = (servico.PortariaId == 7 || servico.PortariaId == 10) ? "INICIAL" : "RETIRADA";
                    this._inspecaoGnv = true;
                    this._contemDadosEspecificos = true;
                }
                // Only GNV_PERIODICO gets a one-year validity. Every other Serpro type, including
                // the NORMAL GNV-initial case above, falls into the else branch with 30 days.
                if (this._tipoCsvSerproId == TipoCsvSerproEnum.GNV_PERIODICO.ToString())
                {
                    this._inspecaoPeriodicaInicial = "INSPEÇÃO PERIÓDICA";
                    this._inspecaoGnv = true;
                    this.TipoGnv = "PERIODICO";

                    this._contemDadosEspecificos = true;

                    if (processoInstance.Count > 0)
                    {
                        // Validity is one year after the process opened, date part only; a process
                        // opened on the 5th gives the 5th of the same month a year later.
                        this._dataValidadeString = new SmartDate(processoInstance[0].AberturaDataHora.Date.AddYears(1)).ToString("dd/MM/yyyy");
                    }
                }
                else
                {
                    if (processoInstance.Count > 0)
                    {
                        // Thirty days after the process opened; a process opened on the 10th of a
                        // 30-day month gives the 10th of the next month.
                        this._dataValidadeString = new SmartDate(processoInstance[0].AberturaDataHora.Date.AddDays(30), DateTimeKind.Local).ToString("dd/MM/yyyy");
                    }
                }



                // The DateTime validity is set only for GNV inspections, and only when a process
                // row exists.
                if (this._inspecaoGnv && processoInstance.Count > 0)
                {
                    this._dataValidade = processoInstance[0].AberturaDataHora.Date.AddYears(1);
                }

            }
            else
            {
                // For non-Serpro services, the CSV type's characteristic type decides the
                // specific-data flag.
                if (this.servicoInstance.TipoCSV.CaracteristicasTipo != Tabelas.TabelaTiposCsv.CaracteristicaTipos.NaoAplicavel)
                {
                    this._contemDadosEspecificos = true;
                }

                // TipoCsvId 4 with a GNV scope is labelled as an initial inspection. It is not
                // part of the if/else chain below, so its validity date comes from the correction
                // branch or the 30-day branch.
                if (this.servicoInstance.TipoCsvId == 4 && this.servicoInstance.IsEscopoGnv)
                {
                    this._inspecaoPeriodicaInicial = "INSPEÇÃO INICIAL";
                }

                // TipoCsvId 3 is the periodic case, with a one-year validity from the process
                // opening.
                if (this.servicoInstance.TipoCsvId == 3)
                {
                    this._inspecaoPeriodicaInicial = "INSPEÇÃO PERIÓDICA";

                    if (processoInstance.Count > 0)
                    {
                        this._dataValidadeString = new SmartDate(processoInstance[0].AberturaDataHora.Date.AddYears(1)).ToString("dd/MM/yyyy");
                    }
                }
                else if (inspecaoInstance.CsvCorrecao)
                {
                    // A CSV correction counts 30 days from today (Otimiza.InternalDateTime.Now),
                    // not from the process opening.
                    this._dataValidadeString = new SmartDate(Otimiza.InternalDateTime.Now.Date.AddDays(30), DateTimeKind.Local).ToString("dd/MM/yyyy");
                }
                else
                {
                    if (processoInstance.Count > 0)
                    {
                        this._dataValidadeString = new SmartDate(processoInstance[0].AberturaDataHora.Date.AddDays(30), DateTimeKind.Local).ToString("dd/MM/yyyy");
                    }
                }

                // As in the Serpro branch, GNV-scope services get a DateTime validity one year
                // after the process opening.
                if (this.servicoInstance.IsEscopoGnv && processoInstance.Count > 0)
                {
                    this._dataValidade = processoInstance[0].AberturaDataHora.Date.AddYears(1);
                }
            }

            #region Veiculo

            #region Original

            // Original vehicle data comes from the CRLV characteristic. For Serpro types a failed
            // lookup throws InvalidOperationException; for other types an empty list just leaves
            // the fields empty.
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                CaracteristicaSerproViewListInfo caracteristicaSerproViewListInfo;
                if (!CaracteristicaSerproViewListInfo.TryGetById(this.servicoInstance.CaracteristicaCrlvSerproId, out caracteristicaSerproViewListInfo).Sucesso)
                {
                    throw new InvalidOperationException("Não foi possível obter a característica SERPRO do CRLV do serviço.");
                }

                if (caracteristicaSerproViewListInfo.Count > 0)
                {
                    // When the plate is empty once its mask is removed, the plate/invoice field
                    // shows "NF: " plus the vehicle invoice number; otherwise it shows the plate.
                    // The current-vehicle block below repeats this, and when it finds a row its
                    // value is the one kept.
                    if (MaskedString.RemoveMask(this.servicoInstance.Placa) == string.Empty)
                    {
                        this._servicoPlacaNotaFiscal = string.Format("NF: {0}", caracteristicaSerproViewListInfo[0].NotaFiscalVeiculoNumero);
                    }
                    else
                    {
                        ValidateIsEmpty(this.servicoInstance.Placa, out this._servicoPlacaNotaFiscal);
                    }

                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Placa, out this._placaOriginal);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Chassi, out this._chassiOriginal);
                    // A remarked chassis is recognized by ChassiTipoRemarcacao equal to 1 and gets
                    // a "REM" suffix.
                    if (caracteristicaSerproViewListInfo[0].Chassi != string.Empty && caracteristicaSerproViewListInfo[0].ChassiTipoRemarcacao == 1)
                    {
                        this._chassiOriginal += "REM";
                    }
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].EspecieVeiculo, out this._especieOriginal);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].TipoVeiculo, out this._tipoVeiculoOriginal);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Combustivel, out this._combustivelOriginal);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Carrocaria, out this._carrocariaOriginal);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].CapacidadePassageiros.ToString(), out this._capacidadePassageirosOriginalString);
                    // Capacity, CMT, tara and PBT are stored as N2 text; the getters later show a
                    // "0,00" result as "ND".
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].CapacidadeCarga.ToString("N2"), out this._capacidadeCargaOriginalString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cilindradas.ToString(), out this._cilindradasOriginalString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cmt.ToString("N2"), out this._cmtOriginal);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Tara.ToString("N2"), out this._taraOriginalString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cor, out this._corOriginal);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].MarcaModelo, out this._marcaModeloVersaoOriginal);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Potencia.ToString(), out this._potenciaOriginalString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Pbt.ToString("N2"), out this._pbtOriginalString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].AnoFabricacao.ToString(), out this._anoFabricacaoOriginalString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].AnoModelo.ToString(), out this._anoModeloOriginalString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Renavam, out this._renavamOriginal);

                    // Species and type pair, for example "A / B", or "ND / ND" when both were
                    // empty.
                    this._especieTipoVeiculoOriginal = string.Format("{0} / {1}", this._especieOriginal, this._tipoVeiculoOriginal);
                }
            }
            else
            {
                // Non-Serpro CRLV characteristic, looked up by the service's CaracteristicaCrlvId.
                CaracteristicaViewListInfo caracteristicaViewListInfo = CaracteristicaViewListInfo.GetPorId(this.servicoInstance.CaracteristicaCrlvId);
                if (caracteristicaViewListInfo.Count > 0)
                {
                    if (MaskedString.RemoveMask(this.servicoInstance.Placa) == string.Empty)
                    {
                        this._servicoPlacaNotaFiscal = string.Format("NF: {0}", caracteristicaViewListInfo[0].NotaFiscalVeiculoNumero);
                    }
                    else
                    {
                        ValidateIsEmpty(this.servicoInstance.Placa, out this._servicoPlacaNotaFiscal);
                    }

                    ValidateIsEmpty(caracteristicaViewListInfo[0].Placa, out this._placaOriginal);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Chassi, out this._chassiOriginal);
                    if (caracteristicaViewListInfo[0].Chassi != string.Empty && caracteristicaViewListInfo[0].ChassiTipoRemarcacao == 1)
                    {
                        this._chassiOriginal += "REM";
                    }
                    ValidateIsEmpty(caracteristicaViewListInfo[0].EspecieVeiculo, out this._especieOriginal);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].TipoVeiculo, out this._tipoVeiculoOriginal);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Combustivel, out this._combustivelOriginal);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Carrocaria, out this._carrocariaOriginal);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].CapacidadePassageiros.ToString(), out this._capacidadePassageirosOriginalString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].CapacidadeCarga.ToString("N2"), out this._capacidadeCargaOriginalString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cilindradas.ToString(), out this._cilindradasOriginalString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cmt.ToString("N2"), out this._cmtOriginal);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Tara.ToString("N2"), out this._taraOriginalString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cor, out this._corOriginal);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].MarcaModelo, out this._marcaModeloVersaoOriginal);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Potencia.ToString(), out this._potenciaOriginalString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Pbt.ToString("N2"), out this._pbtOriginalString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].AnoFabricacao.ToString(), out this._anoFabricacaoOriginalString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].AnoModelo.ToString(), out this._anoModeloOriginalString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Renavam, out this._renavamOriginal);

                    this._especieTipoVeiculoOriginal = string.Format("{0} / {1}", this._especieOriginal, this._tipoVeiculoOriginal);
                }
            }

            #endregion

            #region Atual

            // Current vehicle data, built like the original block but from the current
            // characteristic. It also sets the vehicle invoice number, and the scope step reads
            // the _tipoVeiculoAtual it stores.
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                CaracteristicaSerproViewListInfo caracteristicaSerproViewListInfo;
                if (!CaracteristicaSerproViewListInfo.TryGetById(this.servicoInstance.CaracteristicaAtualSerproId, out caracteristicaSerproViewListInfo).Sucesso)
                {
                    // As with the CRLV lookup, a failed Serpro lookup of the current
                    // characteristic throws.
                    throw new InvalidOperationException("Não foi possível obter a característica SERPRO do serviço.");
                }

                if (caracteristicaSerproViewListInfo.Count > 0)
                {
                    if (MaskedString.RemoveMask(this.servicoInstance.Placa) == string.Empty)
                    {
                        this._servicoPlacaNotaFiscal = string.Format("NF: {0}", caracteristicaSerproViewListInfo[0].NotaFiscalVeiculoNumero);
                    }
                    else
                    {
                        ValidateIsEmpty(this.servicoInstance.Placa, out this._servicoPlacaNotaFiscal);
                    }

                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Placa, out this._placaAtual);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Chassi, out this._chassiAtual);
                    if (caracteristicaSerproViewListInfo[0].Chassi != string.Empty && caracteristicaSerproViewListInfo[0].ChassiTipoRemarcacao == 1)
                    {
                        this._chassiAtual += "REM";
                    }
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].EspecieVeiculo, out this._especieAtual);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].TipoVeiculo, out this._tipoVeiculoAtual);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Combustivel, out this._combustivelAtual);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Carrocaria, out this._carrocariaAtual);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].CapacidadePassageiros.ToString(), out this._capacidadePassageirosAtualString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].CapacidadeCarga.ToString("N2"), out this._capacidadeCargaAtualString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cilindradas.ToString(), out this._cilindradasAtualString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cmt.ToString("N2"), out this._cmtAtual);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Tara.ToString("N2"), out this._taraAtualString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Cor, out this._corAtual);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].MarcaModelo, out this._marcaModeloVersaoAtual);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Potencia.ToString(), out this._potenciaAtualString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Pbt.ToString("N2"), out this._pbtAtualString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].AnoFabricacao.ToString(), out this._anoFabricacaoStringAtual);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].AnoModelo.ToString(), out this._anoModeloAtualString);
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].Renavam, out this._renavamAtual);
                    // Only the current characteristic supplies the vehicle invoice number.
                    ValidateIsEmpty(caracteristicaSerproViewListInfo[0].NotaFiscalVeiculoNumero.ToString(), out this._notaFiscalVeiculoNumero);

                    this._especieTipoVeiculoAtual = string.Format("{0} / {1}", this._especieAtual, this._tipoVeiculoAtual);
                }
            }
            else
            {
                CaracteristicaViewListInfo caracteristicaViewListInfo = CaracteristicaViewListInfo.GetPorId(this.servicoInstance.CaracteristicaAtualId);
                if (caracteristicaViewListInfo.Count > 0)
                {
                    if (MaskedString.RemoveMask(this.servicoInstance.Placa) == string.Empty)
                    {
                        this._servicoPlacaNotaFiscal = string.Format("NF: {0}", caracteristicaViewListInfo[0].NotaFiscalVeiculoNumero);
                    }
                    else
                    {
                        ValidateIsEmpty(this.servicoInstance.Placa, out this._servicoPlacaNotaFiscal);
                    }

                    ValidateIsEmpty(caracteristicaViewListInfo[0].Placa, out this._placaAtual);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Chassi, out this._chassiAtual);
                    if (caracteristicaViewListInfo[0].Chassi != string.Empty && caracteristicaViewListInfo[0].ChassiTipoRemarcacao == 1)
                    {
                        this._chassiAtual += "REM";
                    }
                    ValidateIsEmpty(caracteristicaViewListInfo[0].EspecieVeiculo, out this._especieAtual);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].TipoVeiculo, out this._tipoVeiculoAtual);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Combustivel, out this._combustivelAtual);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Carrocaria, out this._carrocariaAtual);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].CapacidadePassageiros.ToString(), out this._capacidadePassageirosAtualString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].CapacidadeCarga.ToString("N2"), out this._capacidadeCargaAtualString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cilindradas.ToString(), out this._cilindradasAtualString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cmt.ToString("N2"), out this._cmtAtual);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Tara.ToString("N2"), out this._taraAtualString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cor, out this._corAtual);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].MarcaModelo, out this._marcaModeloVersaoAtual);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Potencia.ToString(), out this._potenciaAtualString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Pbt.ToString("N2"), out this._pbtAtualString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].AnoFabricacao.ToString(), out this._anoFabricacaoStringAtual);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].AnoModelo.ToString(), out this._anoModeloAtualString);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Renavam, out this._renavamAtual);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].NotaFiscalVeiculoNumero.ToString(), out this._notaFiscalVeiculoNumero);

                    this._especieTipoVeiculoAtual = string.Format("{0} / {1}", this._especieAtual, this._tipoVeiculoAtual);
                }
            }
            #endregion

            #endregion

            #region Escopo

            // Runs after the current vehicle type is known. The Serpro version also reads
            // _inspecaoGnv, which the Serpro branch above sets.
            if (this.servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                PreencherEscopoSerpro();
            }
            else
            {
                PreencherEscopo();
            }

            #endregion

            #region InspecaoMecanizada

            // Mechanized inspection values come from the first row for the service. With no row
            // they all stay 0, and the axle count of 0 makes axles 3 to 5 print "NA".
            InspecaoMecanizadaViewListInfo inspecaoMecanizadaViewListInfo = InspecaoMecanizadaViewListInfo.ObterPorServicoId(servico.Id);

            if (inspecaoMecanizadaViewListInfo.Count > 0)
            {
                this._inspecaoMecanizadaDesalinhamentoEixo1 = inspecaoMecanizadaViewListInfo[0].DesalinhamentoEixo1;
                this._inspecaoMecanizadaDesalinhamentoEixo2 = inspecaoMecanizadaViewListInfo[0].DesalinhamentoEixo2;
                this._inspecaoMecanizadaDesequilibrioEixoDianteiro = inspecaoMecanizadaViewListInfo[0].DesequilibrioEixoDianteiro;
                this._inspecaoMecanizadaDesequilibrioEixoTraseiro = inspecaoMecanizadaViewListInfo[0].DesequilibrioEixoTraseiro;
                this._inspecaoMecanizadaEixoDianteiroEsquerdo = inspecaoMecanizadaViewListInfo[0].EixoDianteiroEsquerdo;
                this._inspecaoMecanizadaEixoDianteiroDireito = inspecaoMecanizadaViewListInfo[0].EixoDianteiroDireito;
                this._inspecaoMecanizadaEixoTraseiroEsquerdo = inspecaoMecanizadaViewListInfo[0].EixoTraseiroEsquerdo;
                this._inspecaoMecanizadaEixoTraseiroDireito = inspecaoMecanizadaViewListInfo[0].EixoTraseiroDireito;
                this._inspecaoMecanizadaDesequilibrioEixo1 = inspecaoMecanizadaViewListInfo[0].DesequilibrioEixo1;
                this._inspecaoMecanizadaDesequilibrioEixo2 = inspecaoMecanizadaViewListInfo[0].DesequilibrioEixo2;
                this._inspecaoMecanizadaDesequilibrioEixo3 = inspecaoMecanizadaViewListInfo[0].DesequilibrioEixo3;
                this._inspecaoMecanizadaDesequilibrioEixo4 = inspecaoMecanizadaViewListInfo[0].DesequilibrioEixo4;
                this._inspecaoMecanizadaDesequilibrioEixo5 = inspecaoMecanizadaViewListInfo[0].DesequilibrioEixo5;
                this._inspecaoMecanizadaEficienciaTotalFrenagem = inspecaoMecanizadaViewListInfo[0].EficienciaTotalFrenagem;
                this._inspecaoMecanizadaEficiencia = inspecaoMecanizadaViewListInfo[0].Eficiencia;
                this._inspecaoMecanizadaNumeroEixos = inspecaoMecanizadaViewListInfo[0].NumeroEixos;
                this._inspecaoMecanizadaVeiculoPossui2EixosDirecionais = inspecaoMecanizadaViewListInfo[0].VeiculoPossui2EixosDirecionais;
                this._eficienciaFrenagemEixo1 = inspecaoMecanizadaViewListInfo[0].EficienciaFrenagemEixo1;
                this._eficienciaFrenagemEixo2 = inspecaoMecanizadaViewListInfo[0].EficienciaFrenagemEixo2;
                this._eficienciaFrenagemEixo3 = inspecaoMecanizadaViewListInfo[0].EficienciaFrenagemEixo3;
                this._eficienciaFrenagemEixo4 = inspecaoMecanizadaViewListInfo[0].EficienciaFrenagemEixo4;
                this._eficienciaFrenagemEixo5 = inspecaoMecanizadaViewListInfo[0].EficienciaFrenagemEixo5;
            }

            #endregion

            #region GNV

            // The view list only shows whether GNV data exists. The full GNV object is then loaded
            // into gnvInstance, which otherwise stays null and is passed to the requalification
            // step.
            GNVViewListInfo gnvViewListInfo = GNVViewListInfo.GetPorServicoId(this.servicoInstance.Id);
            GNV gnvInstance = null;

            if (gnvViewListInfo.Count > 0)
            {
                gnvInstance = GNV.GetGNV(this.servicoInstance.Id);

                #region Redutor

                ValidateIsEmpty(gnvInstance.RedutorMarca, out this._gnvMarcaRedutor);
                ValidateIsEmpty(gnvInstance.RedutorNumeroSerie, out this._gnvNumeroSerieRedutor);

                #endregion

                ValidateIsEmpty(gnvInstance.SeloNumero, out this._seloNumero);

                #region Instalador

                ValidateIsEmpty(gnvInstance.InstaladorIdentificacao, out this._gnvInstaladorIdentificacao);
                ValidateIsEmpty(gnvInstance.NumeroCertificacaoOutros, out this._gnvNumeroCertificacaoOutros);
                ValidateIsEmpty(gnvInstance.NumeroAtestadoQualidade.ToString(), out this._numeroAtestadoQualidadeString);
                ValidateIsEmpty(gnvInstance.InstaladorNome, out this._gnvInstaladorNome);

                #endregion

                ValidateIsEmpty(gnvInstance.CagnNumero, out this._cagnNumero);
                ValidateIsEmpty(gnvInstance.CagnNomeKit, out this._cagnKit);
                ValidateIsEmpty(gnvInstance.CagnNomeEmpresa, out this._cagnNomeEmpresa);

                // Combined texts are built from the "ND"-substituted parts; brand X with no serial
                // number gives "X / ND".
                this._gnvMarcaRedutorNumeroSerie = string.Format("{0} / {1}", this._gnvMarcaRedutor, this._gnvNumeroSerieRedutor);
                this._gnvInstaladorIdentificacaoNome = string.Format("{0} / {1}", this._gnvInstaladorIdentificacao, this._gnvInstaladorNome);
            }

            // A missing GNV record gives an empty list; any other failure is passed on.
            try
            {
                this._dadosCilindros = DadosCertificadoCilindrosListInfo.GetDadosCertificadoCilindrosListInfo(servico);
            }
            catch (Exception)
            {
                throw;
            }

            #endregion

            #region Fotos

            #region FotoVeiculo

            // Certificate photos are chosen in two stages: manual photos flagged as rear, front or
            // chassis come first, then a fallback fills a rear or front photo that is still
            // missing.
            FotoInfo fotoTraseiraInfo = null;
            FotoInfo fotoDianteiraInfo = null;

            this._utilizarPrimeiraFotoAdicionalCI = servico.UtilizarFotoManualCertificado;

            FotosManualList fotosManualList = FotosManualList.Get(inspecaoInstance.Id);

            foreach (FotoManualChild item in fotosManualList)
            {
                // A rear-flagged photo fills slot 1, the vehicle photo and the rear photo. A later
                // rear-flagged item replaces an earlier one until the loop stops.
                if (item.FotoCITraseira)
                {
                    this._foto1 = item.Imagem;
                    this._fotoVeiculo = item.Imagem;
                    this._fotoVeiculoTraseira = item.Imagem;
                }

                // A front-flagged photo fills slot 2 and the front photo.
                if (item.FotoCIDianteira)
                {
                    this._foto2 = item.Imagem;
                    this._fotoVeiculoDianteira = item.Imagem;
                }

                if (item.FotoChassi)
                {
                    this._fotoChassi = item.Imagem;
                    this._fotoChassiDescricao = item.Descricao;
                    this._fotoChassiInformada = true;
                }

                // Stops once chassis, rear and front are all set, so the remaining manual photos
                // are not checked.
                if (this._fotoChassi != null && this._fotoVeiculoTraseira != null && this._fotoVeiculoDianteira != null)
                {
                    break;
                }
            }

            // The fallback runs when the rear or front photo is still missing. A service that uses
            // manual certificate photos puts its first manual photo into slot 1 and the vehicle
            // photo only. Otherwise the process photos are used when a process exists, and failing
            // that the first two manual photos.
            if (this._fotoVeiculoTraseira == null || this._fotoVeiculoDianteira == null)
            {
                if (servico.UtilizarFotoManualCertificado && fotosManualList.Count > 0)
                {
                    this._foto1 = fotosManualList[0].Imagem;
                    this._fotoVeiculo = fotosManualList[0].Imagem;
                }
                else if (processoInstance.Count > 0)
                {
                    FotoViewListInfo fotoViewListInfo = FotoViewListInfo.GetPorProcessoId(processoInstance[0].Id);
                    // The CI photo is found first; then the channel photo for its channel supplies
                    // the location letter.
                    FotoViewChildInfo fotoCI = fotoViewListInfo.ObterFotoCI();

                    this._fotoDianteira = fotoViewListInfo.ObterImagemPorLocalizacao(FotosLocalizacao.Dianteira);
                    this._fotoPanoramica = fotoViewListInfo.ObterImagemPorLocalizacao(FotosLocalizacao.Panoramica);
                    this._fotoPlaca = fotoViewListInfo.ObterImagemPorLocalizacao(FotosLocalizacao.Placa);
                    this._fotoTraseira = fotoViewListInfo.ObterImagemPorLocalizacao(FotosLocalizacao.Traseira);

                    FotoViewChildInfo fotoCanal = fotoViewListInfo.ObterFotoPorCanal(fotoCI.Canal);
                    FotosLocalizacao localizacaoFotoCI = FotosLocalizacao.CertificadoInspecao;

                    // The 19th character of the channel photo name (index 18) gives its location:
                    // L plate, D front, T rear, P panoramic. Any other letter keeps
                    // CertificadoInspecao, and Substring throws for names shorter than 19
                    // characters.
                    switch (fotoCanal.Nome.Substring(18, 1))
                    {
                        case "L":
                            localizacaoFotoCI = FotosLocalizacao.Placa;
                            break;
                        case "D":
                            localizacaoFotoCI = FotosLocalizacao.Dianteira;
                            break;
                        case "T":
                            localizacaoFotoCI = FotosLocalizacao.Traseira;
                            break;
                        case "P":
                            localizacaoFotoCI = FotosLocalizacao.Panoramica;
                            break;
                    }

                    if (this._fotoVeiculoTraseira == null)
                    {
                        // If the configured rear location is the location the CI photo was taken
                        // at, the CertificadoInspecao photo is used; otherwise the photo at the
                        // configured location. A null result leaves the rear slot empty.
                        if (ParametrosOperacionais.Instance.FotoCITraseira == localizacaoFotoCI)
                        {
                            fotoTraseiraInfo = FotoInfo.GetFotoInfo(processoInstance[0].Id, FotosLocalizacao.CertificadoInspecao);
                        }
                        else
                        {
                            fotoTraseiraInfo = FotoInfo.GetFotoInfo(processoInstance[0].Id, ParametrosOperacionais.Instance.FotoCITraseira);
                        }

                        if (fotoTraseiraInfo != null)
                        {
                            this._foto1 = fotoTraseiraInfo.Imagem;
                            this._fotoVeiculoTraseira = fotoTraseiraInfo.Imagem;
                            this._fotoVeiculo = fotoTraseiraInfo.Imagem;
                        }
                    }

                    if (this._fotoVeiculoDianteira == null)
                    {
                        // The front photo follows the same rule, with RIDianteira used when the
                        // configured front location matches the CI photo's location.
                        if (ParametrosOperacionais.Instance.FotoCIDianteira == localizacaoFotoCI)
                        {
                            fotoDianteiraInfo = FotoInfo.GetFotoInfo(processoInstance[0].Id, FotosLocalizacao.RIDianteira);
                        }
                        else
                        {
                            fotoDianteiraInfo = FotoInfo.GetFotoInfo(processoInstance[0].Id, ParametrosOperacionais.Instance.FotoCIDianteira);
                        }

                        if (fotoDianteiraInfo != null)
                        {
                            this._foto2 = fotoDianteiraInfo.Imagem;
                            this._fotoVeiculoDianteira = fotoDianteiraInfo.Imagem;
                        }
                    }
                }
                else
                {
                    // Without a process, the first manual photo becomes the rear photo and slot 1,
                    // and the second becomes the front photo and slot 2, when they exist.
                    if (fotosManualList.Count > 0)
                    {
                        this._foto1 = fotosManualList[0].Imagem;
                        this._fotoVeiculo = this._fotoVeiculoTraseira = fotosManualList[0].Imagem;
                    }

                    if (fotosManualList.Count > 1)
                    {
                        this._foto2 = fotosManualList[1].Imagem;
                        this._fotoVeiculoDianteira = fotosManualList[1].Imagem;
                    }
                }
            }

            #endregion

            // Additional photos: the manual photo at position n goes to slot n+1. Positions 0 and
            // 1 are used only when slots 1 and 2 are still empty, positions 2 to 8 replace slots 3
            // to 9, and positions past 8 are ignored. For example, with slot 1 already holding the
            // rear photo and three manual photos, the first is skipped, the second fills slot 2 if
            // it is empty, and the third fills slot 3.
            FotosManualList fotosManualAdicionais = FotosManualList.Get(inspecaoInstance.Id);

            foreach (FotoManualChild item in fotosManualAdicionais)
            {
                // The position of each item is found with IndexOf on the list.
                switch (fotosManualAdicionais.IndexOf(item))
                {
                    case 0:
                        if (this._foto1 == null)
                        {
                            this._foto1 = item.Imagem;
                            this._possuiFoto1 = true;
                            this._descricaoFoto1 = item.Descricao;
                        }
                        break;
                    case 1:
                        if (this._foto2 == null)
                        {
                            this._foto2 = item.Imagem;
                            this._possuiFoto2 = true;
                            this._descricaoFoto2 = item.Descricao;
                        }
                        break;
                    case 2:
                        this._foto3 = item.Imagem;
                        this._possuiFoto3 = true;
                        this._descricaoFoto3 = item.Descricao;
                        break;
                    case 3:
                        this._foto4 = item.Imagem;
                        this._possuiFoto4 = true;
                        this._descricaoFoto4 = item.Descricao;
                        break;
                    case 4:
                        this._foto5 = item.Imagem;
                        this._possuiFoto5 = true;
                        this._descricaoFoto5 = item.Descricao;
                        break;
                    case 5:
                        this._foto6 = item.Imagem;
                        this._possuiFoto6 = true;
                        this._descricaoFoto6 = item.Descricao;
                        break;
                    case 6:
                        this._foto7 = item.Imagem;
                        this._possuiFoto7 = true;
                        this._descricaoFoto7 = item.Descricao;
                        break;
                    case 7:
                        this._foto8 = item.Imagem;
                        this._possuiFoto8 = true;
                        this._descricaoFoto8 = item.Descricao;
                        break;
                    case 8:
                        this._foto9 = item.Imagem;
                        this._possuiFoto9 = true;
                        this._descricaoFoto9 = item.Descricao;
                        break;
                }
            }

            // Manual photos of photo types 19 and 20 are gathered through a filter text built from
            // the inspection id.
            foreach (FotoManualViewChildInfo item in FotoManualViewListInfo.Get(string.Format(" InspecaoId = '{0}' AND (FotoTipoId = 19 OR FotoTipoId = 20)", inspecaoInstance.Id)))
            {
                this._outrosFotoManualList.Add(item);
            }

            #endregion

            #region Analise de Gases

            // Gas analysis values come from the first row for the service. Any exception in this
            // block is swallowed, so the gas fields and _servicoIdCertificado stay 0 and
            // construction goes on.
            try
            {
                AnaliseGasesViewListInfo analiseGasesViewListInfo = AnaliseGasesViewListInfo.GetPorServicoId(this._id);

                if (analiseGasesViewListInfo.Count > 0)
                {
                    AnaliseGasesViewChildInfo analiseGasesItem = analiseGasesViewListInfo[0];

                    if (analiseGasesItem != null)
                    {
                        this._servicoIdCertificado = analiseGasesItem.ServicoId;
                        this._combustivelMarchaLentaCO = analiseGasesItem.CombustivelMarchaLentaCO;
                        this._combustivelMarchaLentaDL = analiseGasesItem.CombustivelMarchaLentaDL;
                        this._combustivelMarchaLentaHC = analiseGasesItem.CombustivelMarchaLentaHC;
                        this._combustivelMarchaLentaRPM = analiseGasesItem.CombustivelMarchaLentaRPM;
                        this._combustivelMarchaAceleradaCO = analiseGasesItem.CombustivelMarchaAceleradaCO;
                        this._combustivelMarchaAceleradaDL = analiseGasesItem.CombustivelMarchaAceleradaDL;
                        this._combustivelMarchaAceleradaHC = analiseGasesItem.CombustivelMarchaAceleradaHC;
                        this._combustivelMarchaAceleradaRPM = analiseGasesItem.CombustivelMarchaAceleradaRPM;
                        this._gnvMarchaLentaCO = analiseGasesItem.GnvMarchaLentaCO;
                        // The CO text uses decimal.ToString with the current culture.
                        this._gnvMarchaLentaCOString = analiseGasesItem.GnvMarchaLentaCO.ToString();
                        this._gnvMarchaLentaDL = analiseGasesItem.GnvMarchaLentaDL;
                        this._gnvMarchaLentaHC = analiseGasesItem.GnvMarchaLentaHC;
                        this._gnvMarchaLentaRPM = analiseGasesItem.GnvMarchaLentaRPM;
                        this._gnvMarchaAceleradaCO = analiseGasesItem.GnvMarchaAceleradaCO;
                        this._gnvMarchaAceleradaDL = analiseGasesItem.GnvMarchaAceleradaDL;
                        this._gnvMarchaAceleradaHC = analiseGasesItem.GnvMarchaAceleradaHC;
                        this._gnvMarchaAceleradaRPM = analiseGasesItem.GnvMarchaAceleradaRPM;
                    }
                }
            }
            catch
            {
            }

            #endregion

            #region DeclaracaoRecebimento

            // The logo, the receipt declaration switch and the black Inmetro option come straight
            // from the operational parameters.
            this._logoMarca = ParametrosOperacionais.Instance.Logomarca;
            this._emitirDeclaracaoRecebimento = ParametrosOperacionais.Instance.EmitirDeclaracaoRecebimento;
            this._inmetroCorPreto = ParametrosOperacionais.Instance.InmetroPreto;
            // The declaration needs the formatted certificate number, the seal number and the
            // initial-GNV flag, all set earlier. A failure ends construction before the revision,
            // requalification and authorization steps.
            if (ParametrosOperacionais.Instance.EmitirDeclaracaoRecebimento)
            {
                if (!ObterDeclaracaoRecebimento(servico,
                                                inspecaoInstance,
                                                this.ServicoCertificadoNumeroFormatado,
                                                this._seloNumero,
                                                this._possuiEscopoGnvInicial,
                                                out this._declaracaoRecebimento).Sucesso)
                {
                    return;
                }
            }
            else
            {
                // Without the parameter, the declaration field gets this fixed run of X characters
                // instead of the formatted text.
                this._declaracaoRecebimento = "XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
            }

            //Atribui a Revisão do Certificado com a Configuração do Parâmetros do Sistema
            this._revisaoDocumentoCI = ParametrosOperacionais.Instance.RevisaoDocumentoCI;

            // Uses the process opening time loaded earlier; with no process row it is
            // DateTime.MinValue and the description stays empty. A failure ends construction
            // before the authorization list is built.
            if (!ObterDescricaoDataProximaRequalificacao(servico, inspecaoInstance, gnvInstance, this._processoAberturaDataHora, this._possuiEscopoGnvInicial, out this._descricaoDataProximaRequalificacao).Sucesso)
                return;

            // The report shows the requalification block only when at least one warning line was
            // produced.
            this._exibirDataProximaRequalificacao = !String.IsNullOrEmpty(_descricaoDataProximaRequalificacao);

            #endregion

            #endregion

            #region Variáveis locais

            AutorizacaoPreviaSerproViewListInfo autorizacaoPreviaSerproViewListInfo;

            // A failure here ends construction with an empty authorization list; every other field
            // is already set by this point.
            if (!AutorizacaoPreviaSerproViewListInfo.TryGetByServicoId(this.servicoInstance.Id, false, out autorizacaoPreviaSerproViewListInfo).Sucesso)
            {
                return;
            }

            foreach (AutorizacaoPreviaSerproViewChildInfo item in autorizacaoPreviaSerproViewListInfo)
            {
                // Each prior authorization of the service becomes one DadoAutorizacao row for the
                // DadosAutorizacoes table.
                DadoAutorizacao autorizacaoInspecao = new DadoAutorizacao();

                autorizacaoInspecao.AutorizacaoNumero = item.NumeroAutorizacao;
                autorizacaoInspecao.AutorizacaoDescricao = item.AlteracaoDescricao;
                autorizacaoInspecao.ResponsavelIdentificacao = item.ResponsavelIdentificacao;
                autorizacaoInspecao.ResponsavelNome = item.ResponsavelNome;

                // The alteration type code is turned into its text through the Serpro MELMELIN scope
                // list.
                autorizacaoInspecao.TipoAlteracao = EscopoMELMELINSerproViewListInfo.RecuperarAlteracaoTipoCodigoString(item.TipoAlteracaoCodigo);
                autorizacaoInspecao.AlteracaoCodigo = item.TipoAlteracaoCodigo;
                autorizacaoInspecao.Observacoes = item.Observacoes;

                this._dadosAutorizacoes.Add(autorizacaoInspecao);
            }
            #endregion
        }

        #region Métodos Auxiliares

        /// <summary>
        /// Retorna a  diferença em meses entre duas datas
        /// </summary>
        /// <param name="dataInicial">Data inicial</param>
        /// <param name="dataFinal">Data Final</param>
        private static int ObterDiferencaDatasEmMeses(DateTime dataInicial, DateTime dataFinal)
        {
            // Counts calendar months only and ignores days. Month 3 of year Y to month 1 of year
            // Y+1 gives (12(Y+1)+1) minus (12Y+3) = 10, and the last day of one month to the first
            // of the next gives 1. An earlier final date gives a negative value.
            return (dataFinal.Year * 12 + dataFinal.Month) - (dataInicial.Year * 12 + dataInicial.Month);
        }

        /// <summary>
        /// Retorna a  diferença em dias entre duas datas
        /// </summary>
        /// <param name="dataInicial">Data inicial</param>
        /// <param name="dataFinal">Data Final</param>
        private static int ObterDiferencaDatasEmDias(DateTime dataInicial, DateTime dataFinal)
        {
            // This counts whole calendar days between the dates, for example the 10th to the 25th
            // of the same month gives 15. An earlier final date gives a negative value.
            return (dataFinal.Date - dataInicial.Date).Days;
        }

        /// <summary>
        /// Sets the GNV type and, for GNV initial or removal, a provisional scope name from the CSV
        /// type. Serpro services first scan their non-withdrawn scopes for MELMELIN code 1007, and
        /// a failed lookup returns before the type checks. Ordinances 7 and 10 mean "INICIAL" and
        /// other ordinances "RETIRADA"; the scope names end in a space and may be kept or replaced
        /// by PreencherEscopo.
        /// </summary>
        private void PreencherTipoCsv()
        {
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                ProcedimentoEscopoServicoSerproViewListInfo procedimentoEscopoServicoSerproViewListInfo = ProcedimentoEscopoServicoSerproViewListInfo.ObterPorServicoId(this.servicoInstance.Id, false);
                foreach (ProcedimentoEscopoServicoSerproViewChildInfo item in procedimentoEscopoServicoSerproViewListInfo)
                {
                    EscopoMELMELINSerproViewListInfo escopoMELMELINViewListInfo;

                    if (item.EscopoDesistido)
                    {
                        continue;
                    }

                    if (!EscopoMELMELINSerproViewListInfo.TryGetById(item.EscopoDravolinId, out escopoMELMELINViewListInfo).Sucesso)
                    {
                        return;
                    }

                    // Only the first MELMELIN entry of each scope is checked.
                    if (escopoMELMELINViewListInfo[0].Codigo == 1007)
                    {
                        this._possuiEscopoGnvInicial = true;
                    }
                }

                if (this._tipoCsvSerproId == TipoCsvSerproEnum.NORMAL.ToString() && this._possuiEscopoGnvInicial)
                {
                    if (servicoInstance.PortariaId == 7 || servicoInstance.PortariaId == 10)
                    {
                        this._escopoNome = "GNV INICIAL ";
                        this._tipoGnv = "INICIAL";
                    }
                    else
                    {
                        this._escopoNome = "GNV RETIRADA ";
                        this._tipoGnv = "RETIRADA";
                    }
                    return;
                }

                // Periodic GNV only sets the type; the scope name comes from
                // PreencherEscopoSerpro.
                if (this._tipoCsvSerproId == TipoCsvSerproEnum.GNV_PERIODICO.ToString())
                {
                    this._tipoGnv = "PERIODICO";
                    return;
                }
            }
            else
            {
                // For non-Serpro services, CSV type 4 is GNV initial or removal and type 3 is
                // periodic GNV.
                if (servicoInstance.TipoCsvId == 4)
                {
                    if (servicoInstance.PortariaId == 7 || servicoInstance.PortariaId == 10)
                    {
                        this._escopoNome = "GNV INICIAL ";
                        this._tipoGnv = "INICIAL";
                    }
                    else
                    {
                        this._escopoNome = "GNV RETIRADA ";
                        this._tipoGnv = "RETIRADA";
                    }
                    return;
                }

                if (servicoInstance.TipoCsvId == 3)
                {
                    this._tipoGnv = "PERIODICO";
                }
            }
        }

        /// <summary>
        /// PreencherEscopo
        /// </summary>
        private void PreencherEscopo()
        {
            // Builds the scope name from the current vehicle type and the CSV type. The vehicle
            // type is matched as a substring of the list below, and a type not found there gives
            // the CSV type name and nothing else.
            const string caminhao = "CAMINHÃO TRATOR CAMINHAO TRATOR CAMINHÃO-TRATOR CAMINHAO-TRATOR";
            const string tiposVeiculo = "AUTOMÓVEL "
                + "AUTOMOVEL "
                + "MICROÔNIBUS "
                + "MICROONIBUS "
                + "ÔNIBUS "
                + "ONIBUS "
                + "CAMIONETA "
                + "CAMINHÃO "
                + "TRATOR "
                + "CAMINHAO "
                + "TRATOR "
                + "CAMINHÃO-TRATOR "
                + "CAMINHAO-TRATOR "
                + "CAMINHONETE "
                + "UTILITÁRIO "
                + "UTILITARIO "
                + "CICLOMOTOR "
                + "MOTONETA "
                + "MOTOCICLETA "
                + "TRICICLO "
                + "QUADRICICLO ";

            string tipoVeiculoOriginalTemp = _tipoVeiculoAtual;

            // Contains is a substring test, so types such as "AUTOMÓVEL" or "ÔNIBUS" are accepted.
            if (!tiposVeiculo.Contains(tipoVeiculoOriginalTemp))
            {
                this._escopoNome = this.servicoInstance.TipoCsvNome;
                return;
            }

            // Every truck or tractor spelling collapses to "CAMINHÃO". Because the truck list
            // contains "TRATOR", a plain "TRATOR" also becomes "CAMINHÃO".
            tipoVeiculoOriginalTemp = caminhao.Contains(tipoVeiculoOriginalTemp) ? "CAMINHÃO" : tipoVeiculoOriginalTemp;

            bool isRebocado = false;
            // Towed vehicles get a weight class from the CRLV characteristic's PBT times 1000: a
            // PBT of 5.2 gives 5200, which is below 7500, so the result is "REBOCADOS ATÉ 7500 N".
            if (tipoVeiculoOriginalTemp.Contains("REBOQUE") || tipoVeiculoOriginalTemp.Contains("SEMI-REBOQUE"))
            {
                Caracteristicas.Caracteristica caracteristicaInstance = Caracteristicas.Caracteristica.GetCaracteristica(this.servicoInstance.CaracteristicaCrlvId);
                this._escopoNome = caracteristicaInstance.Pbt * 1000 < 7500 ? "REBOCADOS ATÉ 7500 N" : "REBOCADOS ACIMA 7500 N";
                isRebocado = true;
            }

            // CSV type 1 appends the modified wording; with no earlier scope name this gives, for
            // example, "AUTOMÓVEL MODIFICADO" or "CAMINHONETE MODIFICADA".
            if (this._tipoCsvId == 1)
            {
                if (isRebocado)
                {
                    this._escopoNome += " - MODIFICADO";
                }
                else if (tipoVeiculoOriginalTemp.Contains("CAMINHONETE") || tipoVeiculoOriginalTemp.Contains("CAMINHONETA"))
                {
                    this._escopoNome += string.Format("{0} MODIFICADA", tipoVeiculoOriginalTemp);
                }
                else
                {
                    this._escopoNome += string.Format("{0} MODIFICADO", tipoVeiculoOriginalTemp);
                }
            }
            else if (this._tipoCsvId == 5) //Artesanal
            {
                if (isRebocado)
                {
                    this._escopoNome += " - FABRICAÇÃO ARTESANAL";
                }
                else if (tipoVeiculoOriginalTemp.Contains("CAMINHONETE") || tipoVeiculoOriginalTemp.Contains("CAMIONETA"))
                {
                    this._escopoNome += string.Format("{0} FABRICADA ARTESANALMENTE", tipoVeiculoOriginalTemp);
                }
                else
                {
                    this._escopoNome += string.Format("{0} FABRICADO ARTESANALMENTE", tipoVeiculoOriginalTemp);
                }
            }
            else if (this._tipoCsvId == 4)
            {
                if (this.servicoInstance.PortariaId == 10)
                {
                    this._escopoNome = string.Format("{0}  COM SISTEMA DE GNV INSTALADO", tipoVeiculoOriginalTemp);
                }
                if (this.servicoInstance.PortariaId == 1)
                {
                    if (tipoVeiculoOriginalTemp.Contains("CAMINHONETE") || tipoVeiculoOriginalTemp.Contains("CAMIONETA"))
                    {
                        this._escopoNome = string.Format("{0} MODIFICADA", tipoVeiculoOriginalTemp);
                    }
                    else
                    {
                        this._escopoNome = string.Format("{0} MODIFICADO", tipoVeiculoOriginalTemp);
                    }
                }
            }
            else if (this._tipoCsvId == 3)
            {
                // CSV type 3 (periodic GNV) always uses the installed-GNV wording.
                this._escopoNome = string.Format("{0}  COM SISTEMA DE GNV INSTALADO", tipoVeiculoOriginalTemp);
            }
            else if (this._tipoCsvId == 2)
            {
                // CSV type 2 replaces the name with the salvage wording, except that towed
                // vehicles append it to their weight class.
                if (isRebocado)
                {
                    this._escopoNome += " - RECUPERADO DE SINISTRO";
                }
                else if (tipoVeiculoOriginalTemp.Contains("CAMINHONETE") || tipoVeiculoOriginalTemp.Contains("CAMIONETA"))
                {
                    this._escopoNome = string.Format("{0} RECUPERADA DE SINISTRO", tipoVeiculoOriginalTemp);
                }
                else
                {
                    this._escopoNome = string.Format("{0} RECUPERADO DE SINISTRO", tipoVeiculoOriginalTemp);
                }
            }
        }

        /// <summary>
        /// PreencherEscopoSerpro
        /// </summary>
        private void PreencherEscopoSerpro()
        {
            // Serpro version of PreencherEscopo, with the same type list and truck mapping. It
            // falls back to the Serpro CSV type name, takes the towed weight from the previous
            // Serpro characteristic, and chooses the wording from the Serpro type strings plus
            // _inspecaoGnv.
            const string caminhao = "CAMINHÃO TRATOR CAMINHAO TRATOR CAMINHÃO-TRATOR CAMINHAO-TRATOR";
            const string tiposVeiculo = "AUTOMÓVEL "
                + "AUTOMOVEL "
                + "MICROÔNIBUS "
                + "MICROONIBUS "
                + "ÔNIBUS "
                + "ONIBUS "
                + "CAMIONETA "
                + "CAMINHÃO "
                + "TRATOR "
                + "CAMINHAO "
                + "TRATOR "
                + "CAMINHÃO-TRATOR "
                + "CAMINHAO-TRATOR "
                + "CAMINHONETE "
                + "UTILITÁRIO "
                + "UTILITARIO "
                + "CICLOMOTOR "
                + "MOTONETA "
                + "MOTOCICLETA "
                + "TRICICLO "
                + "QUADRICICLO ";

            string tipoVeiculoOriginalTemp = _tipoVeiculoAtual;

            if (!tiposVeiculo.Contains(tipoVeiculoOriginalTemp))
            {
                this._escopoNome = this.servicoInstance.TipoCsvSerproNome;
                return;
            }

            tipoVeiculoOriginalTemp = caminhao.Contains(tipoVeiculoOriginalTemp) ? "CAMINHÃO" : tipoVeiculoOriginalTemp;

            bool isRebocado = false;
            if (tipoVeiculoOriginalTemp.Contains("REBOQUE") || tipoVeiculoOriginalTemp.Contains("SEMI-REBOQUE"))
            {
                CaracteristicaSerpro caracteristicaInstance;

                // The towed weight class reads the previous Serpro characteristic, not the CRLV
                // one.
                CaracteristicaSerpro.TryGet(this.servicoInstance.CaracteristicaAnteriorSerproId, out caracteristicaInstance);

                this._escopoNome = caracteristicaInstance.Pbt * 1000 < 7500 ? "REBOCADOS ATÉ 7500 N" : "REBOCADOS ACIMA 7500 N";
                isRebocado = true;
            }

            // NORMAL without GNV is the modified case. The later NORMAL branch covers GNV.
            if (this._tipoCsvSerproId == TipoCsvSerproEnum.NORMAL.ToString() && !_inspecaoGnv)
            {
                if (isRebocado)
                {
                    this._escopoNome += " - MODIFICADO";
                }
                else if (tipoVeiculoOriginalTemp.Contains("CAMINHONETE") || tipoVeiculoOriginalTemp.Contains("CAMINHONETA"))
                {
                    this._escopoNome += string.Format("{0} MODIFICADA", tipoVeiculoOriginalTemp);
                }
                else
                {
                    this._escopoNome += string.Format("{0} MODIFICADO", tipoVeiculoOriginalTemp);
                }
            }
            else if (this._tipoCsvSerproId == TipoCsvSerproEnum.ARTESANAL.ToString())
            {
                if (isRebocado)
                {
                    this._escopoNome += " - FABRICAÇÃO ARTESANAL";
                }
                else if (tipoVeiculoOriginalTemp.Contains("CAMINHONETE") || tipoVeiculoOriginalTemp.Contains("CAMIONETA"))
                {
                    this._escopoNome += string.Format("{0} FABRICADA ARTESANALMENTE", tipoVeiculoOriginalTemp);
                }
                else
                {
                    this._escopoNome += string.Format("{0} FABRICADO ARTESANALMENTE", tipoVeiculoOriginalTemp);
                }
            }
            else if (this._tipoCsvSerproId == TipoCsvSerproEnum.NORMAL.ToString() && _inspecaoGnv)
            {
                // NORMAL with GNV: ordinance 10 gives the installed-GNV wording and ordinance 1
                // the modified wording. Other ordinances keep "GNV INICIAL " or "GNV RETIRADA "
                // from PreencherTipoCsv.
                if (this.servicoInstance.PortariaId == 10)
                {
                    this._escopoNome = string.Format("{0}  COM SISTEMA DE GNV INSTALADO", tipoVeiculoOriginalTemp);
                }
                if (this.servicoInstance.PortariaId == 1)
                {
                    if (tipoVeiculoOriginalTemp.Contains("CAMINHONETE") || tipoVeiculoOriginalTemp.Contains("CAMIONETA"))
                    {
                        this._escopoNome = string.Format("{0} MODIFICADA", tipoVeiculoOriginalTemp);
                    }
                    else
                    {
                        this._escopoNome = string.Format("{0} MODIFICADO", tipoVeiculoOriginalTemp);
                    }
                }
            }
            else if (this._tipoCsvSerproId == TipoCsvSerproEnum.GNV_PERIODICO.ToString())
            {
                // GNV_PERIODICO always uses the installed-GNV wording.
                this._escopoNome = string.Format("{0}  COM SISTEMA DE GNV INSTALADO", tipoVeiculoOriginalTemp);
            }
            else if (this._tipoCsvSerproId == TipoCsvSerproEnum.SINISTRADO.ToString())
            {
                // SINISTRADO uses the same salvage wording as CSV type 2.
                if (isRebocado)
                {
                    this._escopoNome += " - RECUPERADO DE SINISTRO";
                }
                else if (tipoVeiculoOriginalTemp.Contains("CAMINHONETE") || tipoVeiculoOriginalTemp.Contains("CAMIONETA"))
                {
                    this._escopoNome = string.Format("{0} RECUPERADA DE SINISTRO", tipoVeiculoOriginalTemp);
                }
                else
                {
                    this._escopoNome = string.Format("{0} RECUPERADO DE SINISTRO", tipoVeiculoOriginalTemp);
                }
            }
        }

        /// <summary>
        /// Maps an exactly empty string to "ND" and copies anything else, so null and
        /// whitespace-only values pass through unchanged. Most display fields in the constructor
        /// are assigned through it.
        /// </summary>
        private void ValidateIsEmpty(string field, out string _atribute)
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

        /// <summary>
        /// Finds the earliest start among the process and the service's concluded inspections. It
        /// starts from the process opening time and lowers it for each concluded inspection that
        /// opened earlier. With no process row the start is DateTime.MinValue, which nothing
        /// precedes, so the result stays MinValue. Exceptions become an error Mensagem instead of
        /// being thrown.
        /// </summary>
        public static Mensagem ObterDataPrimeiraInspecao(int servicoId, int processoFotograficoId, out DateTime dataPrimeiraInspecao)
        {
            Mensagem erro = new Mensagem();
            dataPrimeiraInspecao = DateTime.MinValue;
            try
            {
                ProcessoViewListInfo processoInstance = ProcessoViewListInfo.GetPorId(processoFotograficoId);
                if (processoInstance.Count > 0)
                {
                    dataPrimeiraInspecao = processoInstance[0].AberturaDataHora;
                }

                foreach (InspecaoViewChildInfo item in InspecaoViewListInfo.GetPorServicoId(servicoId))
                {
                    // Only concluded inspections count, and one opened at the same instant does
                    // not replace the start.
                    if (item.Concluido && (item.AberturaDataHora < dataPrimeiraInspecao))
                    {
                        dataPrimeiraInspecao = item.AberturaDataHora;
                    }
                }

                return erro;
            }
            catch (Exception exception)
            {
                return new Mensagem(string.Format(MensagemErro.FalhaAoObterDataPrimeiraInspecao, exception.Message), exception);
            }
        }

        /// <summary>
        /// Lists cylinders that must be requalified before a limit date. The limit is one year
        /// after the process opening for periodic GNV and 30 days after it otherwise, and only GNV
        /// cases with ordinance 10 and a loaded GNV object are checked. For each cylinder due
        /// before the limit, a positive whole-month gap from the inspection opening is reported;
        /// otherwise a positive day gap is reported, and a cylinder already due produces no line.
        /// </summary>
        public static Mensagem ObterDescricaoDataProximaRequalificacao(Servico servico, Inspecao inspecao, GNV gnv, DateTime processoAberturaDataHora, bool possuiEscopoGnvInicial, out string descricao)
        {
            Mensagem erro = new Mensagem();
            descricao = string.Empty;
            DateTime dataUltimaRequalificacao = DateTime.MinValue;
            try
            {
                // An unset (MinValue) or MaxValue process time leaves no limit to compute, so the
                // description stays empty.
                if (processoAberturaDataHora == DateTime.MinValue || processoAberturaDataHora == DateTime.MaxValue)
                    return erro;

                if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
                {
                    dataUltimaRequalificacao = (servico.TipoCsvSerproId == TipoCsvSerproEnum.GNV_PERIODICO.ToString()) ? processoAberturaDataHora.AddYears(1) : processoAberturaDataHora.AddDays(30);

                    // For Serpro services, GNV_PERIODICO always qualifies and NORMAL qualifies
                    // only with the initial GNV scope.
                    if ((servico.TipoCsvSerproId == TipoCsvSerproEnum.GNV_PERIODICO.ToString()) ||
                        ((servico.TipoCsvSerproId == TipoCsvSerproEnum.NORMAL.ToString()) && possuiEscopoGnvInicial))
                    {
                        if (servico.PortariaId == 10 && gnv != null)
                        {
                            foreach (var cilindro in gnv.Cilindros)
                            {
                                // Only cylinders due strictly before the limit are listed; one due
                                // exactly at the limit is not.
                                if (cilindro.ProximaRequalificacao < dataUltimaRequalificacao)
                                {
                                    // Worked case: an inspection opened on the 10th with a
                                    // cylinder due on the 25th of the same month gives 0 months,
                                    // then 15 days, so the line ends "EM 15 DIA(S).". A cylinder
                                    // due three calendar months later gives "EM 3 MÊS(ES).".
                                    int mesesRequalificar = ObterDiferencaDatasEmMeses(inspecao.AberturaDataHora, cilindro.ProximaRequalificacao);

                                    if (mesesRequalificar <= 0)
                                    {
                                        int diasRequalificar = ObterDiferencaDatasEmDias(inspecao.AberturaDataHora, cilindro.ProximaRequalificacao);

                                        // A zero or negative day count means the cylinder is
                                        // already due, and no line is written for it.
                                        if (diasRequalificar > 0)
                                        {
                                            descricao += "REQUALIFICAR CILINDRO Nº " + cilindro.NumeroSerie + " EM " + diasRequalificar.ToString() + " DIA(S).\r\n";
                                        }
                                    }
                                    else
                                    {
                                        descricao += "REQUALIFICAR CILINDRO Nº " + cilindro.NumeroSerie + " EM " + mesesRequalificar.ToString() + " MÊS(ES).\r\n";
                                    }
                                }
                            }
                        }
                    }
                    return erro;
                }
                else
                {
                    // For non-Serpro services, CSV type 3 is periodic and gets the one-year limit.
                    // Types 3 and 4 are both checked, without the initial-scope condition used for
                    // Serpro.
                    dataUltimaRequalificacao = (servico.TipoCsvId == 3) ? processoAberturaDataHora.AddYears(1) : processoAberturaDataHora.AddDays(30);

                    if ((servico.TipoCsvId == 3) || (servico.TipoCsvId == 4))
                    {
                        if (servico.PortariaId == 10 && gnv != null)
                        {
                            foreach (var cilindro in gnv.Cilindros)
                            {
                                if (cilindro.ProximaRequalificacao < dataUltimaRequalificacao)
                                {
                                    int mesesRequalificar = ObterDiferencaDatasEmMeses(inspecao.AberturaDataHora, cilindro.ProximaRequalificacao);

                                    if (mesesRequalificar <= 0)
                                    {
                                        int diasRequalificar = ObterDiferencaDatasEmDias(inspecao.AberturaDataHora, cilindro.ProximaRequalificacao);

                                        if (diasRequalificar > 0)
                                        {
                                            descricao += "REQUALIFICAR CILINDRO Nº " + cilindro.NumeroSerie + " EM " + diasRequalificar.ToString() + " DIA(S).\r\n";
                                        }
                                    }
                                    else
                                    {
                                        descricao += "REQUALIFICAR CILINDRO Nº " + cilindro.NumeroSerie + " EM " + mesesRequalificar.ToString() + " MÊS(ES).\r\n";
                                    }
                                }
                            }
                        }
                    }
                    return erro;
                }
            }
            catch (Exception exception)
            {
                return new Mensagem(string.Format(MensagemErro.FalhaAoObterDescricaoDataProximaRequalificacao, exception.Message), exception);
            }
        }

        /// <summary>
        /// Builds the receipt declaration from the message templates. The GNV template, which also
        /// takes the seal number, is used for ordinances 7 and 10 when a Serpro service is periodic
        /// GNV or has the initial GNV scope, or, for other services, when IsEscopoGnv is set. Every
        /// other case uses the plain template with the certificate and CSV numbers; both branches
        /// format the inspection's Serpro CSV number, and exceptions become an error Mensagem.
        /// </summary>
        public static Mensagem ObterDeclaracaoRecebimento(Servico servico, Inspecao inspecao, string numeroCI, string numeroSelo, bool possuiEscopoGnvInicial, out string declaracaoRecebimento)
        {
            Mensagem erro = new Mensagem();
            declaracaoRecebimento = string.Empty;
            try
            {
                if (servico.TipoServico == TipoServicoEnum.LaudoSerpro || servico.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
                {
                    if ((servico.TipoCsvSerproId == TipoCsvSerproEnum.GNV_PERIODICO.ToString()) || (possuiEscopoGnvInicial))
                    {
                        // Among Serpro GNV cases, only ordinances 7 and 10 add the seal number;
                        // the rest fall back to the plain template.
                        if (servico.PortariaId == 7 || servico.PortariaId == 10)
                        {
                            declaracaoRecebimento = string.Format(MensagemInformacao.DeclaracaRecebimentoCiGnv, numeroCI, inspecao.NumeroCsvSeproFormatado, numeroSelo);
                        }
                        else
                        {
                            declaracaoRecebimento = string.Format(MensagemInformacao.DeclaracaoRecebimentoCi, numeroCI, inspecao.NumeroCsvSeproFormatado);
                        }
                    }
                    else
                    {
                        declaracaoRecebimento = string.Format(MensagemInformacao.DeclaracaoRecebimentoCi, numeroCI, inspecao.NumeroCsvSeproFormatado);
                    }
                }
                else
                {
                    if ((servico.IsEscopoGnv) && (servico.PortariaId == 7 || servico.PortariaId == 10))
                    {
                        declaracaoRecebimento = string.Format(MensagemInformacao.DeclaracaRecebimentoCiGnv, numeroCI, inspecao.NumeroCsvSeproFormatado, numeroSelo);
                    }
                    else
                    {
                        declaracaoRecebimento = string.Format(MensagemInformacao.DeclaracaoRecebimentoCi, numeroCI, inspecao.NumeroCsvSeproFormatado);
                    }
                }

                return erro;
            }
            catch (Exception exception)
            {
                return new Mensagem(string.Format(MensagemErro.FalhaAoObterDescricaoDataProximaRequalificacao, exception.Message), exception);
            }
        }

        #endregion
    }
}
