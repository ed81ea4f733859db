/*
 * Builds a read-only snapshot of one inspection certificate for printing, combining a service, its
 * inspection, the inspection's process and photos, the owner contact, the earlier and current
 * vehicle characteristics, invoice numbers, observations, scopes and non-conformities into
 * display-ready strings. Each value is fetched and formatted once in the parameterized
 * constructor, and an empty source text becomes "N/I" through Verificar. Non-conformities are
 * regrouped into a flat table of group, subgroup and item rows, and the group and subgroup rows
 * are joined into one text. GetDataSetRepresentation then exposes the object and its specific-data
 * list as two DataSet tables for a report engine.
 */
namespace SIV.Library.Relatorios.CSV
{
    using System;
    using System.Data;
    using Csla;
    using Otimiza;
    using OtimizaCsla.Data;
    using SIV.Library.Caracteristicas;
    using SIV.Library.Fotos;
    using SIV.Library.Inspecoes;
    using SIV.Library.NaoConformidades;
    using SIV.Library.Observacoes;
    using SIV.Library.Processos;
    using SIV.Library.Servicos;
    using SIV.Library.Tabelas;
    using SIV.Library.Tabelas.TabelaNaoConformidades;
    using SIV.Library.UnidadeOrganizacionalDados;

    /// <summary>
    /// Read-only CSLA object whose state is set only inside its constructors. Callers obtain it
    /// through GetCsvInfo for a real document, or through New for an empty one whose strings stay
    /// empty and whose DadosEspecificos is an empty list.
    /// </summary>
    [Serializable()]
    public class CsvInfo : ReadOnlyBase<CsvInfo>
    {
        #region Propriedades da Classe

        /// <summary>
        /// Stored from the constructor argument; within this class only the constructor parameter
        /// itself is read, to prefix the title.
        /// </summary>
        private bool _impressaoSegundaVia;

        private string _tituloDocumento = String.Empty;
        public string TituloDocumento => _tituloDocumento;

        private string _tituloRodape = String.Empty;
        public string TituloRodape => _tituloRodape;

        private string _melmelinUf = String.Empty;
        public string MelmelinUf => _melmelinUf;

        /// <summary>
        /// Set to true only when the service's CSV type has a characteristics type other than
        /// NaoAplicavel; otherwise it keeps the default false.
        /// </summary>
        private bool _contemDadosEspecificos;
        public bool ContemDadosEspecificos => _contemDadosEspecificos;

        /// <summary>
        /// Defaults to true, so an object made by New reports true; the parameterized constructor
        /// overwrites it from the service type before any other field is set.
        /// </summary>
        private bool _isServicoDravolin = true;
        public bool IsServicoDravolin => _isServicoDravolin;

        /// <summary>
        /// Left empty unless the inspection status is Aprovada, Reprovada or Cancelada, and that
        /// empty value then also appears in both titles and in GetIdValue.
        /// </summary>
        private string _documentoNumero = String.Empty;
        public string DocumentoNumero => _documentoNumero;

        private string _tipoCsv = String.Empty;
        public string TipoCsv
        {
            get
            {
                return _tipoCsv;
            }
        }

        private bool _reprovado;
        public bool Reprovado => _reprovado;

        private bool _csvCorrigido;
        public bool CsvCorrigido => _csvCorrigido;

        private string _csvCorrigidoDescricao = String.Empty;
        public string CsvCorrigidoDescricao => _csvCorrigidoDescricao;

        /// <summary>
        /// The only settable property; the constructor fills it with one of two captions chosen by
        /// the service's TipoCsvId, and callers may replace it afterwards.
        /// </summary>
        private string _campoDescricaoDataValidadeCsv = String.Empty;
        public string CampoDescricaoDataValidadeCsv
        {
            get { return _campoDescricaoDataValidadeCsv; }
            set { _campoDescricaoDataValidadeCsv = value; }
        }

        private string _proprietarioNome = String.Empty;
        public string ProprietarioNome => _proprietarioNome;

        private string _proprietarioCpfCnpj = String.Empty;
        public string ProprietarioCpfCnpj => _proprietarioCpfCnpj;

        private string _proprietarioEndereco = String.Empty;
        public string ProprietarioEndereco => _proprietarioEndereco;

        private string _proprietarioMunicipio = String.Empty;
        public string ProprietarioMunicipio => _proprietarioMunicipio;

        private string _proprietarioUf = String.Empty;
        public string ProprietarioUf => _proprietarioUf;

        private string _proprietarioCep = String.Empty;
        public string ProprietarioCep => _proprietarioCep;

