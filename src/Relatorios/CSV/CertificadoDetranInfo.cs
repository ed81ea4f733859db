/*
 * Gathers, from a service and its inspection, everything shown on a vehicle inspection certificate
 * or, for a failed vehicle, on a non-conformity document, and turns it into ready-to-print strings
 * held by a read-only CSLA object. The loading constructor does all the work in one pass: it reads
 * the process photos and inspector, the owner contact, the previous and current vehicle
 * characteristics, the invoice number, the observations, the recorded non-conformities, the first
 * mechanized inspection reading and the organizational unit data. The Incluir methods flatten the
 * non-conformities into an ordered table of group, subgroup and item rows, kept in the shared
 * csvNaoConformidadeList field, and only the item rows are then joined into GruposReprovados.
 * Empty texts are replaced by placeholders through Verificar, and GetDataSetRepresentation exposes
 * the result as a DataSet whose schema SaveXmlSchema can write to a file.
 */
using System;
using Csla;
using OtimizaCsla.Data;
using PrincipalLibrary.Contatos;
using SIV.Library.Observacoes;
using SIV.Library.SERPRO;
using SIV.Library.SERPRO.Defeitos;
using SIV.Library.Servicos;
using SIV.Library.Inspecoes;
using SIV.Library.Caracteristicas;
using SIV.Library.NotasFiscais;
using SIV.Library.Relatorios.CSV;
using SIV.Library.Fotos;
using SIV.Library.Processos;
using SIV.Library.Relatorios;
using System.Collections.Generic;
using SIV.Library.Tabelas;
using SIV.Library.Tabelas.TabelaNaoConformidades;
using SIV.Library.NaoConformidades;
using SIV.Library.InspecoesMecanizadas;

namespace SIV.Library.Relatorios.CSV
{
    /// <summary>
    /// Serializable because CSLA business objects must be; every field is set once by one of the
    /// two private constructors and read through getters, and CampoDescricaoDataValidadeCsv is the
    /// only property with a setter.
    /// </summary>
    [Serializable()]
    public class CertificadoDetranInfo : ReadOnlyBase<CertificadoDetranInfo>
    {
        #region Business Properties

        /// <summary>
        /// Built from the document number: "Certificado N°. n" for an approved vehicle or
        /// "DOCUMENTO DE NÃO CONFORMIDADE N°. n" for a failed one; stays empty on an instance from
        /// New().
        /// </summary>
        private string _tituloDocumento = string.Empty;
        public string TituloDocumento
        {
            get { return _tituloDocumento; }
        }

        /// <summary>
        /// Shorter footer form of the title: "Doc. N°. n" when the vehicle failed, "Certificado N°.
        /// n" otherwise.
        /// </summary>
        private string _tituloRodape = string.Empty;
        public string TituloRodape
        {
            get { return _tituloRodape; }
        }

        private string _melmelinUf = string.Empty;
        public string MelmelinUf
        {
            get { return _melmelinUf; }
        }
        
        /// <summary>
        /// Starts true and the loading constructor sets it true again; nothing in this class sets
        /// it false, so IsServicoDravolin reports true.
        /// </summary>
        private bool _isServicoDravolin = true;

        private bool _impressaoSegundaVia;

        private bool _contemDadosEspecificos;
        public bool ContemDadosEspecificos
        {
            get { return _contemDadosEspecificos; }
        }

        public bool IsServicoDravolin
        {
            get { return _isServicoDravolin; }
        }
        
        /// <summary>
        /// Formatted certificate number of the inspection; it feeds both titles and is also the
        /// object's identity through GetIdValue.
        /// </summary>
        private string _documentoNumero = string.Empty;
        public string DocumentoNumero
        {
            get { return _documentoNumero; }
        }

        private string _tipoCsv = string.Empty;
        public string TipoCsv
        {
            get { return _tipoCsv; }
        }

        /// <summary>
        /// True only when the inspection's vehicle situation is Reprovado; it picks which title
        /// texts are built.
        /// </summary>
        private bool _reprovado;
        public bool Reprovado
        {
            get { return _reprovado; }
        }

        /// <summary>
        /// True when the inspection refers to a replaced inspection, that is when
        /// InspecaoSubstituidaId is greater than zero.
        /// </summary>
        private bool _csvCorrigido;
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
        /// The only writable property; nothing in this class assigns it, so it stays empty unless a
        /// caller sets it before the data set is built.
        /// </summary>
        private string _campoDescricaoDataValidadeCsv = string.Empty;
        public string CampoDescricaoDataValidadeCsv
        {
            get { return _campoDescricaoDataValidadeCsv; }
            set { _campoDescricaoDataValidadeCsv = value; }
        }

