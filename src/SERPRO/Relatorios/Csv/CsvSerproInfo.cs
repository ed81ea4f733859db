/*
 * Builds a read-only, serializable snapshot of everything printed on a SERPRO CSV or
 * non-conformity document for one service and its inspection. The private loading constructor does
 * all the work when the object is created. It reads the process and its photos, the owner contact,
 * the original and current vehicle characteristics, the invoice number, observations, selected
 * scopes, defects, type-specific rows, noise and mechanized results, and prior authorizations, and
 * stores them as preformatted strings and lists. Most properties only return those stored values;
 * a few add units or "N/A" when read. GetDataSetRepresentation flattens the object and its lists
 * into named tables, and SaveXmlSchema writes that shape out as a schema.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Csla;
using System.Linq;
using Otimiza;
using OtimizaCsla.Data;
using SIV.Library.Fotos;
using PrincipalLibrary.Contatos;
using SIV.Library.Inspecoes;
using SIV.Library.Processos;
using SIV.Library.Relatorios.CSV;
using SIV.Library.Sinistrados;
using SIV.Library.Servicos;
using SIV.Library.NotasFiscais;
using SIV.Library.SERPRO.Caracteristicas;
using SIV.Library.SERPRO.DadosEspecificos;
using SIV.Library.SERPRO.ProcedimentosEscopos;
using SIV.Library.SERPRO.ProcedimentosEscoposServicos;
using SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro;
using SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro.DadosEspecificosSerpro;
using SIV.Library.Observacoes;
using SIV.Library.SERPRO.Tabelas;
using SIV.Library.SERPRO.Tabelas.TiposCsvSerpro;
using SIV.Library.UnidadeOrganizacionalDados;
using FiscalLibrary.NotaFiscal;
using SIV.Library.Caracteristicas;
using SIV.Library.InspecoesMecanizadas;
using SIV.Library.SERPRO.Defeitos;
using SIV.Library.SERPRO.EmissaoRuidos;
using SIV.Library.AnaliseGases;
using SIV.Library.Gnv;
using SIV.Library.SERPRO.Relatorios.Autorizacoes;

namespace SIV.Library.SERPRO.Relatorios.Csv
{
	/// <summary>
	/// CSLA read-only business object. Its CSLA identity is the formatted document number, which
	/// stays empty unless the inspection reached a final status. Once built, nothing reloads it, so
	/// a new instance is needed to pick up later changes.
	/// </summary>
	[Serializable()]
    public class CsvSerproInfo : ReadOnlyBase<CsvSerproInfo>
    {
        
        #region StaticFactoryMethods

        

        /// <summary>
        /// Runs the whole load on the caller's thread, with every repository call made inside the
        /// constructor. Both arguments must be non-null because their members are read at once. A
        /// missing process is tolerated. Other lookup failures propagate out of this call and no
        /// instance is returned.
        /// </summary>
        public static CsvSerproInfo GetCsvSerproInfo(bool impressaoSegundaVia, Servico servicoInstance, Inspecao inspecaoInstance)
        {
            return new CsvSerproInfo(impressaoSegundaVia, servicoInstance, inspecaoInstance);
        }

        /// <summary>
        /// Returns an empty instance. Its strings are empty, its lists are empty, NaoConformidades
        /// is a new empty DefeitoList and IsServicoDravolin is true. Its mechanized values are
        /// zero, so the percentage properties render as "0%" or "0.00%".
        /// </summary>
        public static CsvSerproInfo New()
        {
            return new CsvSerproInfo();
        }

        
        #endregion
        
        #region Permitir Operações

        /// <summary>
        /// Checks only the current CSLA principal for the "DocCsvGet" role. Neither factory method
        /// calls it, so callers must check it themselves before loading.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("DocCsvGet");
        }
        
        #endregion
        
        #region OverrideMethods

        /// <summary>
        /// CSLA uses this value for equality and hashing. Two instances built for inspections that
        /// never reached Aprovada, Reprovada or Cancelada therefore share the same empty id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _documentoNumero;
        }
        
        #endregion
        
        #region Métodos
        
        /// <summary>
        /// Creates a DataSet named "CsvDataSet" with six tables. "Csv" holds this object's own
        /// properties, and each of the others holds one child collection. The table names are what
        /// consumers look up, so they must stay in step with any report that reads this DataSet.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            ObjectAdapter adapter = new ObjectAdapter();
            DataSet data = new DataSet("CsvDataSet");

            // This object becomes the single row of "Csv", including the computed strings such as
            // the imbalance percentages and their PBT-based "N/A".
            adapter.Fill(data, "Csv", this);
            // XmlIgnore on DadosEspecificos affects only XML serialization, so the list still gets
            // its own table here.
            adapter.Fill(data, "DadosEspecificos", _dadosEspecificos);
            adapter.Fill(data, "DadosEspecificosList", _dadosEspecificosList);
            adapter.Fill(data, "EscoposSelecionados", _escoposSelecionados);
            adapter.Fill(data, "DadosAutorizacoes", _dadosAutorizacoes);
            adapter.Fill(data, "NaoConformidades", _naoConformidades);

            return data;
        }

        /// <summary>
        /// Builds the same DataSet, writes its XML schema to fileName and replaces any file already
        /// there. The populated DataSet is returned as well, so the schema and sample data come
        /// from one call.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet data = GetDataSetRepresentation();
            data.WriteXmlSchema(fileName);
            return data;
        }

        #endregion
        
        #region Propriedades

        /// <summary>
        /// Main heading. Reprints start it with the second-copy prefix, and the constructor then
        /// appends either the non-conformity text or the CSV number.
        /// </summary>
        private string _tituloDocumento = string.Empty;
        public string TituloDocumento
        {
            get { return _tituloDocumento; }
        }

        /// <summary>
        /// Footer label: "Doc. N°." plus the number for a rejected vehicle, "CSV N°." plus the
        /// number otherwise.
        /// </summary>
        private string _tituloRodape = string.Empty;
        public string TituloRodape
        {
            get { return _tituloRodape; }
        }

        /// <summary>
        /// State taken from the UnidadeOrganizacionalInfo singleton at load time, not from the
        /// service or the owner.
        /// </summary>
        private string _melmelinUf = string.Empty;
        public string MelmelinUf
        {
            get { return _melmelinUf; }
        }

        private bool _impressaoSegundaVia; 

        private bool _contemDadosEspecificos;
        public bool ContemDadosEspecificos
        {
            get { return _contemDadosEspecificos; }
        }

        /// <summary>
        /// Defaults to true, so an instance from New() reports true. The loading constructor
        /// replaces it with whether TipoServico is LaudoSerpro.
        /// </summary>
        private bool _isServicoDravolin = true;
        public bool IsServicoDravolin
        {
            get { return _isServicoDravolin; }
        }

        /// <summary>
        /// Formatted inspection number, set only for status Aprovada, Reprovada or Cancelada. For
        /// any other status it stays empty, and so do the number parts of the title and footer.
        /// </summary>
        private string _documentoNumero = string.Empty;
        public string DocumentoNumero
        {
            get { return _documentoNumero; }
        }

        /// <summary>
        /// Display name of the service's CSV type. The branching in the constructor uses the enum
        /// values instead.
        /// </summary>
        private string _tipoCsv = string.Empty;
        public string TipoCsv
        {
            get { return _tipoCsv; }
        }

        /// <summary>
        /// True when the vehicle situation is Reprovado, and it drives the title and footer
        /// wording. This is narrower than InspecaoReprovada, which also looks at the inspection
        /// status.
        /// </summary>
        private bool _reprovado = false;
        public bool Reprovado
        {
            get { return _reprovado; }
        }

        private bool _csvCorrigido = false;
        public bool CsvCorrigido
        {
            get { return _csvCorrigido; }
        }

        private string _csvCorrigidoDescricao = string.Empty;
        public string CsvCorrigidoDescricao
        {
            get { return _csvCorrigidoDescricao; }
        }

        /// <summary>
        /// Label for the validity date and the only settable property, so a caller can relabel it
        /// after load. The constructor chooses the text by comparing TipoCsvSerproId with the
        /// GNV_PERIODICO enum name as a string.
        /// </summary>
        private string _campoDescricaoDataValidadeCsv = string.Empty;
        public string CampoDescricaoDataValidadeCsv
        {
            get { return _campoDescricaoDataValidadeCsv; }
            set { _campoDescricaoDataValidadeCsv = value; }
        }

        /// <summary>
        /// Owner block. Each value passes through Verificar at load, so an empty contact field
        /// prints "N/I".
        /// </summary>
        private string _proprietarioNome = string.Empty;
        public string ProprietarioNome
        {
            get { return _proprietarioNome; }
        }

        private string _proprietarioCpfCnpj = string.Empty;
        public string ProprietarioCpfCnpj
        {
            get { return _proprietarioCpfCnpj; }
        }

        private string _proprietarioEndereco = string.Empty;
        public string ProprietarioEndereco
        {
            get { return _proprietarioEndereco; }
        }

        private string _proprietarioMunicipio = string.Empty;
        public string ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
        }

        private string _proprietarioUf = string.Empty;
        public string ProprietarioUf
        {
            get { return _proprietarioUf; }
        }

        private string _proprietarioCep = string.Empty;
        public string ProprietarioCep
        {
            get { return _proprietarioCep; }
        }

        private string _proprietarioTelefoneFaxEmail = string.Empty;
        public string ProprietarioTelefoneFaxEmail
        {
            get { return _proprietarioTelefoneFaxEmail; }
        }

        /// <summary>
        /// Original-characteristics block, filled from the previous or the CRLV characteristic
        /// depending on the service type. Text fields pass through Verificar, while numeric fields
        /// are converted directly, so a zero prints "0" or "0.00" rather than "N/I".
        /// </summary>
        private string _originaisEspecie = string.Empty;
        public string OriginaisEspecie
        {
            get { return _originaisEspecie; }
        }

        private string _originaisTipo = string.Empty;
        public string OriginaisTipo
        {
            get { return _originaisTipo; }
        }

        private string _originaisMarcaModeloVersao = string.Empty;
        public string OriginaisMarcaModeloVersao
        {
            get { return _originaisMarcaModeloVersao; }
        }

        private string _originaisPlaca = string.Empty;
        public string OriginaisPlaca
        {
            get { return _originaisPlaca; }
        }

        private string _originaisPotencia = string.Empty;
        public string OriginaisPotencia
        {
            get { return _originaisPotencia; }
        }

        private string _originaisCilindrada = string.Empty;
        public string OriginaisCilindrada
        {
            get { return _originaisCilindrada; }
        }

        private string _originaisCor = string.Empty;
        public string OriginaisCor
        {
            get { return _originaisCor; }
        }

        private string _originaisCombustivel = string.Empty;
        public string OriginaisCombustivel
        {
            get { return _originaisCombustivel; }
        }

        private string _originaisCapPassageiros = string.Empty;
        public string OriginaisCapPassageiros
        {
            get { return _originaisCapPassageiros; }
        }

        private string _originaisCapCarga = string.Empty;
        public string OriginaisCapCarga
        {
            get { return _originaisCapCarga; }
        }

        private string _originaisTara = string.Empty;
        public string OriginaisTara
        {
            get { return _originaisTara; }
        }

        private string _originaisPbt = string.Empty;
        public string OriginaisPbt
        {
            get { return _originaisPbt; }
        }

        private string _originaisCmt = string.Empty;
        public string OriginaisCmt
        {
            get { return _originaisCmt; }
        }

        private string _originaisAnoFabricacao = string.Empty;
        public string OriginaisAnoFabricacao
        {
            get { return _originaisAnoFabricacao; }
        }

        private string _originaisAnoModelo = string.Empty;
        public string OriginaisAnoModelo
        {
            get { return _originaisAnoModelo; }
        }

        private string _originaisChassi = string.Empty;
        public string OriginaisChassi
        {
            get { return _originaisChassi; }
        }

        private string _originaisCarrocaria = string.Empty;
        public string OriginaisCarrocaria
        {
            get { return _originaisCarrocaria; }
        }

        private string _originaisUf = string.Empty;
        public string OriginaisUf
        {
            get { return _originaisUf; }
        }

        /// <summary>
        /// Current-characteristics block, built the same way from CaracteristicaAtualSerproId.
        /// AtuaisPbt is also parsed back into a number by the front and rear imbalance properties.
        /// </summary>
        private string _atuaisEspecie = string.Empty;
        public string AtuaisEspecie
        {
            get { return _atuaisEspecie; }
        }

        private string _atuaisTipo = string.Empty;
        public string AtuaisTipo
        {
            get { return _atuaisTipo; }
        }

        private string _atuaisMarcaModeloVersao = string.Empty;
        public string AtuaisMarcaModeloVersao
        {
            get { return _atuaisMarcaModeloVersao; }
        }

        private string _atuaisPlaca = string.Empty;
        public string AtuaisPlaca
        {
            get { return _atuaisPlaca; }
        }

        private string _atuaisPotencia = string.Empty;
        public string AtuaisPotencia
        {
            get { return _atuaisPotencia; }
        }

        private string _atuaisCilindrada = string.Empty;
        public string AtuaisCilindrada
        {
            get { return _atuaisCilindrada; }
        }

        private string _atuaisCor = string.Empty;
        public string AtuaisCor
        {
            get { return _atuaisCor; }
        }

        private string _atuaisCombustivel = string.Empty;
        public string AtuaisCombustivel
        {
            get { return _atuaisCombustivel; }
        }

        private string _atuaisCapPassageiros = string.Empty;
        public string AtuaisCapPassageiros
        {
            get { return _atuaisCapPassageiros; }
        }

        private string _atuaisCapCarga = string.Empty;
        public string AtuaisCapCarga
        {
            get { return _atuaisCapCarga; }
        }

        private string _atuaisTara = string.Empty;
        public string AtuaisTara
        {
            get { return _atuaisTara; }
        }

        private string _atuaisPbt = string.Empty;
        public string AtuaisPbt
        {
            get { return _atuaisPbt; }
        }

        private string _atuaisCmt = string.Empty;
        public string AtuaisCmt
        {
            get { return _atuaisCmt; }
        }

        private string _atuaisAnoModelo = string.Empty;
        public string AtuaisAnoModelo
        {
            get { return _atuaisAnoModelo; }
        }

        private string _atuaisAnoFabricacao = string.Empty;
        public string AtuaisAnoFabricacao
        {
            get { return _atuaisAnoFabricacao; }
        }

        private string _atuaisChassi = string.Empty;
        public string AtuaisChassi
        {
            get { return _atuaisChassi; }
        }

        private string _atuaisCarrocaria = string.Empty;
        public string AtuaisCarrocaria
        {
            get { return _atuaisCarrocaria; }
        }

        private string _atuaisUf = string.Empty;
        public string AtuaisUf
        {
            get { return _atuaisUf; }
        }

        /// <summary>
        /// Inspection date text. It is briefly the front photo's timestamp, then becomes the SERPRO
        /// registration date or the process opening date. It stays empty when the process is
        /// missing.
        /// </summary>
        private string _dataInspecao = string.Empty;
        public string DataInspecao
        {
            get { return _dataInspecao; }
        }

        /// <summary>
        /// Issue date as dd/MM/yyyy from InspecaoEmissaoDataHora. It is assigned inside the process
        /// try block, so it stays empty when the process is missing.
        /// </summary>
        private string _dataEmissao = string.Empty;
        public string DataEmissao
        {
            get { return _dataEmissao; }
        }

        /// <summary>
        /// "N/A" for a rejected vehicle and for types other than GNV_PERIODICO and
        /// BASCULANTE_PERIODICO. For those two types it is the registration date plus one year, or
        /// empty when no registration date is set.
        /// </summary>
        private string _dataValidade = string.Empty;
        public string DataValidade
        {
            get { return _dataValidade; }
        }

        /// <summary>
        /// Invoice number. The service's last NotaFiscal number comes first, then the NFS-e or RPS
        /// number, and "N/I" when neither gives one.
        /// </summary>
        private string _numeroNF = string.Empty;
        public string NumeroNF
        {
            get { return _numeroNF; }
        }

        /// <summary>
        /// Raw front-photo bytes. They stay null when the photo or the whole process is missing.
        /// </summary>
        private byte[] _fotoDianteira;
        public byte[] FotoDianteira
        {
            get { return _fotoDianteira; }
        }

        /// <summary>
        /// Rear-photo bytes, null under the same conditions as the front photo.
        /// </summary>
        private byte[] _fotoTraseira;
        public byte[] FotoTraseira
        {
            get { return _fotoTraseira; }
        }

        /// <summary>
        /// Panoramic-photo bytes, null under the same conditions.
        /// </summary>
        private byte[] _fotoPanoramica;
        public byte[] FotoPanoramica
        {
            get { return _fotoPanoramica; }
        }

        /// <summary>
        /// Holds the ANTT resolution line for ANTT types first, then each service observation, each
        /// ending in CRLF. The total is capped and its last two characters are removed.
        /// </summary>
        private string _observacoes = string.Empty;
        public string Observacoes
        {
            get { return _observacoes; }
        }

        /// <summary>
        /// Name and CNPJ of the organisational unit, from the same singleton as MelmelinUf.
        /// </summary>
        private string _orgaoNome = string.Empty;
        public string OrgaoNome
        {
            get { return _orgaoNome; }
        }

        private string _orgaoCnpj = string.Empty;
        public string OrgaoCnpj
        {
            get { return _orgaoCnpj; }
        }

        /// <summary>
        /// Inspector who confirmed the process. Name and CREA stay empty when the process is
        /// missing.
        /// </summary>
        private string _inspetorNome = string.Empty;
        public string InspetorNome
        {
            get { return _inspetorNome; }
        }

        private string _inspetorCrea = string.Empty;
        public string InspetorCrea
        {
            get { return _inspetorCrea; }
        }

        /// <summary>
        /// Responsible person confirmed on the inspection itself. This does not depend on the
        /// process lookup, so it is filled even when the process is missing.
        /// </summary>
        private string _responsavelNome = string.Empty;
        public string ResponsavelNome
        {
            get { return _responsavelNome; }
        }

        private string _responsavelCrea = string.Empty;
        public string ResponsavelCrea
        {
            get { return _responsavelCrea; }
        }

        /// <summary>
        /// CPF with any existing mask removed and the ###.###.###-## mask applied, so stored values
        /// with or without punctuation are printed in one layout.
        /// </summary>
        private string _responsavelCpf = string.Empty;
        public string ResponsavelCpf
        {
            get { return _responsavelCpf; }
        }

        /// <summary>
        /// Authorization number as text. Zero becomes an empty string rather than "0" or "N/I".
        /// </summary>
        private string _autorizacaoNumero = string.Empty;
        public string AutorizacaoNumero
        {
            get { return _autorizacaoNumero; }
        }

        /// <summary>
        /// Copied as stored, without Verificar, so an empty description stays empty.
        /// </summary>
        private string _autorizacaoDescricao = string.Empty;
        public string AutorizacaoDescricao
        {
            get { return _autorizacaoDescricao; }
        }

        /// <summary>
        /// Type-specific data as a CSLA list. It is excluded from XML serialization but still
        /// exported as a DataSet table.
        /// </summary>
        private DadoEspecificoListInfo _dadosEspecificos;
        [System.Xml.Serialization.XmlIgnore()]
        public DadoEspecificoListInfo DadosEspecificos
        {
            get { return _dadosEspecificos; }
        }
        
        /// <summary>
        /// Scopes chosen for the service and not marked EscopoDesistido. Their Codigo values also
        /// decide whether the gas and noise sections appear.
        /// </summary>
        private List<EscopoMELMELINSerpro> _escoposSelecionados = new List<EscopoMELMELINSerpro>();
        public List<EscopoMELMELINSerpro> EscoposSelecionados
        {
            get { return _escoposSelecionados; }
        }

        /// <summary>
        /// One row per prior authorization. It stays empty when the authorization lookup fails,
        /// because the constructor returns at that point.
        /// </summary>
        private List<DadoAutorizacao> _dadosAutorizacoes = new List<DadoAutorizacao>();
        public List<DadoAutorizacao> DadosAutorizacoes
        {
            get { return _dadosAutorizacoes; }
        }

        /// <summary>
        /// Label and value rows for the specific-data section. The CSV type and the scope codes
        /// choose which rows are built, and noise results may be appended afterwards.
        /// </summary>
        private List<DadoEspecificoChildInfo> _dadosEspecificosList = new List<DadoEspecificoChildInfo>();
        public List<DadoEspecificoChildInfo> DadosEspecificosList
        {
            get { return _dadosEspecificosList; }
        }

        /// <summary>
        /// True for inspection status Reprovada or ReprovadaSisCsv, or for vehicle situation
        /// Reprovado.
        /// </summary>
        private bool _inspecaoReprovada = false;
        public bool InspecaoReprovada
        {
            get { return _inspecaoReprovada; }
        }

        /// <summary>
        /// Defects recorded for the inspection. The initializer leaves an empty list on instances
        /// from New().
        /// </summary>
        private DefeitoList _naoConformidades = DefeitoList.New();
        public DefeitoList NaoConformidades
        {
            get { return _naoConformidades; }
        }

        /// <summary>
        /// Axle count from the first mechanized-inspection row, and zero when none exists. All five
        /// per-axle properties are exposed whatever this count is.
        /// </summary>
        private int _numeroEixos;
        public int NumeroEixos
        {
            get { return _numeroEixos; }
        }

        /// <summary>
        /// Stored as a decimal and turned into text when read by plain concatenation. The output
        /// keeps the decimal's own scale and the current culture's separator: 12.50 gives "12.50%"
        /// and 3 gives "3%".
        /// </summary>
        private decimal _desequilibrioEixo1;
        public string DesequilibrioEixo1 
        {
            get { return _desequilibrioEixo1 + "%"; }
        }

        private decimal _desequilibrioEixo2;
        public string DesequilibrioEixo2
        {
            get { return _desequilibrioEixo2 + "%"; }
        }

        private decimal _desequilibrioEixo3;
        public string DesequilibrioEixo3
        {
            get { return _desequilibrioEixo3 + "%"; }
        }

        private decimal _desequilibrioEixo4;
        public string DesequilibrioEixo4
        {
            get { return _desequilibrioEixo4 + "%"; }
        }

        private decimal _desequilibrioEixo5;
        public string DesequilibrioEixo5
        {
            get { return _desequilibrioEixo5 + "%"; }
        }

        /// <summary>
        /// Total braking efficiency, rendered the same way with "%" appended.
        /// </summary>
        private decimal _eficienciaTotalFrenagem;
        public string EficienciaTotalFrenagem 
        {
            get { return _eficienciaTotalFrenagem + "%"; }
        }

        /// <summary>
        /// Efficiency rendered the same way as the other concatenated percentages.
        /// </summary>
        private decimal _eficiencia;
        public string Eficiencia 
        {
            get { return _eficiencia + "%"; }
        }

        /// <summary>
        /// Misalignment with "mm/m" appended by the same concatenation rule, for example 1.5 gives
        /// "1.5mm/m".
        /// </summary>
        private decimal _desalinhamentoEixo1;
        public string DesalinhamentoEixo1 
        {
            get { return _desalinhamentoEixo1 + "mm/m"; }
        }

        private decimal _desalinhamentoEixo2;
        public string DesalinhamentoEixo2
        {
            get { return _desalinhamentoEixo2 + "mm/m"; }
        }

        /// <summary>
        /// Front imbalance as a percentage, or "N/A" for vehicles whose current PBT is above 3.5.
        /// </summary>
        private decimal _desequilibrioEixoDianteiro;
        public string DesequilibrioEixoDianteiro 
        {
            get
            {
                // AtuaisPbt was written with "0.00" in the current culture, and TryParse reads it
                // back in the current culture, so the round trip agrees. Empty or unparsable
                // values fall through to the percentage.
                if (!string.IsNullOrEmpty(_atuaisPbt))
                {
                    double resultado = 0;
                    if (double.TryParse(_atuaisPbt, out resultado))
                    {
                        // The comparison is strictly greater: a PBT of 3.50 still shows the
                        // measured value, while 3.51 or 4.20 shows "N/A".
                        if (resultado > Convert.ToDouble(3.5))
                        {
                            return "N/A";
                        }
                    }
                }

                return _desequilibrioEixoDianteiro + "%";
            }
        }

        /// <summary>
        /// Rear imbalance, with the same PBT rule as the front imbalance.
        /// </summary>
        private decimal _desequilibrioEixoTraseiro;
        public string DesequilibrioEixoTraseiro 
        {
            get
            {
                if (!string.IsNullOrEmpty(_atuaisPbt))
                {
                    double resultado = 0;
                    if (double.TryParse(_atuaisPbt, out resultado))
                    {
                        if (resultado > Convert.ToDouble(3.5))
                        {
                            return "N/A";
                        }
                    }
                }
                return _desequilibrioEixoTraseiro + "%";
            }
        }

        /// <summary>
        /// Always two decimals: 87.5 becomes "87.50%" and 90 becomes "90.00%", unlike the
        /// concatenated properties above.
        /// </summary>
        private decimal _eficienciaFrenagemEixo1;
        public string EficienciaFrenagemEixo1 
        {
            get { return string.Format("{0:0.00}%", _eficienciaFrenagemEixo1); }
        }

        private decimal _eficienciaFrenagemEixo2;
        public string EficienciaFrenagemEixo2
        {
            get { return string.Format("{0:0.00}%", _eficienciaFrenagemEixo2); }
        }

        private decimal _eficienciaFrenagemEixo3;
        public string EficienciaFrenagemEixo3
        {
            get { return string.Format("{0:0.00}%", _eficienciaFrenagemEixo3); }
        }

        private decimal _eficienciaFrenagemEixo4;
        public string EficienciaFrenagemEixo4
        {
            get { return string.Format("{0:0.00}%", _eficienciaFrenagemEixo4); }
        }

        private decimal _eficienciaFrenagemEixo5;
        public string EficienciaFrenagemEixo5
        {
            get { return string.Format("{0:0.00}%", _eficienciaFrenagemEixo5); }
        }

        #endregion
        
        #region Construtores

        /// <summary>
        /// Used only by New(). DadosEspecificos has no field initializer, so creating it here keeps
        /// the empty instance from returning null for it.
        /// </summary>
        private CsvSerproInfo()
        {
            _dadosEspecificos = DadoEspecificoListInfo.New();
        }

        /// <summary>
        /// Loads every field in a fixed order, and later steps rely on earlier ones. The titles
        /// need the document number, the gas and noise checks need the scope codes, and the
        /// PBT-based properties need AtuaisPbt. Only the process lookup has an exception handler,
        /// so any other failing lookup aborts construction.
        /// </summary>
        private CsvSerproInfo(bool impressaoSegundaVia, Servico servicoInstance, Inspecao inspecaoInstance)
        {
            _impressaoSegundaVia = impressaoSegundaVia;
            _isServicoDravolin = servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro;

            // Only finished inspections get a number. A pending one leaves _documentoNumero empty,
            // and with it the identity and the number in the titles.
            if (inspecaoInstance.Status == StatusInspecao.Aprovada ||
                inspecaoInstance.Status == StatusInspecao.Reprovada ||
                inspecaoInstance.Status == StatusInspecao.Cancelada)
            {
                _documentoNumero = inspecaoInstance.NumeroCsvSeproFormatado;
            }

            _csvCorrigido = inspecaoInstance.CsvCorrigido;

            Inspecao inspecaoInstanceCopy = inspecaoInstance;
            // A missing process leaves photos, inspector and inspection/issue dates at their
            // defaults while the document is still built. Any other error is passed on.
            try
            {
                Processo processo = null;
                processo = Library.Processos.Processo.GetProcesso(inspecaoInstance.ProcessoId);
                FotoInfo fotoInfo = null;
                // A null FotoInfo means there is no photo at that position, and the matching byte
                // field then stays null.
                fotoInfo = FotoInfo.GetFotoInfo(processo.Id, FotosLocalizacao.Dianteira);
                if (fotoInfo != null)
                {
                    _fotoDianteira = fotoInfo.Imagem;
                    // Provisional inspection date taken from the photo's timestamp. It is replaced
                    // further down in this block.
                    _dataInspecao = fotoInfo.InclusaoDataHoraString;
                }
                if (fotoInfo != null)
                {
                    _fotoDianteira = fotoInfo.Imagem;
                }
                fotoInfo = FotoInfo.GetFotoInfo(processo.Id, FotosLocalizacao.Traseira);
                if (fotoInfo != null)
                {
                    _fotoTraseira = fotoInfo.Imagem;
                }
                fotoInfo = FotoInfo.GetFotoInfo(processo.Id, FotosLocalizacao.Panoramica);
                if (fotoInfo != null)
                {
                    _fotoPanoramica = fotoInfo.Imagem;
                }
                _inspetorNome = processo.ConfirmadoNome;
                _inspetorCrea = processo.ConfirmadoCrea;
                // Registered CSVs show the SERPRO registration date as dd/MM/yyyy. Otherwise the
                // process opening date string is used as returned.
                _dataInspecao = inspecaoInstance.CsvRegistradoSerpro ? inspecaoInstance.CsvRegistradoSerproDataHora.ToString("dd/MM/yyyy") : processo.AberturaDataHoraString;
                _dataEmissao = inspecaoInstance.InspecaoEmissaoDataHora.Date.ToString("dd/MM/yyyy");
            }
            catch (DataPortalException ex)
            {
                // Only a missing row is tolerated. Any other business exception is rethrown with a
                // bare throw, which keeps its original stack trace.
                if (!(ex.BusinessException is RowNotFoundException))
                    throw;
            }
            _responsavelNome = inspecaoInstanceCopy.ConfirmadoNome;
            _responsavelCrea = inspecaoInstanceCopy.ConfirmadoCrea;
            _responsavelCpf = MaskedString.RenderMask(
                MaskedString.RemoveMask(inspecaoInstanceCopy.ConfirmadoCpf),
                "###.###.###-##");
            _campoDescricaoDataValidadeCsv =
                (servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.GNV_PERIODICO.ToString() ? "DATA DE VALIDADE DO DOCUMENTO" : "DATA DA VALIDADE DO CSV");

            // A rejected vehicle is tested first, so it gets "N/A" even for the periodic types
            // handled in the next branch.
            if (inspecaoInstanceCopy.SituacaoVeiculo == SituacaoVeiculoInspecao.Reprovado)
            {
                _dataValidade = "N/A";
            }
            else if (servicoInstance.TipoCSVSerpro.TipoCsv == TipoCsvSerproEnum.GNV_PERIODICO ||
                servicoInstance.TipoCSVSerpro.TipoCsv == TipoCsvSerproEnum.BASCULANTE_PERIODICO)
            {
                // MinValue and MaxValue both mean no registration date, and validity then stays
                // empty rather than "N/A". Otherwise AddYears(1) is applied to the date part, and
                // a 29 February becomes 28 February of the next year.
                if (inspecaoInstance.CsvRegistradoSerproDataHora != DateTime.MinValue &&
                    inspecaoInstance.CsvRegistradoSerproDataHora != DateTime.MaxValue)
                {
                    _dataValidade = inspecaoInstance.CsvRegistradoSerproDataHora.Date.AddYears(1).ToString("dd/MM/yyyy");
                }
            }
            else
            {
                _dataValidade = "N/A";
            }

            _melmelinUf = UnidadeOrganizacionalInfo.Instance.UF;
            _tipoCsv = servicoInstance.TipoCSVSerpro.Nome;

            // This is only a prefix. The number-specific text is appended next with +=, so the
            // order of these two steps matters.
            if (impressaoSegundaVia)
            {
                _tituloDocumento = "Impressão 2ª Via - ";
            }

            _reprovado = inspecaoInstance.SituacaoVeiculo == SituacaoVeiculoInspecao.Reprovado;

            if (_reprovado)
            {
                // With an empty document number this yields "Doc. N°. " with nothing after it. The
                // same applies to the CSV wording below.
                _tituloRodape = string.Format("Doc. N°. {0}", _documentoNumero);
                _tituloDocumento += string.Format("DOCUMENTO DE NÃO CONFORMIDADE N°. {0}", _documentoNumero);
            }
            else
            {
                _tituloRodape = string.Format("CSV N°. {0}", _documentoNumero);
                _tituloDocumento += string.Format("CSV N°. {0}", _documentoNumero);
            }

            // Each owner field goes through Verificar, which turns an empty string into "N/I". A
            // null field passes through unchanged because Verificar compares only with
            // string.Empty.
            Contato contato = Contato.Get(servicoInstance.ProprietarioId);
            _proprietarioNome = Verificar(contato.NomeRazaoSocial);
            _proprietarioCpfCnpj = Verificar(contato.CpfCnpj);
            _proprietarioEndereco = Verificar(contato.EnderecoCompleto);
            _proprietarioMunicipio = Verificar(contato.Municipio);
            _proprietarioUf = Verificar(contato.UF);
            _proprietarioCep = Verificar(contato.Cep);
            _proprietarioTelefoneFaxEmail = Verificar(contato.TelefoneFaxEmail);

            // For a DRAVOLIN report the "original" data comes from the previous characteristic;
            // otherwise from the one on the registration document (CRLV).
            CaracteristicaSerpro caracteristicaSerpro = CaracteristicaSerpro.GetCaracteristica(servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro ? servicoInstance.CaracteristicaAnteriorSerproId : servicoInstance.CaracteristicaCrlvSerproId);

            // Species and type are reset and trimmed before use, so a value made only of spaces
            // ends up as "N/I" after Verificar.
            _originaisEspecie = string.Empty;
            if (caracteristicaSerpro.EspecieVeiculo.Trim() != string.Empty)
            {
                _originaisEspecie += caracteristicaSerpro.EspecieVeiculo.Trim();
            }

            _originaisTipo = string.Empty;
            if (caracteristicaSerpro.TipoVeiculo.Trim() != string.Empty)
            {
                _originaisTipo += caracteristicaSerpro.TipoVeiculo.Trim();
            }

            _originaisEspecie = Verificar(_originaisEspecie);
            _originaisTipo = Verificar(_originaisTipo);

            _originaisMarcaModeloVersao = Verificar(caracteristicaSerpro.MarcaModelo);
            _originaisPlaca = Verificar(caracteristicaSerpro.Placa);
            // Numeric values skip Verificar. Power and displacement use their plain ToString, and
            // the weights always get two decimals, so 1250 becomes 1250.00 with the current
            // culture's separator.
            _originaisPotencia = caracteristicaSerpro.Potencia.ToString();
            _originaisCilindrada = caracteristicaSerpro.Cilindradas.ToString();
            _originaisCor = Verificar(caracteristicaSerpro.Cor);
            _originaisCombustivel = Verificar(caracteristicaSerpro.Combustivel);
            _originaisCapPassageiros = Verificar(caracteristicaSerpro.CapacidadePassageiros.ToString());
            _originaisCapCarga = caracteristicaSerpro.CapacidadeCarga.ToString("0.00");
            _originaisTara = caracteristicaSerpro.Tara.ToString("0.00");
            _originaisPbt = caracteristicaSerpro.Pbt.ToString("0.00");
            _originaisCmt = caracteristicaSerpro.Cmt.ToString("0.00");
            _originaisAnoFabricacao = caracteristicaSerpro.AnoFabricacao.ToString();
            _originaisAnoModelo = caracteristicaSerpro.AnoModelo.ToString();
            _originaisCarrocaria = Verificar(caracteristicaSerpro.Carrocaria);
            _originaisChassi = Verificar(caracteristicaSerpro.Chassi);
            // When ChassiTipoRemarcacao is 1, "REM" is appended straight after the chassis number.
            // The test uses the raw value, so an empty chassis shows "N/I" with no suffix.
            if (caracteristicaSerpro.Chassi != string.Empty && caracteristicaSerpro.ChassiTipoRemarcacao == 1)
            {
                _originaisChassi += "REM";
            }
            _originaisUf = Verificar(caracteristicaSerpro.Uf);

            // The current characteristic always comes from CaracteristicaAtualSerproId, whatever
            // the service type.
            CaracteristicaSerpro caracteristicaSerproAtual = CaracteristicaSerpro.GetCaracteristica(servicoInstance.CaracteristicaAtualSerproId);

            _atuaisEspecie = string.Empty;
            if (caracteristicaSerproAtual.EspecieVeiculo.Trim() != string.Empty)
            {
                _atuaisEspecie += caracteristicaSerproAtual.EspecieVeiculo.Trim();
            }

            if (caracteristicaSerproAtual.TipoVeiculo.Trim() != string.Empty)
            {
                _atuaisTipo += caracteristicaSerproAtual.TipoVeiculo.Trim();
            }

            _atuaisEspecie = Verificar(_atuaisEspecie);
            _atuaisTipo = Verificar(_atuaisTipo);

            _atuaisMarcaModeloVersao = Verificar(caracteristicaSerproAtual.MarcaModelo);
            _atuaisPlaca = Verificar(caracteristicaSerproAtual.Placa);
            _atuaisPotencia = caracteristicaSerproAtual.Potencia.ToString();
            _atuaisCilindrada = caracteristicaSerproAtual.Cilindradas.ToString();
            _atuaisCor = Verificar(caracteristicaSerproAtual.Cor);
            _atuaisCombustivel = Verificar(caracteristicaSerproAtual.Combustivel);
            _atuaisCapPassageiros = Verificar(caracteristicaSerproAtual.CapacidadePassageiros.ToString());
            _atuaisCapCarga = caracteristicaSerproAtual.CapacidadeCarga.ToString("0.00");
            _atuaisTara = caracteristicaSerproAtual.Tara.ToString("0.00");
            _atuaisPbt = caracteristicaSerproAtual.Pbt.ToString("0.00");
            _atuaisCmt = caracteristicaSerproAtual.Cmt.ToString("0.00");
            _atuaisAnoFabricacao = caracteristicaSerproAtual.AnoFabricacao.ToString();
            _atuaisAnoModelo = caracteristicaSerproAtual.AnoModelo.ToString();
            _atuaisCarrocaria = Verificar(caracteristicaSerproAtual.Carrocaria);
            _atuaisChassi = Verificar(caracteristicaSerproAtual.Chassi);
            if (caracteristicaSerproAtual.Chassi != string.Empty && caracteristicaSerproAtual.ChassiTipoRemarcacao == 1)
            {
                _atuaisChassi += "REM";
            }
            _atuaisUf = Verificar(caracteristicaSerproAtual.Uf);

            // ANTT types get a resolution line chosen by vehicle age, taken as the current year
            // minus AnoFabricacao. An age of 15 gives the single-resolution text and an age of 16
            // gives the combined text.
            if (servicoInstance.TipoCsvSerproId == TipoCsvSerproEnum.ANTT.ToString())
            {
                if (InternalDateTime.Now.Year - caracteristicaSerproAtual.AnoFabricacao > 15)
                {
                    _observacoes += "Resoluções ANTT Nº 4777/2015 e 5017/2016 - NBR14040\r\n";
                }
                else
                {
                    _observacoes += "Resolução ANTT Nº 4777/2015 - NBR14040\r\n";
                }
            }

            // The service's last registered invoice number is tried first. NFS-e data is read only
            // when that is empty and the service links an NFS-e that loads.
            _numeroNF = NotaFiscalInfo.ObterUltimoNumero(servicoInstance.Id);

            Nfse nfse;
            if ((_numeroNF == string.Empty)
                    && (servicoInstance.NfseId != Guid.Empty)
                    && (Nfse.TryGet(servicoInstance.NfseId, out nfse))
                        .Sucesso)
            {
                // An empty NFS-e number, or one longer than 10 characters, falls back to the RPS
                // number. An 11-character NFS-e number therefore prints the RPS number.
                if (nfse.NfseNumero == string.Empty || nfse.NfseNumero.Length > 10)
                {
                    _numeroNF = nfse.RpsNumero.ToString();
                }
                else
                {
                    _numeroNF = nfse.NfseNumero;
                }
            }
            // If the number is still empty after both sources, it becomes "N/I".
            _numeroNF = Verificar(_numeroNF);

            // Service observations follow the ANTT line, each ending in CRLF, in the order the
            // list returns them.
            foreach (ObservacaoChild item in ObservacaoList.Get(servicoInstance.Id))
            {
                _observacoes += item.Descricao + "\r\n";
            }

            // Caps the text at 500 characters before the two-character removal below, so the final
            // text is at most 498 characters long.
            if (_observacoes.Length > 500)
            {
                _observacoes = _observacoes.Substring(0, 500);
            }

            // Drops the last two characters. When the cap did not apply, those are the final CRLF.
            if (_observacoes.Length > 0)
            {
                _observacoes = _observacoes.Remove(_observacoes.Length - 2, 2);
            }

            _autorizacaoNumero = servicoInstance.AutorizacaoNumero != 0 ? servicoInstance.AutorizacaoNumero.ToString() : string.Empty;
            _autorizacaoDescricao = servicoInstance.AutorizacaoDescricao;
            // Collects the Codigo of each scope that loads. This list later decides the
            // gas-analysis and noise sections.
            List<long> codigosEscopos = new List<long>();
            _escoposSelecionados = new List<EscopoMELMELINSerpro>();
            foreach (ProcedimentoEscopoServicoSerproChild procedimentoEscopoServicoSerpro in servicoInstance.ProcedimentoEscopoServicoSerpro)
            {
                ProcedimentoEscopoSerpro procedimentoEscopoSerpro;
                // Scopes marked EscopoDesistido, and those whose procedure fails to load, are
                // skipped entirely.
                if (!procedimentoEscopoServicoSerpro.EscopoDesistido &&
					ProcedimentoEscopoSerpro.TryGet(procedimentoEscopoServicoSerpro.ProcedimentoEscopoId, out procedimentoEscopoSerpro).Sucesso)
                {
                    EscopoMELMELINSerpro escopo;
                    if (!EscopoMELMELINSerpro.TryGet(procedimentoEscopoSerpro.EscopoDravolinId, out escopo).Sucesso || escopo == null)
                    {
                        _escoposSelecionados = new List<EscopoMELMELINSerpro>();
                    }
                    else
                    {
                        codigosEscopos.Add(escopo.Codigo);
                        _escoposSelecionados.Add(escopo);
                    }
                }
            }
            _inspecaoReprovada = (inspecaoInstanceCopy.Status == StatusInspecao.Reprovada ||
                inspecaoInstanceCopy.Status == StatusInspecao.ReprovadaSisCsv ||
                inspecaoInstanceCopy.SituacaoVeiculo == SituacaoVeiculoInspecao.Reprovado);
            // Defects are loaded by inspection id, not by service id.
            _naoConformidades = DefeitoList.Get(inspecaoInstanceCopy.Id);
            _orgaoNome = UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial;
            _orgaoCnpj = UnidadeOrganizacionalInfo.Instance.CpfCnpj;

            // CSLA specific-data list for the service. It is separate from the label and value
            // list built below, and both are exported.
            _dadosEspecificos = DadoEspecificoListInfo.GetDadoEspecificoListInfo(servicoInstance);
            var tipoCsvSerpro = TipoCsvSerproInfo.GetTipoCsvSerproInfo(servicoInstance.TipoCsvSerproId);
            // Exactly one of four branches rebuilds _dadosEspecificosList: SINISTRADO, MERCOSUL,
            // gas-analysis scopes, or the generic specific-data records. The type checks come
            // first, so a SINISTRADO service that also has gas scopes gets only the claim rows.
            if (tipoCsvSerpro.TipoCsv == TipoCsvSerproEnum.SINISTRADO)
			{
                _dadosEspecificosList = new List<DadoEspecificoChildInfo>();
                SinistradoViewListInfo sinistro = SinistradoViewListInfo.GetByServicoId(servicoInstance.Id);
                // Only the first claim row is used, and each empty field prints "ND". Without any
                // claim row the list stays empty.
                if (sinistro != null && sinistro.Count > 0)
                {
                    _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Tipo Monta:", string.IsNullOrEmpty(sinistro[0].TipoMonta) ? "ND" : sinistro[0].TipoMonta));
                    _dadosEspecificosList.Add(new DadoEspecificoChildInfo("CRLV em nome da segurador:", string.IsNullOrEmpty(sinistro[0].SeguradoraNumeroCrlv) ? "ND" : sinistro[0].SeguradoraNumeroCrlv));
                    _dadosEspecificosList.Add(new DadoEspecificoChildInfo("CNPJ da seguradora:", string.IsNullOrEmpty(sinistro[0].SeguradoraCnpj) ? "ND" : sinistro[0].SeguradoraCnpj));
                    _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Campo de observação do CRLV:", string.IsNullOrEmpty(sinistro[0].SeguradoraObservacaoCrlv) ? "ND" : sinistro[0].SeguradoraObservacaoCrlv));
                }
            }
            else if (tipoCsvSerpro.TipoCsv == TipoCsvSerproEnum.MERCOSUL)
			{
                _dadosEspecificosList = new List<DadoEspecificoChildInfo>();
				// Looked up by the current characteristic id rather than the service id, and only
				// the first row is used.
				var caracteristicasCitv = CaracteristicaCITVViewListInfo.ObterPorCaracteristicaSerproId(servicoInstance.CaracteristicaAtualSerproId);
                if (caracteristicasCitv != null && caracteristicasCitv.Count > 0)
                {                    
					_dadosEspecificosList.Add(new DadoEspecificoChildInfo("Distância entre os eixos:", string.IsNullOrEmpty(caracteristicasCitv[0].DistanciaEntreEixos) ? "ND" : caracteristicasCitv[0].DistanciaEntreEixos));
                    // The three dimensions are combined into one value. Unlike the other rows,
                    // they have no "ND" substitution.
                    _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Dimensões do veículo (altura, largura e comprimento):", $"Altura:{caracteristicasCitv[0].Altura} - Largura:{caracteristicasCitv[0].Largura} - Comprimento:{caracteristicasCitv[0].Comprimento}"));
                    _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Carroçaria (Fabricante):", string.IsNullOrEmpty(caracteristicasCitv[0].MarcaCarrocaria) ? "ND" : caracteristicasCitv[0].MarcaCarrocaria));
                    _dadosEspecificosList.Add(new DadoEspecificoChildInfo("NIEV:", string.IsNullOrEmpty(caracteristicasCitv[0].NievNumero) ? "ND" : caracteristicasCitv[0].NievNumero));
                    _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Ensaio de opacidade valor médio:", string.IsNullOrEmpty(caracteristicasCitv[0].OpacidadeEnsaioValorMedio) ? "ND" : caracteristicasCitv[0].OpacidadeEnsaioValorMedio));
                    _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Limite de opacidade:", string.IsNullOrEmpty(caracteristicasCitv[0].OpacidadeLimite) ? "ND" : caracteristicasCitv[0].OpacidadeLimite));
                }
			}
			else if (ValidaAnaliseGases(codigosEscopos))
            {
                // Reached when any scope code is in the gas-analysis set. The emissions row packs
                // sixteen readings into one string: GNV, then the other fuel, each at idle and
                // accelerated, each with RPM, CO, DL and HC.
                _dadosEspecificosList = new List<DadoEspecificoChildInfo>();
                var analiseGases = AnaliseGasesViewListInfo.GetPorServicoId(servicoInstance.Id);
                if (analiseGases != null && analiseGases.Count > 0)
                {
                    _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Os valores dos  resultados  obtidos no ensaio de emissões de gases:", string.Format("GNV - ML|RPM:{0}/COc:{1}/F.DL:{2}/HCc:{3} - MA|RPM:{4}/COc:{5}/F.DL:{6}/HCc:{7} - CL - ML|RPM:{8}/COc:{9}/F.DL:{10}/HCc:{11} - MA|RPM:{12}/COc:{13}/F.DL:{14}/HCc:{15}", new object[]
                    {
                        analiseGases[0].GnvMarchaLentaRPM,
                        analiseGases[0].GnvMarchaLentaCO,
                        analiseGases[0].GnvMarchaLentaDL,
                        analiseGases[0].GnvMarchaLentaHC,
                        analiseGases[0].GnvMarchaAceleradaRPM,
                        analiseGases[0].GnvMarchaAceleradaCO,
                        analiseGases[0].GnvMarchaAceleradaDL,
                        analiseGases[0].GnvMarchaAceleradaHC,
                        analiseGases[0].CombustivelMarchaLentaRPM,
                        analiseGases[0].CombustivelMarchaLentaCO,
                        analiseGases[0].CombustivelMarchaLentaDL,
                        analiseGases[0].CombustivelMarchaLentaHC,
                        analiseGases[0].CombustivelMarchaAceleradaRPM,
                        analiseGases[0].CombustivelMarchaAceleradaCO,
                        analiseGases[0].CombustivelMarchaAceleradaDL,
                        analiseGases[0].CombustivelMarchaAceleradaHC
                    })));
                }
                // The GNV kit and cylinder rows are added for GNV_PERIODICO, or for NORMAL when
                // scope code 1007 was selected. They follow the gas row and are added even when no
                // gas-analysis record exists.
                if (tipoCsvSerpro.TipoCsv == TipoCsvSerproEnum.GNV_PERIODICO ||
                    (tipoCsvSerpro.TipoCsv == TipoCsvSerproEnum.NORMAL && codigosEscopos.Contains(1007)))
                {
                    var gnv = SIV.Library.Gnv.GNV.GetGNV(servicoInstance.Id);
                    // When no GNV record comes back, no kit or cylinder rows are added at all.
                    if (gnv != null)
                    {
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Selo GNV:", string.IsNullOrEmpty(gnv.SeloNumero) ? "ND" : gnv.SeloNumero));
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Redutor/Série:", string.Format("{0}/{1}", string.IsNullOrEmpty(gnv.RedutorMarca) ? "ND" : gnv.RedutorMarca, string.IsNullOrEmpty(gnv.RedutorNumeroSerie) ? "ND" : gnv.RedutorNumeroSerie)));
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("CRI/Instalador:", string.Format("{0}/{1}", string.IsNullOrEmpty(gnv.InstaladorIdentificacao) ? "ND" : gnv.InstaladorIdentificacao, string.IsNullOrEmpty(gnv.InstaladorNome) ? "ND" : gnv.InstaladorNome)));
                        // Printed with ToString and no "ND" fallback.
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Atestado de qualidade:", gnv.NumeroAtestadoQualidade.ToString()));
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Certificado de componentes:", string.IsNullOrEmpty(gnv.NumeroCertificacaoOutros) ? "ND" : gnv.NumeroCertificacaoOutros));
                        string capacidade = string.Empty;
                        string certificacao = string.Empty;
                        string fabricacao = string.Empty;
                        string fabricanteMarca = string.Empty;
                        string proximaRequalificacao = string.Empty;
                        string numeroSerie = string.Empty;
                        string ultimaRequalificacao = string.Empty;
                        // Builds seven parallel strings, one entry per cylinder, each followed by
                        // " / ". Entries keep the same order across the strings, so position n in
                        // each refers to the same cylinder.
                        foreach (var cilindro in gnv.Cilindros)
                        {
                            capacidade += cilindro.CapacidadeString + " / ";
                            certificacao += cilindro.CertificacaoNumero + " / ";
                            fabricacao += cilindro.DataFabricacao.ToString("MM/yyyy") + " / ";
                            fabricanteMarca += cilindro.FabricanteMarca + " / ";
                            proximaRequalificacao += cilindro.ProximaRequalificacaoString + " / ";
                            numeroSerie += cilindro.NumeroSerie + " / ";
                            ultimaRequalificacao += cilindro.UltimaRequalificacaoString + " / ";
                        }
                        // With no cylinders every string is empty and the trimming is skipped, so
                        // all seven cylinder rows print "ND". One check covers all seven because
                        // they always have the same number of entries.
                        if (capacidade.Length >= 2)
                        {
                            capacidade = capacidade.Remove(capacidade.Length - 2);
                            certificacao = certificacao.Remove(certificacao.Length - 2);
                            fabricacao = fabricacao.Remove(fabricacao.Length - 2);
                            fabricanteMarca = fabricanteMarca.Remove(fabricanteMarca.Length - 2);
                            proximaRequalificacao = proximaRequalificacao.Remove(proximaRequalificacao.Length - 2);
                            numeroSerie = numeroSerie.Remove(numeroSerie.Length - 2);
                            ultimaRequalificacao = ultimaRequalificacao.Remove(ultimaRequalificacao.Length - 2);
                        }
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Marca do cilindro:", string.IsNullOrEmpty(fabricanteMarca) ? "ND" : fabricanteMarca));
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Série do cilindro:", string.IsNullOrEmpty(numeroSerie) ? "ND" : numeroSerie));
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Capacidade do cilindro:", string.IsNullOrEmpty(capacidade) ? "ND" : capacidade));
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Fabricação do cilindro mês/ano:", string.IsNullOrEmpty(fabricacao) ? "ND" : fabricacao));
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Data da última requalificação do cilindro:", string.IsNullOrEmpty(ultimaRequalificacao) ? "ND" : ultimaRequalificacao));
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Data da próxima requalificação do cilindro:", string.IsNullOrEmpty(proximaRequalificacao) ? "ND" : proximaRequalificacao));
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Nº do certificado do cilindro:", string.IsNullOrEmpty(certificacao) ? "ND" : certificacao));
                    }
                }
            }
			else
			{
                // Generic path: one row per specific-data record of the service, labelled with the
                // SERPRO specific-data description. Empty values print "ND".
                _dadosEspecificosList = new List<DadoEspecificoChildInfo>();
                var dadosEspecificos = DadoEspecificoViewListInfo.GetByServicoId(servicoInstance.Id);
                if (dadosEspecificos != null && dadosEspecificos.Count > 0)
                {
                    foreach (DadoEspecificoViewChildInfo item in dadosEspecificos)
                    {
                        // Makes one lookup per record, so the number of data calls grows with the
                        // number of records.
                        var dadosEspecificosSerpro = DadoEspecificoSerpro.Get(item.DadosEspecificosId);
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo(dadosEspecificosSerpro.Descricao, string.IsNullOrEmpty(item.valor) ? "ND" : item.valor));
                    }
                }
            }

            // Runs after whichever branch above ran, whenever a selected scope code is in the
            // noise set. That set shares every code with the gas set except one.
            if (ValidaEmissaoRuidos(codigosEscopos))
            {
                EmissaoRuidoViewListInfo emissaoRuidos = EmissaoRuidoViewListInfo.GetByServicoId(servicoInstance.Id);

                if (emissaoRuidos != null && emissaoRuidos.Count > 0)
                {
                    string valores = string.Empty;

                    // A single exhaust shows only the first measurement, and any other count,
                    // including zero, shows two. A zero measurement prints "N/A".
                    if (emissaoRuidos[0].NumeroEscapamentos == 1)
                    {
                        valores = string.Format("Escapamento1: {0}", emissaoRuidos[0].MedicaoEscapamento1 == decimal.Zero ? "N/A" : emissaoRuidos[0].MedicaoEscapamento1.ToString());
                    }
                    else
                    {
                        valores = string.Format("Escapamento1: {0} / Escapamento2: {1}", emissaoRuidos[0].MedicaoEscapamento1 == decimal.Zero ? "N/A" : emissaoRuidos[0].MedicaoEscapamento1.ToString(), emissaoRuidos[0].MedicaoEscapamento2 == decimal.Zero ? "N/A" : emissaoRuidos[0].MedicaoEscapamento2.ToString());
                    }

                    // Both formats always produce labelled text, so the row is added whenever a
                    // noise record exists.
                    if (valores != string.Empty)
                    {
                        _dadosEspecificosList.Add(new DadoEspecificoChildInfo("Os valores dos resultados obtidos no ensaio de emissões de ruído:", valores));
                    }
                }
            }

            // Uses the first mechanized row only. Without rows every value stays zero and the
            // properties show zero percentages.
            InspecaoMecanizadaViewListInfo inspecaoMecanizada = InspecaoMecanizadaViewListInfo.ObterPorServicoId(servicoInstance.Id);
            if (inspecaoMecanizada != null && inspecaoMecanizada.Count > 0)
            {
                _numeroEixos = inspecaoMecanizada[0].NumeroEixos;

                _desequilibrioEixo1 = inspecaoMecanizada[0].DesequilibrioEixo1;
                _desequilibrioEixo2 = inspecaoMecanizada[0].DesequilibrioEixo2;
                _desequilibrioEixo3 = inspecaoMecanizada[0].DesequilibrioEixo3;
                _desequilibrioEixo4 = inspecaoMecanizada[0].DesequilibrioEixo4;
                _desequilibrioEixo5 = inspecaoMecanizada[0].DesequilibrioEixo5;

                _eficienciaTotalFrenagem = inspecaoMecanizada[0].EficienciaTotalFrenagem;

                _eficiencia = inspecaoMecanizada[0].Eficiencia;

                _desalinhamentoEixo1 = inspecaoMecanizada[0].DesalinhamentoEixo1;
                _desalinhamentoEixo2 = inspecaoMecanizada[0].DesalinhamentoEixo2;

                _desequilibrioEixoDianteiro = inspecaoMecanizada[0].DesequilibrioEixoDianteiro;
                _desequilibrioEixoTraseiro = inspecaoMecanizada[0].DesequilibrioEixoTraseiro;
                _eficienciaFrenagemEixo1 = inspecaoMecanizada[0].EficienciaFrenagemEixo1;
                _eficienciaFrenagemEixo2 = inspecaoMecanizada[0].EficienciaFrenagemEixo2;
                _eficienciaFrenagemEixo3 = inspecaoMecanizada[0].EficienciaFrenagemEixo3;
                _eficienciaFrenagemEixo4 = inspecaoMecanizada[0].EficienciaFrenagemEixo4;
                _eficienciaFrenagemEixo5 = inspecaoMecanizada[0].EficienciaFrenagemEixo5;
            }
            
            AutorizacaoPreviaSerproViewListInfo autorizacoes;
            // Loaded last because a failed lookup returns from the constructor. Everything above
            // is already set by then, and only DadosAutorizacoes stays empty.
            if (!AutorizacaoPreviaSerproViewListInfo.TryGetByServicoId(servicoInstance.Id, false, out autorizacoes).Sucesso)
            {
                return;
            }

            foreach (AutorizacaoPreviaSerproViewChildInfo autorizacao in autorizacoes)
            {
                DadoAutorizacao autorizacaoCsv = new DadoAutorizacao();
                autorizacaoCsv.AutorizacaoNumero = autorizacao.NumeroAutorizacao;
                autorizacaoCsv.AutorizacaoDescricao = autorizacao.AlteracaoDescricao;
                autorizacaoCsv.ResponsavelIdentificacao = autorizacao.ResponsavelIdentificacao;
                autorizacaoCsv.ResponsavelNome = autorizacao.ResponsavelNome;
                // The alteration type is turned into display text by a helper, and the raw code is
                // kept in AlteracaoCodigo.
                autorizacaoCsv.TipoAlteracao = EscopoMELMELINSerproViewListInfo.RecuperarAlteracaoTipoCodigoString(autorizacao.TipoAlteracaoCodigo);
                autorizacaoCsv.AlteracaoCodigo = autorizacao.TipoAlteracaoCodigo;
                autorizacaoCsv.Observacoes = autorizacao.Observacoes;
                _dadosAutorizacoes.Add(autorizacaoCsv);
            }
        }
        
        #endregion

        #region Validação Auxiliar

        /// <summary>
        /// An empty string becomes "N/I". Null, whitespace and any other value are returned
        /// unchanged.
        /// </summary>
        public string Verificar(string valor)
        {
            if (valor == string.Empty)
            {
                return "N/I";
            }

            return valor;
        }

        /// <summary>
        /// Zero becomes "N/E", and other values are left-padded with zeros to digitos. (42, 5)
        /// gives "00042", and (123456, 3) stays "123456" because PadLeft never truncates.
        /// </summary>
        public string Verificar(int valor, int digitos)
        {
            if (valor == 0)
            {
                return "N/E";
            }

            return valor.ToString().PadLeft(digitos, '0');
        }

        /// <summary>
        /// Returns true as soon as any selected scope code is in the fixed noise list. An empty
        /// list returns false without scanning.
        /// </summary>
        private bool ValidaEmissaoRuidos(List<long> codigosEscopos)
        {
            List<long> listaEscopo = new List<long> { 1001, 1002, 1005, 1007, 1025, 1039 };
            if (codigosEscopos.Count > 0)
            {
                for (int index = 0; index < codigosEscopos.Count; index++)
                {
                    if (listaEscopo.Contains(codigosEscopos[index]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same scan against the gas list, which has one extra code. That code alone enables the
        /// gas branch without the noise row.
        /// </summary>
        private bool ValidaAnaliseGases(List<long> codigosEscopos)
        {
            List<long> listaEscopo = new List<long> { 1001, 1002, 1005, 1007, 1025, 1039, 1079 };
            if (codigosEscopos.Count > 0)
            {
                for (int index = 0; index < codigosEscopos.Count; index++)
                {
                    if (listaEscopo.Contains(codigosEscopos[index]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