        private string _proprietarioTelefoneFaxEmail = String.Empty;
        public string ProprietarioTelefoneFaxEmail => _proprietarioTelefoneFaxEmail;

        private string _originaisEspecieTipo = String.Empty;
        public string OriginaisEspecieTipo => _originaisEspecieTipo;

        private string _originaisMarcaModeloVersao = String.Empty;
        public string OriginaisMarcaModeloVersao => _originaisMarcaModeloVersao;

        private string _originaisPlaca = String.Empty;
        public string OriginaisPlaca => _originaisPlaca;

        private string _originaisPotCil = String.Empty;
        public string OriginaisPotCil => _originaisPotCil;

        private string _originaisCor = String.Empty;
        public string OriginaisCor => _originaisCor;

        private string _originaisCombustivel = String.Empty;
        public string OriginaisCombustivel => _originaisCombustivel;

        private string _originaisCapPassageiros = String.Empty;
        public string OriginaisCapPassageiros => _originaisCapPassageiros;

        private string _originaisCapCarga = String.Empty;
        public string OriginaisCapCarga => _originaisCapCarga;

        private string _originaisTara = String.Empty;
        public string OriginaisTara => _originaisTara;

        private string _originaisPbt = String.Empty;
        public string OriginaisPbt => _originaisPbt;

        private string _originaisCmt = String.Empty;
        public string OriginaisCmt => _originaisCmt;

        private string _originaisAnoFabricacaoModelo = String.Empty;
        public string OriginaisAnoFabricacaoModelo => _originaisAnoFabricacaoModelo;

        private string _originaisChassi = String.Empty;
        public string OriginaisChassi => _originaisChassi;

        private string _originaisCarrocaria = String.Empty;
        public string OriginaisCarrocaria => _originaisCarrocaria;

        private string _originaisUf = String.Empty;
        public string OriginaisUf => _originaisUf;

        private string _atuaisEspecieTipo = String.Empty;
        public string AtuaisEspecieTipo => _atuaisEspecieTipo;

        private string _atuaisMarcaModeloVersao = String.Empty;
        public string AtuaisMarcaModeloVersao => _atuaisMarcaModeloVersao;

        private string _atuaisPlaca = String.Empty;
        public string AtuaisPlaca => _atuaisPlaca;

        private string _atuaisPotCil = String.Empty;
        public string AtuaisPotCil => _atuaisPotCil;

        private string _atuaisCor = String.Empty;
        public string AtuaisCor => _atuaisCor;

        private string _atuaisCombustivel = String.Empty;
        public string AtuaisCombustivel => _atuaisCombustivel;

        private string _atuaisCapPassageiros = String.Empty;
        public string AtuaisCapPassageiros => _atuaisCapPassageiros;

        private string _atuaisCapCarga = String.Empty;
        public string AtuaisCapCarga => _atuaisCapCarga;

        private string _atuaisTara = String.Empty;
        public string AtuaisTara => _atuaisTara;

        private string _atuaisPbt = String.Empty;
        public string AtuaisPbt => _atuaisPbt;

        private string _atuaisCmt = String.Empty;
        public string AtuaisCmt => _atuaisCmt;

        private string _atuaisAnoFabricacaoModelo = String.Empty;
        public string AtuaisAnoFabricacaoModelo => _atuaisAnoFabricacaoModelo;

        private string _atuaisChassi = String.Empty;
        public string AtuaisChassi => _atuaisChassi;

        private string _atuaisCarrocaria = String.Empty;
        public string AtuaisCarrocaria => _atuaisCarrocaria;

        private string _atuaisUf = String.Empty;
        public string AtuaisUf => _atuaisUf;

        /// <summary>
        /// Holds the process opening date and time; it stays empty when the process row is not
        /// found.
        /// </summary>
        private string _dataInspecao = String.Empty;
        public string DataInspecao => _dataInspecao;

        private string _dataEmissao = String.Empty;
        public string DataEmissao => _dataEmissao;

        private string _dataValidade = String.Empty;
        public string DataValidade => _dataValidade;

        private string _numeroNF = String.Empty;
        public string NumeroNF => _numeroNF;

        /// <summary>
        /// The three photo arrays stay null, not empty, when the photo or the whole process is
        /// missing.
        /// </summary>
        private byte[] _fotoDianteira;
        public byte[] FotoDianteira => _fotoDianteira;

        private byte[] _fotoTraseira;
        public byte[] FotoTraseira => _fotoTraseira;

        private byte[] _fotoPanoramica;
        public byte[] FotoPanoramica => _fotoPanoramica;