        /// <summary>
        /// Each owner field is the matching contact value passed through Verificar, so an empty
        /// value shows as N/I.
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
        /// These fields describe the characteristic loaded from the service's previous
        /// characteristic id; most go through Verificar, but the power/displacement pair, the
        /// weights in tonnes and the manufacture/model year pair are built from numbers and never
        /// show N/I.
        /// </summary>
        private string _originaisEspecieTipo = string.Empty;
        public string OriginaisEspecieTipo
        {
            get { return _originaisEspecieTipo; }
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

        private string _originaisPotCil = string.Empty;
        public string OriginaisPotCil
        {
            get { return _originaisPotCil; }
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

        private string _originaisAnoFabricacaoModelo = string.Empty;
        public string OriginaisAnoFabricacaoModelo
        {
            get { return _originaisAnoFabricacaoModelo; }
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

        private string _originaisEspecie = string.Empty;
        public string OriginaisEspecie
        {
            get { return _originaisEspecie; }
        }

        private string _originaisTipoVeiculo = string.Empty;
        public string OriginaisTipoVeiculo
        {
            get { return _originaisTipoVeiculo; }
        }

        private string _originaisAnoModelo = string.Empty;
        public string OriginaisAnoModelo
        {
            get { return _originaisAnoModelo; }
        }

        private string _originaisAnoFabricacao = string.Empty;
        public string OriginaisAnoFabricacao
        {
            get { return _originaisAnoFabricacao; }
        }

        private string _originaisCilindrada = string.Empty;
        public string OriginaisCilindrada
        {
            get { return _originaisCilindrada; }
        }

        private string _originaisPotencia = string.Empty;
        public string OriginaisPotencia
        {
            get { return _originaisPotencia; }
        }

        private string _originaisNumeroEixo = string.Empty;
        public string OriginaisNumeroEixo
        {
            get { return _originaisNumeroEixo; }
        }

        /// <summary>
        /// These fields mirror the previous-characteristic ones for the current characteristic,
        /// plus length; the axle count is kept only for the previous one.
        /// </summary>
        private string _atuaisEspecieTipo = string.Empty;
        public string AtuaisEspecieTipo
        {
            get { return _atuaisEspecieTipo; }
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

        private string _atuaisPotCil = string.Empty;
        public string AtuaisPotCil
        {
            get { return _atuaisPotCil; }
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

        private string _atuaisAnoFabricacaoModelo = string.Empty;
        public string AtuaisAnoFabricacaoModelo
        {
            get { return _atuaisAnoFabricacaoModelo; }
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
        private string _atuaisComprimento = string.Empty;
        public string AtuaisComprimento
        {
            get { return _atuaisComprimento; }
        }

        private string _atuaisEspecie = string.Empty;
        public string AtuaisEspecie
        {
            get { return _atuaisEspecie; }
        }

        private string _atuaisTipoVeiculo = string.Empty;
        public string AtuaisTipoVeiculo
        {
            get { return _atuaisTipoVeiculo; }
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

        private string _atuaisCilindrada = string.Empty;
        public string AtuaisCilindrada
        {
            get { return _atuaisCilindrada; }
        }

        private string _atuaisPotencia = string.Empty;
        public string AtuaisPotencia
        {
            get { return _atuaisPotencia; }
        }

        /// <summary>
        /// Text taken as provided by the photo or the process, with no reformatting here, unlike
        /// DataEmissao.
        /// </summary>
        private string _dataInspecao = string.Empty;
        public string DataInspecao
        {
            get { return _dataInspecao; }
        }

        private string _dataEmissao = string.Empty;
        public string DataEmissao
        {
            get { return _dataEmissao; }
        }

        /// <summary>
        /// The loading constructor sets this to N/A in every case.
        /// </summary>
        private string _dataValidade = string.Empty;
        public string DataValidade
        {
            get { return _dataValidade; }
        }

        /// <summary>
        /// Last invoice number for the service, falling back to an NFS-e or RPS number, and N/I
        /// when none is found.
        /// </summary>
        private string _numeroNF = string.Empty;
        public string NumeroNF
        {
            get { return _numeroNF; }
        }

        /// <summary>
        /// Raw image bytes of the process photo at the front position; stays null when no such
        /// photo is found.
        /// </summary>
        private byte[] _fotoDianteira;
        public byte[] FotoDianteira
        {
            get { return _fotoDianteira; }
        }

        private byte[] _fotoTraseira;
        public byte[] FotoTraseira
        {
            get { return _fotoTraseira; }
        }

        private byte[] _fotoPanoramica;
        public byte[] FotoPanoramica
        {
            get { return _fotoPanoramica; }
        }

        /// <summary>
        /// Observation descriptions joined by line breaks and capped at 500 characters.
        /// </summary>
        private string _observacoes = string.Empty;
        public string Observacoes
        {
            get { return _observacoes; }
        }

        private string _escoposSelecionados = string.Empty;
        public string EscoposSelecionados
        {
            get { return _escoposSelecionados; }
        }

        /// <summary>
        /// One line per non-conformity item, as code, two spaces and description, with the defect
        /// appended after " - " when present; group and subgroup rows never appear here.
        /// </summary>
        private string _gruposReprovados = string.Empty;
        public string GruposReprovados
        {
            get { return _gruposReprovados; }
        }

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

        private SIV.Library.SERPRO.Defeitos.DefeitoList _naoConformidades = DefeitoList.New();
        public DefeitoList NaoConformidades
        {
            get { return _naoConformidades; }
        }

        private List<DadoEspecificoChildInfo> _dadosEspecificosList = new List<DadoEspecificoChildInfo>();
        public List<DadoEspecificoChildInfo> DadosEspecificosList
        {
            get { return _dadosEspecificosList; }
        }

        /// <summary>
        /// Axle count from the first mechanized reading; zero when there is none.
        /// </summary>
        private int _numeroEixos;
        public int NumeroEixos
        {
            get { return _numeroEixos; }
        }

        /// <summary>
        /// Uses the decimal's own ToString, so the digits follow the value's stored scale and the
        /// current culture; a reading of 12.5 prints as 12.5%, and an instance with no mechanized
        /// reading prints 0%.
        /// </summary>
        private decimal _desequilibrioEixo1;
        public string DesequilibrioEixo1
        {
            get { return _desequilibrioEixo1.ToString() + "%"; }
        }
        private decimal _desequilibrioEixo2;
        public string DesequilibrioEixo2
        {
            get { return _desequilibrioEixo2.ToString() + "%"; }
        }
        private decimal _desequilibrioEixo3;
        public string DesequilibrioEixo3
        {
            get { return _desequilibrioEixo3.ToString() + "%"; }
        }
        private decimal _desequilibrioEixo4;
        public string DesequilibrioEixo4
        {
            get { return _desequilibrioEixo4.ToString() + "%"; }
        }
        private decimal _desequilibrioEixo5;
        public string DesequilibrioEixo5
        {
            get { return _desequilibrioEixo5.ToString() + "%"; }
        }
        /// <summary>
        /// Total braking efficiency and overall efficiency use the same unscaled formatting as the
        /// axle imbalances.
        /// </summary>
        private decimal _eficienciaTotalFrenagem;
        public string EficienciaTotalFrenagem
        {
            get { return _eficienciaTotalFrenagem.ToString() + "%"; }
        }
        private decimal _eficiencia;
        public string Eficiencia
        {
            get { return _eficiencia.ToString() + "%"; }
        }
        /// <summary>
        /// Same formatting as the imbalance values but with mm/m as the unit, e.g. 1.2 prints as
        /// 1.2mm/m.
        /// </summary>
        private decimal _desalinhamentoEixo1;
        public string DesalinhamentoEixo1
        {
            get { return _desalinhamentoEixo1.ToString() + "mm/m"; }
        }
        private decimal _desalinhamentoEixo2;
        public string DesalinhamentoEixo2
        {
            get { return _desalinhamentoEixo2.ToString() + "mm/m"; }
        }
        /// <summary>
        /// Returns N/A instead of the reading when the current gross total weight text parses to
        /// more than 3.5. That text is stored with two decimals and a " t" suffix, so the suffix is
        /// stripped before parsing with the current culture: "4.20 t" gives 4.2 and yields N/A,
        /// while "3.50 t" gives 3.5 and yields the percentage. An empty or unparsable weight falls
        /// through to the percentage.
        /// </summary>
        private decimal _desequilibrioEixoDianteiro;
        public string DesequilibrioEixoDianteiro
        {
            get
            {
                //Verifica se caracteristica atual existe e foi preenchida
                if (!string.IsNullOrEmpty(_atuaisPbt))
                {
                    double pbt = 0;
                    //Verificar se é possivel converter o pbt para um numero
                    if(double.TryParse(_atuaisPbt.Replace(" t", string.Empty), out pbt) &&  pbt > 3.5)
                    {
                        return "N/A";
                    }
                }

                return _desequilibrioEixoDianteiro.ToString() + "%";
            }
        }
        /// <summary>
        /// Applies the same weight rule as the front-axle imbalance: above 3.5 gives N/A, otherwise
        /// the reading with %.
        /// </summary>
        private decimal _desequilibrioEixoTraseiro;
        public string DesequilibrioEixoTraseiro
        {
            get
            {
                //Verifica se caracteristica atual existe e foi preenchida
                if (!string.IsNullOrEmpty(_atuaisPbt))
                {
                    double pbt = 0;
                    //Verificar se é possivel converter o pbt para um numero
                    if (double.TryParse(_atuaisPbt.Replace(" t", string.Empty), out pbt) && pbt > 3.5)
                    {
                        return "N/A";
                    }
                }

                return _desequilibrioEixoTraseiro.ToString() + "%";
            }
        }
        /// <summary>
        /// Fixed two-decimal format, unlike the other percentages: 87.456 prints as 87.46% and 0 as
        /// 0.00%.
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

        /// <summary>
        /// XmlIgnore keeps this list out of XmlSerializer output; it still goes into the DataSet
        /// built by GetDataSetRepresentation.
        /// </summary>
        private DadoEspecificoListInfo _dadosEspecificos;
        [System.Xml.Serialization.XmlIgnore()]
        public DadoEspecificoListInfo DadosEspecificos
        {
            get { return _dadosEspecificos; }
        }                
        #endregion

        /// <summary>
        /// Used by New(): all texts stay empty, readings stay zero and only an empty specific-data
        /// list is created, so DesequilibrioEixoDianteiro and the other readings print zero values.
        /// </summary>
        private CertificadoDetranInfo()
        {
            _dadosEspecificos = DadoEspecificoListInfo.New();
        }
        /// <summary>
        /// Loads every field in one pass, where some steps depend on earlier ones: the document
        /// number must be set before the titles, csvNaoConformidadeList must exist before
        /// IncluirItemNaoConformidade runs, and the trailing break of GruposReprovados is removed
        /// only after every item line is appended.
        /// </summary>
        private CertificadoDetranInfo(bool impressaoSegundaVia, Servico servicoInstance, Inspecao inspecaoInstance)
        {
            _impressaoSegundaVia = impressaoSegundaVia;
            _isServicoDravolin = true;            
            
            _documentoNumero = inspecaoInstance.CertificadoNumeroFormatado;
            Inspecao inspecao = inspecaoInstance;
            #region [DATA INSPEÇÃO]
            #region [FOTO DIANTEIRA]
            try
            {
                Processo _processo = null;
                _processo = Processo.GetProcesso(inspecaoInstance.ProcessoId);
                FotoInfo _foto = null;
                // A missing process jumps to the catch below and leaves no photo, inspector or
                // emission date; any other error is passed on to the caller.
                _foto = FotoInfo.GetFotoInfo(_processo.Id, FotosLocalizacao.Dianteira);
                if (_foto != null)
                {
                    _fotoDianteira = _foto.Imagem;
                    _dataInspecao = _foto.InclusaoDataHoraString;
                }
                //Foto diantera                
                if (_foto != null)
                {
                    _fotoDianteira = _foto.Imagem;
                }
                _foto = FotoInfo.GetFotoInfo(_processo.Id, FotosLocalizacao.Traseira);
                if (_foto != null)
                {
                    _fotoTraseira = _foto.Imagem;
                }
                _foto = FotoInfo.GetFotoInfo(_processo.Id, FotosLocalizacao.Panoramica);
                if (_foto != null)
                {
                    _fotoPanoramica = _foto.Imagem;
                }

                //Inspetor Nome
                _inspetorNome = _processo.ConfirmadoNome;
                _inspetorCrea = _processo.ConfirmadoCrea;
                // This overwrites the date taken from the front photo, so the process opening date
                // wins whenever the process loads. An error in this block is passed on to the
                // caller, so the photo date alone never reaches the print.
                _dataInspecao = _processo.AberturaDataHoraString;
                // Keeps only the date part, in day/month/four-digit-year order; the slash in a
                // custom format is the current culture's date separator.
                _dataEmissao = inspecaoInstance.InspecaoEmissaoDataHora.Date.ToString("dd/MM/yyyy");
            }
            catch (DataPortalException ex)
            {
                if (!(ex.BusinessException is RowNotFoundException))
                    throw;
            }
            #endregion
            #endregion
            // A positive replaced-inspection id marks this document as a correction of an earlier
            // one.
            _csvCorrigido = inspecaoInstance.InspecaoSubstituidaId > 0;
            
            // The responsible fields come from the inspection's confirmation, while the inspector
            // fields above come from the process confirmation.
            _responsavelNome = inspecao.ConfirmadoNome;
            _responsavelCrea = inspecao.ConfirmadoCrea;
            
            //Data Validade
            _dataValidade = "N/A";

            // The MELMELIN state, organization name and CNPJ all come from the shared organizational
            // unit instance, not from the service.
            _melmelinUf = UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.UF;

            // Certificate type text supplied by the service.
            _tipoCsv = servicoInstance.CertificadoTipoString;
            _reprovado = inspecaoInstance.SituacaoVeiculo == SituacaoVeiculoInspecao.Reprovado;
            // The two title variants differ only in their prefix; both end with the same document
            // number.
            if (_reprovado)
            {
                _tituloRodape = string.Format("Doc. N°. {0}", _documentoNumero);
                // The field starts empty, so += here acts as a plain assignment.
                _tituloDocumento += string.Format("DOCUMENTO DE NÃO CONFORMIDADE N°. {0}", _documentoNumero);
                
            }
            else
            {
                _tituloRodape = string.Format("Certificado N°. {0}", _documentoNumero);
                _tituloDocumento += string.Format("Certificado N°. {0}", _documentoNumero);
            }

            #region Contato do Proprietario
            // The owner contact is read by id and used directly, so the owner must exist; each
            // text goes through Verificar, so blanks print as N/I.
            Contato _contato = Contato.Get(servicoInstance.ProprietarioId);
            _proprietarioNome = Verificar(_contato.NomeRazaoSocial);
            _proprietarioCpfCnpj = Verificar(_contato.CpfCnpj);
            _proprietarioEndereco = Verificar(_contato.EnderecoCompleto);
            _proprietarioMunicipio = Verificar(_contato.Municipio);
            _proprietarioUf = Verificar(_contato.UF);
            _proprietarioCep = Verificar(_contato.Cep);
            _proprietarioTelefoneFaxEmail = Verificar(_contato.TelefoneFaxEmail);
            #endregion

            #region Caracteristica Anterior
            SIV.Library.Caracteristicas.Caracteristica _originalCaracteristica;
            // _isServicoDravolin is always true at this point, so the previous characteristic
            // always comes from CaracteristicaAnteriorId and never from the CRLV one.
            _originalCaracteristica = Caracteristica.GetCaracteristica(
                (_isServicoDravolin) ? servicoInstance.CaracteristicaAnteriorId : servicoInstance.CaracteristicaCrlvId
                );
            // Joins the trimmed species and type with a slash and then drops the final slash:
            // species X and type Y give "X/Y", only X gives "X", and both blank give an empty text
            // that Verificar turns into N/I.
            _originaisEspecieTipo = string.Empty;
            if (_originalCaracteristica.EspecieVeiculo.Trim() != string.Empty)
            {
                _originaisEspecieTipo += _originalCaracteristica.EspecieVeiculo.Trim() + "/";
            }
            if (_originalCaracteristica.TipoVeiculo.Trim() != string.Empty)
            {
                _originaisEspecieTipo += _originalCaracteristica.TipoVeiculo.Trim() + "/";
            }
            if (_originaisEspecieTipo.Length > 0)
            {
                _originaisEspecieTipo = _originaisEspecieTipo.Remove(
                    _originaisEspecieTipo.Length - 1, 1);
            }
            _originaisEspecieTipo = Verificar(_originaisEspecieTipo);

            _originaisMarcaModeloVersao = Verificar(_originalCaracteristica.MarcaModelo);
            _originaisPlaca = Verificar(_originalCaracteristica.Placa);
            // Power and displacement are joined without Verificar, so zeros print as "0/0".
            _originaisPotCil = _originalCaracteristica.Potencia.ToString() + "/" + _originalCaracteristica.Cilindradas.ToString();
            _originaisCor = Verificar(_originalCaracteristica.Cor);
            _originaisCombustivel = Verificar(_originalCaracteristica.Combustivel);
            _originaisCapPassageiros = Verificar(_originalCaracteristica.CapacidadePassageiros.ToString());
            // Weights use two decimals and a " t" suffix, e.g. 1.5 becomes "1.50 t"; the decimal
            // separator follows the current culture.
            _originaisCapCarga = _originalCaracteristica.CapacidadeCarga.ToString("0.00") + " t";
            _originaisTara = _originalCaracteristica.Tara.ToString("0.00") + " t";
            _originaisPbt = _originalCaracteristica.Pbt.ToString("0.00") + " t";
            _originaisCmt = _originalCaracteristica.Cmt.ToString("0.00") + " t";
            // Built from the numeric years, while the separate year fields below use the
            // characteristic's own year strings.
            _originaisAnoFabricacaoModelo = _originalCaracteristica.AnoFabricacao.ToString() + "/" + _originalCaracteristica.AnoModelo.ToString();
            _originaisCarrocaria = Verificar(_originalCaracteristica.Carrocaria);
            _originaisChassi = Verificar(_originalCaracteristica.Chassi);
            // The REM suffix is added only when the raw chassis is non-empty and marked as
            // remarked, so an N/I chassis never gets it; the suffix follows with no space, e.g.
            // "ABC" becomes "ABCREM".
            if (_originalCaracteristica.Chassi != string.Empty && _originalCaracteristica.ChassiTipoRemarcacao == (int)SIV.Library.Caracteristicas.TipoRemarcacaoChassi.SIM)
            {
                _originaisChassi += "REM";
            }

            _originaisUf = Verificar(_originalCaracteristica.Uf);
            
            _originaisEspecie = Verificar(_originalCaracteristica.EspecieVeiculo);
            _originaisTipoVeiculo = Verificar(_originalCaracteristica.TipoVeiculo);
            _originaisAnoFabricacao = Verificar(_originalCaracteristica.AnoFabricacaoString);
            _originaisAnoModelo = Verificar(_originalCaracteristica.AnoModeloString);
            _originaisCilindrada = Verificar(_originalCaracteristica.Cilindradas.ToString());
            _originaisPotencia = Verificar(_originalCaracteristica.Potencia.ToString());
            // The axle count is kept only for the previous characteristic.
            _originaisNumeroEixo = Verificar(_originalCaracteristica.NumeroEixos.ToString());
            #endregion

            #region Caracteristica Atual
            SIV.Library.Caracteristicas.Caracteristica _caracteristica;
            // The current characteristic is loaded from CaracteristicaAtualId and formatted with
            // the same rules as the previous one.
            _caracteristica = Caracteristica.GetCaracteristica(servicoInstance.CaracteristicaAtualId);
            _atuaisEspecieTipo = string.Empty;
            if (_caracteristica.EspecieVeiculo.Trim() != string.Empty)
            {
                _atuaisEspecieTipo += _caracteristica.EspecieVeiculo.Trim() + "/";
            }
            if (_caracteristica.TipoVeiculo.Trim() != string.Empty)
            {
                _atuaisEspecieTipo += _caracteristica.TipoVeiculo.Trim() + "/";
            }
            if (_atuaisEspecieTipo.Length > 0)
            {
                _atuaisEspecieTipo = _atuaisEspecieTipo.Remove(
                    _atuaisEspecieTipo.Length - 1, 1);
            }
            _atuaisEspecieTipo = Verificar(_atuaisEspecieTipo);

            _atuaisMarcaModeloVersao = Verificar(_caracteristica.MarcaModelo);
            _atuaisPlaca = Verificar(_caracteristica.Placa);
            _atuaisPotCil = _caracteristica.Potencia.ToString() + "/" + _caracteristica.Cilindradas.ToString();
            _atuaisCor = Verificar(_caracteristica.Cor);
            _atuaisCombustivel = Verificar(_caracteristica.Combustivel);
            _atuaisCapPassageiros = Verificar(_caracteristica.CapacidadePassageiros.ToString());
            _atuaisCapCarga = _caracteristica.CapacidadeCarga.ToString("0.00") + " t";
            _atuaisTara = _caracteristica.Tara.ToString("0.00") + " t";
            // This text is parsed back by DesequilibrioEixoDianteiro and
            // DesequilibrioEixoTraseiro, so changing its format here changes when they print N/A.
            _atuaisPbt = _caracteristica.Pbt.ToString("0.00") + " t";
            _atuaisCmt = _caracteristica.Cmt.ToString("0.00") + " t";
            _atuaisAnoFabricacaoModelo = _caracteristica.AnoFabricacao.ToString() + "/" + _caracteristica.AnoModelo.ToString();
            _atuaisCarrocaria = Verificar(_caracteristica.Carrocaria);
            _atuaisChassi = Verificar(_caracteristica.Chassi);
            if (_caracteristica.Chassi != string.Empty && _caracteristica.ChassiTipoRemarcacao == (int)SIV.Library.Caracteristicas.TipoRemarcacaoChassi.SIM)
            {
                _atuaisChassi += "REM";
            }
            _atuaisUf = Verificar(_caracteristica.Uf);
            // Length uses three fixed decimals, e.g. 4.5 becomes "4.500".
            _atuaisComprimento = Verificar(_caracteristica.Comprimento.ToString("F3"));
            _atuaisEspecie = Verificar(_caracteristica.EspecieVeiculo);
            _atuaisTipoVeiculo = Verificar(_caracteristica.TipoVeiculo);
            _atuaisAnoFabricacao = Verificar(_caracteristica.AnoFabricacaoString);
            _atuaisAnoModelo = Verificar(_caracteristica.AnoModeloString);
            _atuaisCilindrada = Verificar(_caracteristica.Cilindradas.ToString());
            _atuaisPotencia = Verificar(_caracteristica.Potencia.ToString());

            #endregion

            // First source for the invoice number; an empty result triggers the NFS-e fallback
            // below.
            _numeroNF = NotaFiscalInfo.ObterUltimoNumero(servicoInstance.Id);

            FiscalLibrary.NotaFiscal.Nfse nfse;
            // The fallback runs only when no invoice number was found, the service has an NFS-e id
            // and TryGet reports success; otherwise the number stays empty and becomes N/I.
            if (_numeroNF == string.Empty && 
                servicoInstance.NfseId != Guid.Empty && 
                FiscalLibrary.NotaFiscal.Nfse.TryGet(servicoInstance.NfseId, out nfse).Sucesso == true)
            {
                // An NFS-e number that is empty or longer than 10 characters is replaced by the
                // RPS number; a 15-character number prints the RPS number, while a 6-character one
                // prints itself.
                if (nfse.NfseNumero == string.Empty || nfse.NfseNumero.Length > 10)
                {
                    _numeroNF = nfse.RpsNumero.ToString();
                }
                else
                {
                    _numeroNF = nfse.NfseNumero;
                }
            }

            _numeroNF = Verificar(_numeroNF);
                        
            // Every observation ends with "\r\n", the last one included; two observations "A" and
            // "B" give "A\r\nB\r\n".
            foreach (ObservacaoChild _observacao in ObservacaoList.Get(servicoInstance.Id))
            {
                _observacoes += _observacao.Descricao + "\r\n";
            }
            // Caps the joined text at its first 500 characters.
            if (_observacoes.Length > 500)
            {
                _observacoes = _observacoes.Substring(0, 500);
            }
            // Removes the last two characters, which for the example above leaves "A\r\nB"; an
            // empty text is left untouched.
            if (_observacoes.Length > 0)
            {
                _observacoes = _observacoes.Remove(
                    _observacoes.Length - 2, 2);
            }

            //Buscando não conformidades registradas na inspeção
            naoConformidadeList = NaoConformidadeList.Get(inspecaoInstance.Id);
            // With no non-conformities the table is never created and GruposReprovados stays
            // empty.
            if (naoConformidadeList.Count > 0)
            {
                //Listando não conformidades da forma correta

                //inicializando csvNaoConformidadeList
                csvNaoConformidadeList = NaoConformidadeTabelaList.New();

                // Each non-conformity adds its group row and its subgroup row the first time their
                // codes appear, then always its own item row, so the table stays ordered as group,
                // subgroup, item.
                foreach (NaoConformidadeChild naoConformidade in naoConformidadeList)
                {
                    //Pesquisando e preenchendo csvNaoConformidadeList
                    IncluirItemNaoConformidade(naoConformidade);
                }

                //Construindo a propriedade 'GruposReprovados' a partir de csvNaoConformidadeList
                foreach (NaoConformidadeTabelaChild naoConf in csvNaoConformidadeList)
                {
                    //Testando se é um grupo de inspeção.
                    if (naoConf.GrupoInspecao == false && naoConf.ItemDeAgrupamento == false)
                    {
                        //mostrar grupo e item juntos
                        if (string.IsNullOrEmpty(naoConf.Defeito))
                        {
                            // Only item rows reach this point: group rows have both flags true and
                            // subgroup rows have GrupoInspecao true, so neither passes the test
                            // above.
                            _gruposReprovados += naoConf.Codigo + "  " + naoConf.Descricao + "\r\n";
                        }
                        else
                        {
                            // With a defect text the line becomes "code  description - defect".
                            _gruposReprovados += naoConf.Codigo + "  " + naoConf.Descricao + " - " + naoConf.Defeito + "\r\n";
                        }
                    }
                }
            }



            #region Dados Obtidos da Tabela InspecaoMecnizada

            // Mechanized readings for the service; only the first entry is used, and with a null
            // or empty list every reading keeps its zero default.
            var lista = InspecaoMecanizadaViewListInfo.ObterPorServicoId(servicoInstance.Id);

            if (lista != null && lista.Count > 0)
            {
                _numeroEixos = lista[0].NumeroEixos;
                _desequilibrioEixo1 = lista[0].DesequilibrioEixo1;
                _desequilibrioEixo2 = lista[0].DesequilibrioEixo2;
                _desequilibrioEixo3 = lista[0].DesequilibrioEixo3;
                _desequilibrioEixo4 = lista[0].DesequilibrioEixo4;
                _desequilibrioEixo5 = lista[0].DesequilibrioEixo5;
                _eficienciaTotalFrenagem = lista[0].EficienciaTotalFrenagem;
                _eficiencia = lista[0].Eficiencia;
                _desalinhamentoEixo1 = lista[0].DesalinhamentoEixo1;
                _desalinhamentoEixo2 = lista[0].DesalinhamentoEixo2;
                _desequilibrioEixoDianteiro = lista[0].DesequilibrioEixoDianteiro;
                _desequilibrioEixoTraseiro = lista[0].DesequilibrioEixoTraseiro;
                _eficienciaFrenagemEixo1 = lista[0].EficienciaFrenagemEixo1;
                _eficienciaFrenagemEixo2 = lista[0].EficienciaFrenagemEixo2;
                _eficienciaFrenagemEixo3 = lista[0].EficienciaFrenagemEixo3;
                _eficienciaFrenagemEixo4 = lista[0].EficienciaFrenagemEixo4;
                _eficienciaFrenagemEixo5 = lista[0].EficienciaFrenagemEixo5;
            }
            #endregion

            // Drops the final "\r\n" left by the last item line; this runs only after all lines
            // are appended.
            if (_gruposReprovados.Length > 0)
            {
                _gruposReprovados = _gruposReprovados.Remove(
                    _gruposReprovados.Length - 2, 2);
            }

            _orgaoNome = UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial;
            _orgaoCnpj = UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.CpfCnpj;

            //Dados Específicos
            _dadosEspecificos = DadoEspecificoListInfo.GetDadoEspecificoListInfo(servicoInstance);
        }

        /// <summary>
        /// Runs the loading constructor directly in the caller's process, so every lookup happens
        /// during this call.
        /// </summary>
        public static CertificadoDetranInfo GetCertificadoDetranInfo(bool impressaoSegundaVia, Servico servicoInstance, Inspecao inspecaoInstance)
        {
            return new CertificadoDetranInfo(impressaoSegundaVia, servicoInstance, inspecaoInstance);
        }
        /// <summary>
        /// Returns an instance with blank texts, zero readings and an empty specific-data list.
        /// </summary>
        public static CertificadoDetranInfo New()
        {
            return new CertificadoDetranInfo();
        }
        
        #region Incluir não conformidade registrada na inspeção, na tabela virtual csv que é exibida na área de impressão
        /// <summary>
        /// Flattened non-conformity table, created in the constructor only when there is at least
        /// one non-conformity; the Incluir methods append to it and scan it for duplicates, so they
        /// must not run before it exists.
        /// </summary>
        private NaoConformidadeTabelaList csvNaoConformidadeList;
        /// <summary>
        /// Non-conformities recorded for the inspection, as loaded by the constructor.
        /// </summary>
        private NaoConformidadeList naoConformidadeList;

        /// <summary>
        /// Adds a group row, with both flags true, for the non-conformity's group code unless some
        /// row already has that code. Returns true when the code was already present and false
        /// after adding; the caller ignores the result.
        /// </summary>
        private bool IncluirGrupoNaoConformidade(NaoConformidadeChild naoConformidade)
        {
            string naoConf = naoConformidade.GrupoCodigo;

            //se o grupo já estiver registrado então retorna.
            foreach (NaoConformidadeTabelaChild item in csvNaoConformidadeList)
            {
                // Compares against every row's code, whatever its kind, using ordinal string
                // equality.
                if (item.Codigo.Equals(naoConf)) {

                    return true;
                }
            }
            #region NaoConformidadeTabela
            NaoConformidadeTabelaChild info_grupoNaoConformidade = csvNaoConformidadeList.AddNew();
            info_grupoNaoConformidade.Codigo = naoConformidade.GrupoCodigo;
            info_grupoNaoConformidade.Descricao = naoConformidade.GrupoDescricao;

            info_grupoNaoConformidade.ItemDeAgrupamento = true;
            info_grupoNaoConformidade.GrupoInspecao = true;
            #endregion
            return false;
        }
        /// <summary>
        /// Follows the group method's pattern for the element code, but marks the row with
        /// GrupoInspecao true and ItemDeAgrupamento false, which is how GruposReprovados tells
        /// subgroups from items.
        /// </summary>
        private bool IncluirSubGrupoNaoConformidade(NaoConformidadeChild naoConformidade)
        {
            string naoConf = naoConformidade.ElementoCodigo;

            //se o subgrupo já estiver registrado então retorna.
            foreach (NaoConformidadeTabelaChild item in csvNaoConformidadeList)
            {
                if (item.Codigo.Equals(naoConf))
                {
                    return true;
                }
            }
            #region NaoConformidadeTabela
            NaoConformidadeTabelaChild info_subGrupoNaoConformidade = csvNaoConformidadeList.AddNew();
            info_subGrupoNaoConformidade.Codigo = naoConformidade.ElementoCodigo;
            info_subGrupoNaoConformidade.Descricao = naoConformidade.ElementoDescricao;

            info_subGrupoNaoConformidade.ItemDeAgrupamento = false;
            info_subGrupoNaoConformidade.GrupoInspecao = true;
            #endregion
            return false;
        }
        /// <summary>
        /// Ensures the group and subgroup rows exist, then always appends an item row, so
        /// non-conformities N1 and N2 in group G with elements E1 and E2 produce rows G, E1, N1,
        /// E2, N2. Item codes are not checked for duplicates, so a repeated item is added again.
        /// </summary>
        private void IncluirItemNaoConformidade(NaoConformidadeChild naoConformidade)
        {
            this.IncluirGrupoNaoConformidade(naoConformidade);
            this.IncluirSubGrupoNaoConformidade(naoConformidade);
            #region NaoConformidadeTabela
            NaoConformidadeTabelaChild info_naoConformidade = csvNaoConformidadeList.AddNew();
            info_naoConformidade.Codigo = naoConformidade.NaoConformidadeCodigo;
            // When an additional description is given, it follows the base one after " - ".
            if (string.IsNullOrEmpty(naoConformidade.DescricaoAdicional))
            {
                info_naoConformidade.Descricao = naoConformidade.NaoConformidadeDescricao;
            }
            else
            {
                info_naoConformidade.Descricao = string.Format("{0} - {1}", naoConformidade.NaoConformidadeDescricao, naoConformidade.DescricaoAdicional);
            }
            // Both flags false mark this as an item row, the only kind copied into
            // GruposReprovados.
            info_naoConformidade.ItemDeAgrupamento = false;
            info_naoConformidade.GrupoInspecao = false;
            #endregion
        }
        #endregion

        /// <summary>
        /// Checks whether the current CSLA user is in the DocCsvGet role.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("DocCsvGet");
        }

        /// <summary>
        /// CSLA takes this as the object's identity value, here the formatted document number.
        /// </summary>
        protected override object GetIdValue()
        {
            return _documentoNumero;
        }
    
        /// <summary>
        /// Builds a DataSet named CsvDataSet by having ObjectAdapter fill it from this object under
        /// the name Csv and then from its collections under their own names, in the order shown.
        /// </summary>
        public System.Data.DataSet GetDataSetRepresentation()
        {
            ObjectAdapter _catalogacao = new ObjectAdapter();
            System.Data.DataSet _theDataSetCertificadoCR = new System.Data.DataSet("CsvDataSet");
            _catalogacao.Fill(_theDataSetCertificadoCR, "Csv", this);
            _catalogacao.Fill(_theDataSetCertificadoCR, "DadosEspecificos", _dadosEspecificos);
            _catalogacao.Fill(_theDataSetCertificadoCR, "DadosEspecificosList", _dadosEspecificosList);
            _catalogacao.Fill(_theDataSetCertificadoCR, "EscoposSelecionados", _escoposSelecionados);
            _catalogacao.Fill(_theDataSetCertificadoCR, "NaoConformidades", _naoConformidades);
            return _theDataSetCertificadoCR;
        }

        /// <summary>
        /// Builds the same data set, writes its XML schema to fileName and returns the data set for
        /// further use.
        /// </summary>
        public System.Data.DataSet SaveXmlSchema(string fileName)
        {
            System.Data.DataSet _theDataSetCertificadoCR = this.GetDataSetRepresentation();
            _theDataSetCertificadoCR.WriteXmlSchema(fileName);
            return _theDataSetCertificadoCR;
        }

        /// <summary>
        /// Replaces only the exact empty string with N/I; any other value, null and whitespace
        /// included, is returned unchanged.
        /// </summary>
        public string Verificar(string valor)
        {
            return valor == string.Empty ? "N/I" : valor;
        }

        /// <summary>
        /// Zero becomes N/E; other values are left-padded with zeros to the given width, so (7, 3)
        /// gives "007", while a wider value such as (1234, 3) is returned in full.
        /// </summary>
        public string Verificar(int valor, int digitos)
        {
            return valor == 0 ? "N/E" : valor.ToString().PadLeft(digitos, '0');
        }
    }
}