        /// <summary>
        /// Text built from several lines separated by "\r\n", with the trailing separator removed
        /// and the whole text capped at 500 characters.
        /// </summary>
        private string _observacoes = String.Empty;
        public string Observacoes => _observacoes;

        private string _escoposSelecionados = String.Empty;
        public string EscoposSelecionados => _escoposSelecionados;

        /// <summary>
        /// Descriptions of the group and subgroup rows of the non-conformity table, one per line;
        /// the individual items are excluded.
        /// </summary>
        private string _gruposReprovados = String.Empty;
        public string GruposReprovados => _gruposReprovados;

        private string _orgaoNome = String.Empty;
        public string OrgaoNome => _orgaoNome;

        private string _orgaoCnpj = String.Empty;
        public string OrgaoCnpj => _orgaoCnpj;

        private string _inspetorNome = String.Empty;
        public string InspetorNome => _inspetorNome;

        private string _inspetorCrea = String.Empty;
        public string InspetorCrea => _inspetorCrea;

        private string _responsavelNome = String.Empty;
        public string ResponsavelNome => _responsavelNome;

        private string _responsavelCrea = String.Empty;
        public string ResponsavelCrea => _responsavelCrea;

        /// <summary>
        /// Excluded from XML serialization; the report gets this list as its own DataSet table
        /// instead.
        /// </summary>
        private DadoEspecificoListInfo _dadosEspecificos;
        [System.Xml.Serialization.XmlIgnore]
        public DadoEspecificoListInfo DadosEspecificos => _dadosEspecificos;

        #endregion

        #region atributos Privados

        /// <summary>
        /// Loaded non-conformities of the current inspection, regrouped into
        /// csvNaoConformidadeList; that list is created only when at least one non-conformity
        /// exists, and the Incluir methods need it to be non-null.
        /// </summary>
        private SIV.Library.NaoConformidades.NaoConformidadeList naoConformidadeList;
        private NaoConformidadeTabelaList csvNaoConformidadeList;

        #endregion 

        #region Construtores

        /// <summary>
        /// Used by New; only the specific-data list is created, so every string keeps its default.
        /// </summary>
        private CsvInfo()
        {
            _dadosEspecificos = DadoEspecificoListInfo.New();
        }

        /// <summary>
        /// Performs every data-portal lookup in sequence and fails with whatever those lookups
        /// throw, except that a missing process row is tolerated. Fields that feed later steps must
        /// be set first: _isServicoDravolin before the characteristics lookup, _documentoNumero
        /// before the titles, and _reprovado before the footer.
        /// </summary>
        private CsvInfo(bool impressaoSegundaVia, Servico servicoInstance, Inspecao inspecaoInstance)
        {

            this._impressaoSegundaVia = impressaoSegundaVia;
            this._isServicoDravolin = servicoInstance.TipoServico == TipoServicoEnum.LaudoDravolin;

            // For any other status the document number stays empty, so the titles read, for
            // example, "CSV N°. " with nothing after it.
            if (inspecaoInstance.Status == StatusInspecao.Aprovada ||
                inspecaoInstance.Status == StatusInspecao.Reprovada ||
                inspecaoInstance.Status == StatusInspecao.Cancelada)
            {
                _documentoNumero = inspecaoInstance.DravolinCsvNumeroFormatado;
            }

            // Same reference as inspecaoInstance; both names are used below for the same
            // inspection.
            var inspecao = inspecaoInstance;

            // A missing process leaves the photos, inspector and dates at their defaults: empty
            // strings and null photo arrays. Building then continues. Any other error is passed on.
            try
            {
                var processo = Processo.GetProcesso(inspecaoInstance.ProcessoId);

                var foto = FotoInfo.GetFotoInfo(processo.Id, FotosLocalizacao.Dianteira);
                if (foto != null)
                {
                    _fotoDianteira = foto.Imagem;
                    _dataInspecao = foto.InclusaoDataHoraString;
                }

                if (foto != null)
                    _fotoDianteira = foto.Imagem;

                foto = FotoInfo.GetFotoInfo(processo.Id, FotosLocalizacao.Traseira);
                if (foto != null)
                    _fotoTraseira = foto.Imagem;

                foto = FotoInfo.GetFotoInfo(processo.Id, FotosLocalizacao.Panoramica);
                if (foto != null)
                    _fotoPanoramica = foto.Imagem;

                _inspetorNome = processo.ConfirmadoNome;
                _inspetorCrea = processo.ConfirmadoCrea;

                // This overwrites the date taken from the front photo.
                _dataInspecao = processo.AberturaDataHoraString;
                _dataEmissao = inspecaoInstance.InspecaoEmissaoDataHora.Date.ToString("dd/MM/yyyy");
            }
            catch (DataPortalException ex)
            {
                if (!(ex.BusinessException is RowNotFoundException))
                    throw;
            }

            // Any positive replaced-inspection id marks this document as a correction; zero or a
            // negative id means it is not.
            _csvCorrigido = inspecaoInstance.InspecaoSubstituidaId > 0;

            _responsavelNome = inspecao.ConfirmadoNome;
            _responsavelCrea = inspecao.ConfirmadoCrea;
            // For a correction the person in charge and the inspector come from the replaced
            // inspection and its process, replacing the values read above. This process lookup is
            // outside the try block, so a missing row here is not caught.
            if (_csvCorrigido)
            {

                // The Dravolin flag is passed so the replaced inspection is looked up the same way
                // as this service.
                var inspecaoSubstituida = SIV.Library.Inspecoes.Inspecao.GetInspecao(inspecaoInstance.InspecaoSubstituidaId, servicoInstance.TipoServico == TipoServicoEnum.LaudoDravolin);
                _csvCorrigidoDescricao = "Este CSV corrige o CSV anterior de nº " + inspecaoSubstituida.DravolinCsvNumeroFormatado + " já cancelado.";


                _responsavelNome = inspecaoSubstituida.ConfirmadoNome;
                _responsavelCrea = inspecaoSubstituida.ConfirmadoCrea;

                var processo = Processo.GetProcesso(inspecaoSubstituida.ProcessoId);

                _inspetorNome = processo.ConfirmadoNome;
                _inspetorCrea = processo.ConfirmadoCrea;

            }

            // Picks only the caption text; the date shown under it is set separately from the
            // vehicle situation.
            if (servicoInstance.TipoCsvId == 3)
            {
                _campoDescricaoDataValidadeCsv = "DATA DE VALIDADE DO DOCUMENTO";
            }
            else
            {
                _campoDescricaoDataValidadeCsv = "DATA DA VALIDADE DO CSV";
            }



            if (servicoInstance.TipoCSV.CaracteristicasTipo != Tabelas.TabelaTiposCsv.CaracteristicaTipos.NaoAplicavel)
            {
                _contemDadosEspecificos = true;
            }


            // A rejected vehicle gets "N/A" instead of a date; otherwise the due date is
            // formatted, for example as "05/03/2024".
            if (inspecao.SituacaoVeiculo == SituacaoVeiculoInspecao.Reprovado)
            {
                _dataValidade = "N/A";
            }
            else
            {
                _dataValidade = inspecao.InspecaoVencimentoData.Date.ToString("dd/MM/yyyy");
            }

            // Read from the shared organizational-unit instance, so every document built in the
            // same context shows the same unit.
            _melmelinUf = UnidadeOrganizacionalInfo.Instance.UF;
            _tipoCsv = servicoInstance.TipoCSV.DescricaoDravolin;

            // The prefix is written first so that the type-specific title is appended after it.
            if (impressaoSegundaVia)
            {
                _tituloDocumento = "Impressão 2ª Via - ";
            }

            // Decides both titles: rejected documents are titled as non-conformity documents and
            // never mention the authorization.
            _reprovado = inspecaoInstance.SituacaoVeiculo == SituacaoVeiculoInspecao.Reprovado;

            if (_reprovado)
            {
                _tituloRodape = String.Format("Doc. N°. {0}", _documentoNumero);
                _tituloDocumento += String.Format("DOCUMENTO DE N\u00C3O CONFORMIDADE N\u00B0. {0}", _documentoNumero);
            }
            else
            {
                _tituloRodape = String.Format("CSV N°. {0}", _documentoNumero);
                _tituloDocumento += String.Format("CSV N\u00B0. {0}", _documentoNumero);
                // Only a positive authorization number is appended. Example: second copy, document
                // "123", authorization 45 gives "Impressão 2ª Via - CSV N°. 123 gerado a partir da
                // Autorização N°. 45".
                if (servicoInstance.AutorizacaoNumero > 0)
                {
                    _tituloDocumento += String.Format(" gerado a partir da Autoriza\u00E7\u00E3o N\u00B0. {0}", servicoInstance.AutorizacaoNumero);
                }
            }

            // Every owner field goes through Verificar, so an empty value prints as "N/I".
            var contato = PrincipalLibrary.Contatos.Contato.Get(servicoInstance.ProprietarioId);

            _proprietarioNome = Verificar(contato.NomeRazaoSocial);
            _proprietarioCpfCnpj = Verificar(contato.CpfCnpj);
            _proprietarioEndereco = Verificar(contato.EnderecoCompleto);
            _proprietarioMunicipio = Verificar(contato.Municipio);
            _proprietarioUf = Verificar(contato.UF);
            _proprietarioCep = Verificar(contato.Cep);
            _proprietarioTelefoneFaxEmail = Verificar(contato.TelefoneFaxEmail);
            
            // The choice of source id depends on _isServicoDravolin, set at the top of this
            // constructor.
            var caracteristicaOriginal = Caracteristica.GetCaracteristica(_isServicoDravolin ? servicoInstance.CaracteristicaAnteriorId : servicoInstance.CaracteristicaCrlvId);

            //Caracteristicas Anteriores:
            _originaisEspecieTipo = String.Empty;

            // Joins the trimmed species and type with "/" and skips empty parts. Example:
            // "AUTOMOVEL" and "PASSAGEIRO" give "AUTOMOVEL/PASSAGEIRO"; only a type "CARGA" gives
            // "CARGA/", which the next step cuts to "CARGA".
            if (caracteristicaOriginal.EspecieVeiculo.Trim() != String.Empty)
            {
                _originaisEspecieTipo += caracteristicaOriginal.EspecieVeiculo.Trim() + "/";
            }

            if (caracteristicaOriginal.TipoVeiculo.Trim() != String.Empty)
            {
                _originaisEspecieTipo += caracteristicaOriginal.TipoVeiculo.Trim() + "/";
            }

            // Drops the trailing "/" left by the last non-empty part; when both parts were empty
            // the text stays empty and Verificar turns it into "N/I".
            if (_originaisEspecieTipo.Length > 0)
            {
                _originaisEspecieTipo = _originaisEspecieTipo.Remove(_originaisEspecieTipo.Length - 1, 1);
            }

            _originaisEspecieTipo = Verificar(_originaisEspecieTipo);

            _originaisMarcaModeloVersao = Verificar(caracteristicaOriginal.MarcaModelo);
            _originaisPlaca = Verificar(caracteristicaOriginal.Placa);
            // Not passed through Verificar, so missing power and displacement print as "/" rather
            // than "N/I".
            _originaisPotCil = caracteristicaOriginal.Potencia + "/" + caracteristicaOriginal.Cilindradas;
            _originaisCor = Verificar(caracteristicaOriginal.Cor);
            _originaisCombustivel = Verificar(caracteristicaOriginal.Combustivel);
            // The number is converted before Verificar, so a zero capacity prints as "0", not
            // "N/I".
            _originaisCapPassageiros = Verificar(caracteristicaOriginal.CapacidadePassageiros.ToString());
            // Weights use two decimals in the current culture plus " t"; 1.5 gives "1.50 t" or
            // "1,50 t" depending on the culture.
            _originaisCapCarga = caracteristicaOriginal.CapacidadeCarga.ToString("0.00") + " t";
            _originaisTara = caracteristicaOriginal.Tara.ToString("0.00") + " t";
            _originaisPbt = caracteristicaOriginal.Pbt.ToString("0.00") + " t";
            _originaisCmt = caracteristicaOriginal.Cmt.ToString("0.00") + " t";
            _originaisAnoFabricacaoModelo = caracteristicaOriginal.AnoFabricacao + "/" + caracteristicaOriginal.AnoModelo;
            _originaisCarrocaria = Verificar(caracteristicaOriginal.Carrocaria);
            _originaisChassi = Verificar(caracteristicaOriginal.Chassi);
            // Only a non-empty chassis with remarking type 1 gets "REM" appended directly, with no
            // space between.
            if (caracteristicaOriginal.Chassi != String.Empty && caracteristicaOriginal.ChassiTipoRemarcacao == 1)
            {
                _originaisChassi += "REM";
            }
            _originaisUf = Verificar(caracteristicaOriginal.Uf);

            // The current characteristics always come from CaracteristicaAtualId and are formatted
            // exactly like the earlier ones above.
            var caracteristicaAtual = Caracteristica.GetCaracteristica(servicoInstance.CaracteristicaAtualId);

            //Caracteristicas Atuais:
            _atuaisEspecieTipo = String.Empty;

            if (caracteristicaAtual.EspecieVeiculo.Trim() != String.Empty)
            {
                _atuaisEspecieTipo += caracteristicaAtual.EspecieVeiculo.Trim() + "/";
            }

            if (caracteristicaAtual.TipoVeiculo.Trim() != String.Empty)
            {
                _atuaisEspecieTipo += caracteristicaAtual.TipoVeiculo.Trim() + "/";
            }

            if (_atuaisEspecieTipo.Length > 0)
            {
                _atuaisEspecieTipo = _atuaisEspecieTipo.Remove(_atuaisEspecieTipo.Length - 1, 1);
            }

            _atuaisEspecieTipo = Verificar(_atuaisEspecieTipo);

            _atuaisMarcaModeloVersao = Verificar(caracteristicaAtual.MarcaModelo);
            _atuaisPlaca = Verificar(caracteristicaAtual.Placa);
            _atuaisPotCil = caracteristicaAtual.Potencia + "/" + caracteristicaAtual.Cilindradas;
            _atuaisCor = Verificar(caracteristicaAtual.Cor);
            _atuaisCombustivel = Verificar(caracteristicaAtual.Combustivel);
            _atuaisCapPassageiros = Verificar(caracteristicaAtual.CapacidadePassageiros.ToString());
            _atuaisCapCarga = caracteristicaAtual.CapacidadeCarga.ToString("0.00") + " t";
            _atuaisTara = caracteristicaAtual.Tara.ToString("0.00") + " t";
            _atuaisPbt = caracteristicaAtual.Pbt.ToString("0.00") + " t";
            _atuaisCmt = caracteristicaAtual.Cmt.ToString("0.00") + " t";
            _atuaisAnoFabricacaoModelo = caracteristicaAtual.AnoFabricacao + "/" + caracteristicaAtual.AnoModelo;
            _atuaisCarrocaria = Verificar(caracteristicaAtual.Carrocaria);
            _atuaisChassi = Verificar(caracteristicaAtual.Chassi);
            if (caracteristicaAtual.Chassi != String.Empty && caracteristicaAtual.ChassiTipoRemarcacao == 1)
            {
                _atuaisChassi += "REM";
            }
            _atuaisUf = Verificar(caracteristicaAtual.Uf);

            // The standards line is written before any user observation, so it comes first and
            // counts toward the 500-character cap.
            if (servicoInstance.TipoCsvId == 101)
            {
                // The age is current year minus manufacturing year: 16 or more years gives the
                // two-resolution text, and exactly 15 gives the single-resolution text.
                if ((InternalDateTime.Now.Year - caracteristicaAtual.AnoFabricacao) > 15)
                {
                    _observacoes += "Resoluções ANTT Nº 4777/2015 e 5017/2016 - NBR14040\r\n";
                }
                else
                {
                    _observacoes += "Resolução ANTT Nº 4777/2015 - NBR14040\r\n";
                }
            }

            // The latest local invoice number wins; the NFS-e is read only when that number is
            // empty, an NFS-e id is set and TryGet succeeds.
            _numeroNF = NotasFiscais.NotaFiscalInfo.ObterUltimoNumero(servicoInstance.Id);
            FiscalLibrary.NotaFiscal.Nfse nfse;
            if (_numeroNF == string.Empty &&
                servicoInstance.NfseId != Guid.Empty &&
                FiscalLibrary.NotaFiscal.Nfse.TryGet(servicoInstance.NfseId, out nfse).Sucesso)
            {
                // An empty NFS-e number or one longer than 10 characters is replaced by the RPS
                // number; an 11-character NFS-e number, for example, shows the RPS number instead.
                if (nfse.NfseNumero == string.Empty || nfse.NfseNumero.Length > 10)
                    _numeroNF = nfse.RpsNumero.ToString();
                else
                    _numeroNF = nfse.NfseNumero;
            }
            // Applied after both sources, so a service with no invoice at all shows "N/I".
            _numeroNF = Verificar(_numeroNF);

            // Each observation is added as its own line in the order the list returns them.
            foreach (var observacao in ObservacaoList.Get(servicoInstance.Id))
            {
                _observacoes += observacao.Descricao + "\r\n";
            }

            // The cap is applied before the separator is dropped, so a capped text ends up with at
            // most 498 characters.
            if (_observacoes.Length > 500)
                _observacoes = _observacoes.Substring(0, 500);

            // Takes off the last two characters, which are the "\r\n" written after the final line
            // when the text was not cut.
            if (_observacoes.Length > 0)
            {
                _observacoes = _observacoes.Remove(_observacoes.Length - 2, 2);
            }

            #region Escopos Detalhados para nao conformidade de CSV

            // The default scope text is used only when the service has no scopes, and only for
            // TipoCsvId 101 or 102; other ids leave the text empty.
            if (servicoInstance.Escopos.Count == 0)
            {
                if (servicoInstance.TipoCsvId == 101)
                {
                    _escoposSelecionados += "ANTT \r\n";
                }

                if (servicoInstance.TipoCsvId == 102)
                {
                    _escoposSelecionados += "MERCOSUL \r\n";
                }
            }

            // Each scope name becomes one line; the loop adds nothing when the fallback above was
            // used.
            foreach (var escopo in servicoInstance.Escopos)
            {
                _escoposSelecionados += escopo.EscopoNome + "\r\n";
            }

            // Removes the final "\r\n" so the last scope has no trailing break.
            if (_escoposSelecionados.Length > 0)
            {
                _escoposSelecionados = _escoposSelecionados.Remove(_escoposSelecionados.Length - 2, 2);
            }

            #endregion Escopos Selecionados

            #region  Nao conformidades da inspeção atual
            // When the list is empty, csvNaoConformidadeList stays null and _gruposReprovados
            // stays empty.
            naoConformidadeList = NaoConformidadeList.Get(inspecaoInstance.Id);
            // Rows are added in order: group, subgroup, then item. Two items in group G1 and
            // element E1 give rows G1, E1, I1 and I2.
            if (naoConformidadeList.Count > 0)
            {
                csvNaoConformidadeList = NaoConformidadeTabelaList.New();
                foreach (NaoConformidadeChild item in naoConformidadeList)
                {
                    IncluirItemNaoConformidade(item);
                }

                // Popular as 'Condições Inadequadas' de não conformidade que foram reprovadas
                foreach (var item in csvNaoConformidadeList)
                {
                    // Group rows have both flags set and subgroup rows only GrupoInspecao, while
                    // items have neither; the G1, E1, I1, I2 example gives the two lines for G1
                    // and E1.
                    if (item.GrupoInspecao || item.ItemDeAgrupamento)
                    {
                        _gruposReprovados += item.Descricao + "\r\n";
                    }
                }
            }
            #endregion

            // Strips the last "\r\n" so the joined group text ends on its final description.
            if (_gruposReprovados.Length > 0)
            {
                _gruposReprovados = _gruposReprovados.Remove(_gruposReprovados.Length - 2, 2);
            }

            // Informaçẽos do Orgão responsavel pela inspeção
            _orgaoNome = UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial;
            // Taken from the same shared unit instance as the UF above.
            _orgaoCnpj = UnidadeOrganizacionalInfo.Instance.CpfCnpj;

            //dados específicos
            _dadosEspecificos = DadoEspecificoListInfo.GetDadoEspecificoListInfo(servicoInstance);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Runs the whole construction at once; any lookup failure inside the constructor reaches
        /// the caller from here.
        /// </summary>
        public static CsvInfo GetCsvInfo(bool impressaoSegundaVia, Servico servicoInstance, Inspecao inspecaoInstance)
        {
            return new CsvInfo(impressaoSegundaVia, servicoInstance, inspecaoInstance);
        }

        /// <summary>
        /// Returns an object with every field at its default, usable for example as a DataSet
        /// schema source.
        /// </summary>
        public static CsvInfo New()
        {
            return new CsvInfo();
        }

        #endregion

        #region Métodos Privados

        /// <summary>
        /// Adds one group row for the non-conformity's group code unless a row with that code
        /// already exists. Returns true when it was found and false when it was added; the caller
        /// ignores the result.
        /// </summary>
        private bool IncluirGrupoNaoConformidade(NaoConformidadeChild naoConformidade)
        {
            //Atributos
            string grupoCodigo = naoConformidade.GrupoCodigo;
            //Verificar se grupo já existe
            foreach (var item in csvNaoConformidadeList)
            {
                // The search covers every row in the table, including subgroup and item rows, so
                // any row with the same code counts as present.
                if (item.Codigo.Equals(grupoCodigo))
                {
                    return true;
                }
            }
            //Se não tiver, sera inserido na lista
            NaoConformidadeTabelaChild grupoNonConformidade = csvNaoConformidadeList.AddNew();
            // The new row is marked with both flags, which is how the later loop recognizes a
            // group row.
            grupoNonConformidade.Codigo = naoConformidade.GrupoCodigo;
            grupoNonConformidade.Descricao = naoConformidade.GrupoDescricao;
            grupoNonConformidade.ItemDeAgrupamento = true;
            grupoNonConformidade.GrupoInspecao = true;
            return false;
        }

        /// <summary>
        /// Same pattern as the group method but keyed on the element code; its rows have
        /// GrupoInspecao set and ItemDeAgrupamento cleared.
        /// </summary>
        private bool IncluirSubGrupoNaoConformidade(NaoConformidadeChild naoConformidade)
        {
            //Atributos
            string subGrupoCodigo = naoConformidade.ElementoCodigo;
            //Verificar se grupo já existe
            foreach (var item in csvNaoConformidadeList)
            {
                // Also compares against every existing row, so a code already used by a group row
                // counts as present.
                if (item.Codigo.Equals(naoConformidade.ElementoCodigo))
                {
                    return true;
                }
            }
            //Se não tiver, sera inserido na lista
            NaoConformidadeTabelaChild subGrupoNonConformidade = csvNaoConformidadeList.AddNew();
            subGrupoNonConformidade.Codigo = naoConformidade.ElementoCodigo;
            subGrupoNonConformidade.Descricao = naoConformidade.ElementoDescricao;
            subGrupoNonConformidade.ItemDeAgrupamento = false;
            subGrupoNonConformidade.GrupoInspecao = true;
            return false;
        }

        /// <summary>
        /// Makes sure the group and subgroup rows exist before adding the item, so each item
        /// follows its headers in the table.
        /// </summary>
        private void IncluirItemNaoConformidade(NaoConformidadeChild naoConformidade)
        {
            IncluirGrupoNaoConformidade(naoConformidade);
            IncluirSubGrupoNaoConformidade(naoConformidade);

            // Item rows are added with no duplicate check, so the same non-conformity listed twice
            // gives two rows.
            NaoConformidadeTabelaChild nonConformidade = csvNaoConformidadeList.AddNew();
            nonConformidade.Codigo = naoConformidade.NaoConformidadeCodigo;
            nonConformidade.Descricao = naoConformidade.NaoConformidadeDescricao;
            nonConformidade.ItemDeAgrupamento = false;
            nonConformidade.GrupoInspecao = false;
        }

        #endregion
        #region Regras Fixas da Classe

        /// <summary>
        /// Checks only whether the current CSLA user has the "DocCsvGet" role; the constructors do
        /// not call it.
        /// </summary>
        public static bool CanGetObject()
        {

            return Csla.ApplicationContext.User.IsInRole("DocCsvGet");
        }

        /// <summary>
        /// The document number is used as the identity, so every object built from an inspection
        /// with a non-final status shares the empty id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _documentoNumero;
        }
        #endregion

        /// <summary>
        /// Fills a DataSet named "CsvDataSet" with one table for this object's public properties
        /// and one for its specific data.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            var adapter = new ObjectAdapter();

            var dataSet = new DataSet("CsvDataSet");
            // Table names "Csv" and "DadosEspecificos" are what report definitions reference.
            adapter.Fill(dataSet, "Csv", this);
            adapter.Fill(dataSet, "DadosEspecificos", _dadosEspecificos);

            return dataSet;
        }

        /// <summary>
        /// Writes only the schema to the given path, not the data, and returns the filled DataSet
        /// it was taken from.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            var ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }

        #region Verificar

        /// <summary>
        /// Only an exactly empty string becomes "N/I"; whitespace is returned unchanged.
        /// </summary>
        public string Verificar(string valor)
        {
            if (valor == string.Empty)
                return "N/I";
            return valor;
        }

        /// <summary>
        /// Zero becomes "N/E"; any other value is zero-padded on the left, so 42 with 5 digits
        /// gives "00042" and a value already wider than digits is unchanged.
        /// </summary>
        public string Verificar(int valor, int digitos)
        {
            if (valor == 0)
                return "N/E";
            return valor.ToString().PadLeft(digitos, '0');
        }
        #endregion
    }

    /// <summary>
    /// One row of specific data, a group name paired with an item; instances are created only
    /// within this assembly.
    /// </summary>
    [Serializable()]
    public class DadoEspecificoChildInfo : ReadOnlyBase<DadoEspecificoChildInfo>
    {
        private string _grupoNome = string.Empty;
        public string GrupoNome => _grupoNome;

        private string _item = string.Empty;
        public string Item => _item;

        internal DadoEspecificoChildInfo(string grupoNome, string item)
        {
            this._grupoNome = grupoNome;
            this._item = item;
        }

        /// <summary>
        /// The id joins group and item with a colon, so "Freios" and "Disco" give "Freios:Disco".
        /// </summary>
        protected override object GetIdValue()
        {
            return string.Format("{0}:{1}", _grupoNome, _item);
        }
    }
}
