/*
 * Gathers everything printed on a CITV certificate into one flat, read-only object that a report
 * can bind to or turn into a DataSet. Get(servico, inspecao) runs the private loading constructor,
 * which reads, in a fixed order, the owner, driver and contracting-client contacts, then the
 * vehicle characteristics, the current organizational unit, the invoice, the inspection numbers
 * and dates, the remarks, the photos and finally the earliest concluded inspection date. Vehicle
 * characteristics come from the SERPRO tables for LaudoSerpro and LaudoAuditoriaSerpro services
 * and from the regular tables otherwise. Most text values pass through ValidateIsEmpty, which
 * stores "ND" for an empty string, and later steps overwrite earlier ones, most visibly for the
 * chassis and the two main photos, so reordering blocks changes what is printed. New() gives an
 * unloaded instance, and GetDataSetRepresentation and SaveXmlSchema expose either kind as a
 * dataset named CITVDataSet with a CITV table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Resources;
using Csla;
using OtimizaCsla.Data;
using SIV.Library.Fotos;
using SIV.Library.Fotos.Laudo;
using SIV.Library.Processos;
using SIV.Library.Parametros;
using SIV.Library.SERPRO.Caracteristicas;
using NFLibrary.NotasFiscais;
using PrincipalLibrary.Contatos;
using SIV.Library.Caracteristicas;
using SIV.Library.Servicos;
using SIV.Library.Inspecoes;
using SIV.Library.UnidadeOrganizacionalDados;
using SIV.Library.Observacoes;
using Otimiza;
using OtimizaCsla.Library;
using OtimizaCsla;
using OtimizaCsla.Library;

namespace SIV.Library.Relatorios.CITV
{
    /// <summary>
    /// Serializable, so the runtime can serialize the whole object, photo byte arrays included.
    /// Every public property is get-only, so the content is fixed once a constructor returns and
    /// can only differ between instances built from different services and inspections.
    /// </summary>
    [Serializable]
    public class DadosCitv : DataReport, IDataReport
    {
        /// <summary>
        /// Report identifier text and report name, both static and therefore shared by every
        /// instance instead of being set per certificate.
        /// </summary>
        public static string GuidCitv = "360F90F1-9A93-4CEB-82B9-B99766EAEFD9";
        public static string Nome = "CITV";
        #region Atributos
        /// <summary>
        /// Contracting client and driver text. Unlike most owner fields, these are copied straight
        /// from the contacts in the constructor without the ND rule, so they can end up as empty
        /// strings.
        /// </summary>
        private string _contratanteNomeRazaoSocial = string.Empty;
        private string _contratanteCpfCnpj = string.Empty;
        private string _condutorNome = string.Empty;
        private string _condutorCpf = string.Empty;
        /// <summary>
        /// Owner fields filled from the contact at ProprietarioId. Each one that arrives as an
        /// empty string is stored as ND by ValidateIsEmpty, and CpfCnpj follows the same rule
        /// written out inline.
        /// </summary>
        private string _proprietarioNomeRazaoSocial = string.Empty;
        private string _proprietarioLogradouro = string.Empty;
        private string _proprietarioNumero = string.Empty;
        private string _proprietarioBairro = string.Empty;
        private string _proprietarioMunicipio = string.Empty;
        private string _proprietarioUf = string.Empty;
        /// <summary>
        /// The full address is built from the raw contact values rather than from the
        /// ND-substituted fields around it, so an empty part shows up as a gap instead of ND.
        /// </summary>
        private string _proprietarioEnderecoCompleto = string.Empty;
        private string _proprietarioTelefoneDDD = string.Empty;
        private string _proprietarioTelefone = string.Empty;
        private string _proprietarioTelefoneCompleto = string.Empty;
        private string _proprietarioCelularDDD = string.Empty;
        private string _proprietarioCelular = string.Empty;
        private string _proprietarioCelularCompleto = string.Empty;
        private string _proprietarioCpfCnpj = string.Empty;
        private string _proprietarioCep = string.Empty;
        private string _proprietarioTelefoneCompletro = string.Empty;
        private string _proprietarioEmail = string.Empty;
        private string _proprietarioTelefoneCelular = string.Empty;
        private string _proprietarioFaxDDD = string.Empty;
        private string _proprietarioFax = string.Empty;
        private string _proprietarioFaxCompleto = string.Empty;
        private string _proprietarioComplemento = string.Empty;
        /// <summary>
        /// Vehicle characteristic fields keep their empty initial value when the characteristic
        /// lookup returns no rows. They become ND only when a row exists but the value read from it
        /// is an empty string.
        /// </summary>
        private string _caracteristicaPlaca = string.Empty;
        private string _caracteristicaRenavamCrlv = string.Empty;
        private string _caracteristicaCor = string.Empty;
        private string _caracteristicaEspecie = string.Empty;
        private string _caracteristicaTipoVeiculo = string.Empty;
        private string _caracteristicaPotencia = string.Empty;
        private string _caracteristicaCilindrada = string.Empty;
        private string _caracteristicaCombustivel = string.Empty;
        private string _caracteristicaCarrocaria = string.Empty;
        private string _caracteristicaCapacidadeCarga = string.Empty;
        private string _caracteristicaCapacidadePassageiros = string.Empty;
        private string _caracteristicaMarcaModeloVersao = string.Empty;
        private string _caracteristicaNotaFiscalVeiculo = string.Empty;
        private string _caracteristicaTara = string.Empty;
        private string _caracteristicaPbt = string.Empty;
        private string _caracteristicaCmt = string.Empty;
        private string _caracteristicaAnoFabricacao = string.Empty;
        private string _caracteristicaAnoModelo = string.Empty;
        private string _caracteristicaEspecieTipoVeiculo = string.Empty;
        private string _caracteristicaAltura = string.Empty;
        private string _caracteristicaLargura = string.Empty;
        private string _caracteristicaComprimento = string.Empty;
        /// <summary>
        /// Holds either the plate stored on the service or "NF: " followed by the vehicle invoice
        /// number, chosen by whether the plate has any characters once its mask is removed.
        /// </summary>
        private string _servicoPlacaNotaFiscal = string.Empty;
        /// <summary>
        /// Starts with the service's own chassis and is overwritten by the characteristic's chassis
        /// whenever a characteristic row is found, possibly with the "REM" suffix added.
        /// </summary>
        private string _servicoChassi = string.Empty;
        /// <summary>
        /// Invoice number of the service, left-padded with zeros to six digits. It stays empty when
        /// the service has no invoice.
        /// </summary>
        private string _notaFiscalNumero = string.Empty;
        /// <summary>
        /// Organ fields come from the organizational unit current when the constructor runs, not
        /// from anything stored on the service.
        /// </summary>
        private string _orgaoNomeRazaoSocial = string.Empty;
        private string _orgaoCarimbo = string.Empty;
        private string _orgaoCnpj = string.Empty;
        /// <summary>
        /// Inspection dates are kept as the strings the Inspecao object already formats, so the
        /// certificate shows whatever format that object produces.
        /// </summary>
        private string _inspecaoAberturaDataHora = string.Empty;
        private string _inspecaoEmissaoDataHora = string.Empty;
        private string _inspecaoVencimentoData = string.Empty;
        private string _inspecaoCsvNumeroFormatado = string.Empty;
        /// <summary>
        /// Both start at zero, which is what an instance from New() reports.
        /// </summary>
        private int _inspecaoCsvNumero;
        private int _inspecaoCsvDigitoVerificador;
        private string _inspecaoResponsavelTecnicoNome = string.Empty;
        private string _inspecaoResponsavelTecnicoCrea = string.Empty;
        /// <summary>
        /// Remarks text. Each remark description is appended followed by CRLF, so the text ends
        /// with a line break whenever at least one remark exists.
        /// </summary>
        private string _observacoesCsv = string.Empty;
        /// <summary>
        /// Main photos as raw bytes. They stay null when neither the process photos nor the manual
        /// photos supply them.
        /// </summary>
        private byte[] _foto1;
        private byte[] _foto2;
        private string _orgaoCodigoDravolin = string.Empty;
        private string _orgaoCodigoInmetro = string.Empty;
        /// <summary>
        /// CITV-specific characteristic fields. They are filled only when a CITV characteristic row
        /// exists for the characteristic that was found, and stay empty otherwise.
        /// </summary>
        private string _numeroRegistro = string.Empty;
        private string _marcaCaracteristicasCitv = string.Empty;
        private string _modeloCaracteristicasCitv = string.Empty;
        private string _quantidadeEixos = string.Empty;
        private string _tipoEixos = string.Empty;
        private string _numeroMotor = string.Empty;
        private string _marcaCarrocaria = string.Empty;
        private string _classeServico = string.Empty;
        private string _classeCarga = string.Empty;
        private string _classeVeiculo = string.Empty;
        private string _tipoCaixa = string.Empty;
        private string _marcaLimitador = string.Empty;
        private string _numeroLimitador = string.Empty;
        /// <summary>
        /// Process opening time and earliest concluded inspection opening. Both stay
        /// DateTime.MinValue when the process lookup returns no rows.
        /// </summary>
        private DateTime _dataProcesso = DateTime.MinValue;
        private DateTime _dataPrimeiraInspecao = DateTime.MinValue;
        private string _categoriaVeiculo = string.Empty;
        /// <summary>
        /// Transport flags copied as they are from the CITV characteristic row. They remain false
        /// when there is no such row.
        /// </summary>
        private bool _transporteCarga = false;
        private bool _transportePassageiros = false;
        /// <summary>
        /// Ordinance number and validity date copied from the organizational unit's extra data
        /// without the ND rule.
        /// </summary>
        private string _orgaoNumeroAnoPortaria = string.Empty;
        private DateTime _orgaoDataValidadePortaria = DateTime.MinValue;
        /// <summary>
        /// Location-based photos taken from the process photo list. They are only assigned when the
        /// process lookup returns a row.
        /// </summary>
        private byte[] _fotoTraseira;
        private byte[] _fotoDianteira;
        private byte[] _fotoPlaca;
        private byte[] _fotoPanoramica;
        /// <summary>
        /// Starts true so an instance from New() reads as a Dravolin service. The loading
        /// constructor always recomputes it.
        /// </summary>
        private bool _isServicoDravolin = true;
        #endregion

        #region Propriedades públicas
        /// <summary>
        /// Each property carries System.ComponentModel metadata (Browsable, Description,
        /// DisplayName, Category) that property grids and report designers read to list, label and
        /// group the fields. All properties are get-only and return what a constructor stored.
        /// </summary>
        [Browsable(true)]
        [Description("Nome do cliente do SIV"), DisplayName("Contratante nome/razão social"), Category("Dados")]
        public string ContratanteNomeRazaoSocial
        {
            get { return _contratanteNomeRazaoSocial; }
        }

        [Browsable(true)]
        [Description("CPF/CNPJ do cliente do SIV"), DisplayName("Contratante CPF/CNPJ"), Category("Dados")]
        public string ContratanteCpfCnpj
        {
            get { return _contratanteCpfCnpj; }
        }

        /// <summary>
        /// Driver name and CPF are the contact's stored values, with no ND substitution, so an
        /// empty value prints empty.
        /// </summary>
        [Browsable(true)]
        [Description("Nome do condutor"), DisplayName("Condutor nome"), Category("Dados")]
        public string CondutorNome
        {
            get { return _condutorNome; }
        }

        [Browsable(true)]
        [Description("CPF do condutor"), DisplayName("Condutor CPF"), Category("Dados")]
        public string CondutorCpf
        {
            get { return _condutorCpf; }
        }

        /// <summary>
        /// Owner properties return the ND-substituted values, so a blank field in the contact
        /// appears as ND on the certificate.
        /// </summary>
        [Browsable(true)]
        [Description("Nome do proprietário do veículo"), DisplayName("Proprietário nome/razão social"), Category("Dados")]
        public string ProprietarioNomeRazaoSocial
        {
            get { return _proprietarioNomeRazaoSocial; }
        }

        [Browsable(true)]
        [Description("Logradouro do proprietário do veículo"), DisplayName("Proprietário logradouro"), Category("Dados")]
        public string ProprietarioLogradouro
        {
            get { return _proprietarioLogradouro; }
        }

        [Browsable(true)]
        [Description("Número do endereço do proprietário do veículo"), DisplayName("Proprietário número"), Category("Dados")]
        public string ProprietarioNumero
        {
            get { return _proprietarioNumero; }
        }

        [Browsable(true)]
        [Description("Bairro do proprietário do veículo"), DisplayName("Proprietário bairro"), Category("Dados")]
        public string ProprietarioBairro
        {
            get { return _proprietarioBairro; }
        }


        [Browsable(true)]
        [Description("Município do proprietário do veículo"), DisplayName("Proprietário município"), Category("Dados")]
        public string ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
        }

        [Browsable(true)]
        [Description("UF do proprietário do veículo"), DisplayName("Proprietário UF"), Category("Dados")]
        public string ProprietarioUf
        {
            get { return _proprietarioUf; }
        }

        [Browsable(true)]
        [Description("Endereço completo do proprietário do veículo"), DisplayName("Proprietário endereço completo"), Category("Dados")]
        public string ProprietarioEnderecoCompleto
        {
            get { return _proprietarioEnderecoCompleto; }
        }

        [Browsable(true)]
        [Description("DDD do telefone do proprietário do veículo"), DisplayName("Proprietário telefone DDD"), Category("Dados")]
        public string ProprietarioTelefoneDDD
        {
            get { return _proprietarioTelefoneDDD; }
        }


        [Browsable(true)]
        [Description("Telefone do proprietário do veículo"), DisplayName("Proprietário telefone"), Category("Dados")]
        public string ProprietarioTelefone
        {
            get { return _proprietarioTelefone; }
        }

        /// <summary>
        /// Composed on each read from the DDD and number fields. With DDD "11" and number
        /// "5555-0000" it returns "11 / 5555-0000", with both empty in the contact it returns "ND /
        /// ND", and an instance from New() returns " / ".
        /// </summary>
        [Browsable(true)]
        [Description("Telefone completo do proprietário do veículo"), DisplayName("Proprietário telefone completo"), Category("Dados")]
        public string ProprietarioTelefoneCompleto
        {
            get { return string.Format("{0} / {1}", _proprietarioTelefoneDDD, _proprietarioTelefone); }
        }

        [Browsable(true)]
        [Description("DDD do celular do proprietário do veículo"), DisplayName("Proprietário celular DDD"), Category("Dados")]
        public string ProprietarioCelularDDD
        {
            get { return _proprietarioCelularDDD; }
        }

        [Browsable(true)]
        [Description("Telefone da proprietário do veículo"), DisplayName("Proprietário celular"), Category("Dados")]
        public string ProprietarioCelular
        {
            get { return _proprietarioCelular; }
        }

        /// <summary>
        /// Same composition for the cell phone, from the Telefone2DDD and Telefone2 values. For
        /// example, "21" and "98888-0000" give "21 / 98888-0000".
        /// </summary>
        [Browsable(true)]
        [Description("Telefone completo do proprietário do veículo"), DisplayName("Proprietário celular completo"), Category("Dados")]
        public string ProprietarioCelularCompleto
        {
            get { return string.Format("{0} / {1}", _proprietarioCelularDDD, _proprietarioCelular); }
        }

        /// <summary>
        /// Returns ND when the contact's CpfCnpj is an empty string, and the stored CPF or CNPJ
        /// text otherwise.
        /// </summary>
        [Browsable(true)]
        [Description("CPF/CNPJ do proprietário do veículo"), DisplayName("Proprietário CPF/CNPJ"), Category("Dados")]
        public string ProprietarioCpfCnpj
        {
            get { return _proprietarioCpfCnpj; }
        }

        [Browsable(true)]
        [Description("CEP do proprietário do veículo"), DisplayName("Proprietário CEP"), Category("Dados")]
        public string ProprietarioCep
        {
            get { return _proprietarioCep; }
        }

        [Browsable(true)]
        [Description("Telefone completo do proprietário do veículo"), DisplayName("Proprietário telefone completo"), Category("Dados")]
        public string ProprietarioTelefoneCompletro
        {
            get { return _proprietarioTelefoneCompletro; }
        }

        [Browsable(true)]
        [Description("Email do proprietário do veículo"), DisplayName("Proprietário email"), Category("Dados")]
        public string ProprietarioEmail
        {
            get { return _proprietarioEmail; }
        }

        [Browsable(true)]
        [Description("Telefone celular do proprietário do veículo"), DisplayName("Proprietário telefone celular"), Category("Dados")]
        public string ProprietarioTelefoneCelular
        {
            get { return _proprietarioTelefoneCelular; }
        }

        [Browsable(true)]
        [Description("DDD do Fax do proprietário do veículo"), DisplayName("Proprietário Fax DDD"), Category("Dados")]
        public string ProprietarioFaxDDD
        {
            get { return _proprietarioFaxDDD; }
        }

        [Browsable(true)]
        [Description("Fax do proprietário do veículo"), DisplayName("Proprietário Fax"), Category("Dados")]
        public string ProprietarioFax
        {
            get { return _proprietarioFax; }
        }

        [Browsable(true)]
        [Description("Fax completo do proprietário do veículo"), DisplayName("Proprietário Fax completo"), Category("Dados")]
        public string ProprietarioFaxCompleto
        {
            get { return _proprietarioFaxCompleto; }
        }

        [Browsable(true)]
        [Description("Complemento do endereço do proprietário do veículo"), DisplayName("Proprietário complemento"), Category("Dados")]
        public string ProprietarioComplemento
        {
            get { return _proprietarioComplemento; }
        }

        /// <summary>
        /// Plate stored on the characteristic. It can differ from ServicoPlacaNotaFiscal, which
        /// comes from the plate stored on the service.
        /// </summary>
        [Browsable(true)]
        [Description("Placa do veículo gravada no SIV"), DisplayName("Placa"), Category("Características do veículo")]
        public string CaracteristicaPlaca
        {
            get { return _caracteristicaPlaca; }
        }

        /// <summary>
        /// Renavam comes from the separate CRLV characteristic, CaracteristicaCrlvSerproId or
        /// CaracteristicaCrlvId, not from the current characteristic.
        /// </summary>
        [Browsable(true)]
        [Description("Renavam do CRLV"), DisplayName("Renavam do CRLV"), Category("Características do veículo")]
        public string CaracteristicaRenavamCrlv
        {
            get { return _caracteristicaRenavamCrlv; }
        }

        [Browsable(true)]
        [Description("Cor do veículo gravada no SIV"), DisplayName("Cor"), Category("Características do veículo")]
        public string CaracteristicaCor
        {
            get { return _caracteristicaCor; }
        }

        [Browsable(true)]
        [Description("Espécie do veículo gravada no SIV"), DisplayName("Espécie"), Category("Características do veículo")]
        public string CaracteristicaEspecie
        {
            get { return _caracteristicaEspecie; }
        }

        [Browsable(true)]
        [Description("Tipo do veículo gravado no SIV"), DisplayName("Tipo de Veículo"), Category("Características do veículo")]
        public string CaracteristicaTipoVeiculo
        {
            get { return _caracteristicaTipoVeiculo; }
        }

        [Browsable(true)]
        [Description("Potência do veículo gravada no SIV"), DisplayName("Potência"), Category("Características do veículo")]
        public string CaracteristicaPotencia
        {
            get { return _caracteristicaPotencia; }
        }

        [Browsable(true)]
        [Description("Cilindrada do veículo gravada no SIV"), DisplayName("Cilindrada"), Category("Características do veículo")]
        public string CaracteristicaCilindrada
        {
            get { return _caracteristicaCilindrada; }
        }

        [Browsable(true)]
        [Description("Combustível do veículo gravado no SIV"), DisplayName("Combustível"), Category("Características do veículo")]
        public string CaracteristicaCombustivel
        {
            get { return _caracteristicaCombustivel; }
        }

        [Browsable(true)]
        [Description("Carrocaria do veículo gravada no SIV"), DisplayName("Carrocaria"), Category("Características do veículo")]
        public string CaracteristicaCarrocaria
        {
            get { return _caracteristicaCarrocaria; }
        }

        /// <summary>
        /// Load capacity, CMT, tara and PBT are numbers formatted with the N2 pattern of the
        /// current culture. For example, 12500 becomes "12,500.00" under en-US and "12.500,00"
        /// under pt-BR.
        /// </summary>
        [Browsable(true)]
        [Description("Capacidade de carga do veículo gravada no SIV"), DisplayName("Capacidade de Carga"), Category("Características do veículo")]
        public string CaracteristicaCapacidadeCarga
        {
            get { return _caracteristicaCapacidadeCarga; }
        }


        /// <summary>
        /// Passenger capacity, displacement, power and years are converted with a plain ToString,
        /// so they carry no grouping or fixed decimals.
        /// </summary>
        [Browsable(true)]
        [Description("Capacidade de passageiros do veículo gravada no SIV"), DisplayName("Capacidade de Passageiros"), Category("Características do veículo")]
        public string CaracteristicaCapacidadePassageiros
        {
            get { return _caracteristicaCapacidadePassageiros; }
        }

        [Browsable(true)]
        [Description("Marca, modelo e versão do veículo gravada no SIV"), DisplayName("Marca, modelo e versão"), Category("Características do veículo")]
        public string CaracteristicaMarcaModeloVersao
        {
            get { return _caracteristicaMarcaModeloVersao; }
        }

        [Browsable(true)]
        [Description("Nota fiscal do veículo gravada no SIV"), DisplayName("Nota fiscal do veículo"), Category("Características do veículo")]
        public string CaracteristicaNotaFiscalVeiculo
        {
            get { return _caracteristicaNotaFiscalVeiculo; }
        }

        [Browsable(true)]
        [Description("Tara do veículo gravada no SIV"), DisplayName("Tara"), Category("Características do veículo")]
        public string CaracteristicaTara
        {
            get { return _caracteristicaTara; }
        }

        [Browsable(true)]
        [Description("Peso Bruto Total do veículo gravado no SIV"), DisplayName("PBT"), Category("Características do veículo")]
        public string CaracteristicaPbt
        {
            get { return _caracteristicaPbt; }
        }

        [Browsable(true)]
        [Description("Capacidade máxima de tração do cavalo mecânico do veículo gravada no SIV"), DisplayName("CMT"), Category("Características do veículo")]
        public string CaracteristicaCmt
        {
            get { return _caracteristicaCmt; }
        }

        [Browsable(true)]
        [Description("Ano de fabricação do veículo gravado no SIV"), DisplayName("Ano de fabricação"), Category("Características do veículo")]
        public string CaracteristicaAnoFabricacao
        {
            get { return _caracteristicaAnoFabricacao; }
        }

        [Browsable(true)]
        [Description("Ano de modelo do veículo gravado no SIV"), DisplayName("Ano de modelo"), Category("Características do veículo")]
        public string CaracteristicaAnoModelo
        {
            get { return _caracteristicaAnoModelo; }
        }


        /// <summary>
        /// Composed on read from species and type. For example, "S1" and "T1" give "S1 / T1", and
        /// an empty species in a found row shows as "ND / T1".
        /// </summary>
        [Browsable(true)]
        [Description("Espécie e tipo do veículo gravado no SIV"), DisplayName("Espécie e tipo do veículo"), Category("Características do veículo")]
        public string CaracteristicaEspecieTipoVeiculo
        {
            get { return string.Format("{0} / {1}", _caracteristicaEspecie, _caracteristicaTipoVeiculo); }
        }

        [Browsable(true)]
        [Description("Altura do veículo gravada no SIV"), DisplayName("Altura"), Category("Características do veículo")]
        public string CaracteristicaAltura
        {
            get { return _caracteristicaAltura; }
        }

        [Browsable(true)]
        [Description("Largura do veículo gravado no SIV"), DisplayName("Largura"), Category("Características do veículo")]
        public string CaracteristicaLargura
        {
            get { return _caracteristicaLargura; }
        }

        [Browsable(true)]
        [Description("Comprimento do veículo gravado no SIV"), DisplayName("Comprimento"), Category("Características do veículo")]
        public string CaracteristicaComprimento
        {
            get { return _caracteristicaComprimento; }
        }

        /// <summary>
        /// Service fields hold the plate-or-invoice text and the chassis, with the chassis carrying
        /// the "REM" suffix when remarking type 1 applies.
        /// </summary>
        [Browsable(true)]
        [Description("Placa do veículo ou Nota Fiscal gravados no SIV"), DisplayName("Placa ou Nota Fiscal"), Category("Serviço")]
        public string ServicoPlacaNotaFiscal
        {
            get { return _servicoPlacaNotaFiscal; }
        }

        [Browsable(true)]
        [Description("Chassi do veículo gravado no SIV"), DisplayName("Chassi"), Category("Serviço")]
        public string ServicoChassi
        {
            get { return _servicoChassi; }
        }

        [Browsable(true)]
        [Description("Número da nota fiscal do veículo gravado no SIV"), DisplayName("Número da nota fiscal"), Category("Serviço")]
        public string NotaFiscalNumero
        {
            get { return _notaFiscalNumero; }
        }

        [Browsable(true)]
        [Description("Nome do órgão realizador da inspeção"), DisplayName("Órgão realizador - Nome"), Category("Unidade organizacional"), OtimizaAdvProp(Hiden = false)]
        public string OrgaoNomeRazaoSocial
        {
            get { return _orgaoNomeRazaoSocial; }
        }

        [Browsable(true)]
        [Description("Carimbo do órgão gravado no SIV"), DisplayName("Carimbo"), Category("Unidade organizacional"), OtimizaAdvProp(Hiden = false)]
        public string OrgaoCarimbo
        {
            get { return _orgaoCarimbo; }
        }

        [Browsable(true)]
        [Description("CNPJ do órgão realizador da inspeção"), DisplayName("CNPJ do Órgão"), Category("Unidade organizacional"), OtimizaAdvProp(Hiden = false)]
        public string OrgaoCnpj
        {
            get { return _orgaoCnpj; }
        }

        [Browsable(true)]
        [Description("Data e hora da abertura da inspeção"), DisplayName("Abertura da inspeção em"), Category("Inspeção"), OtimizaAdvProp(Hiden = false)]
        public string InspecaoAberturaDataHora
        {
            get { return _inspecaoAberturaDataHora; }
        }

        [Browsable(true)]
        [Description("Data e hora da emissão da inspeção"), DisplayName("Emissão da inspeção em"), Category("Inspeção"), OtimizaAdvProp(Hiden = false)]
        public string InspecaoEmissaoDataHora
        {
            get { return _inspecaoEmissaoDataHora; }
        }

        [Browsable(true)]
        [Description("Data do vencimento da validade da inspeção"), DisplayName("Vencimento da validade da inspeção"), Category("Inspeção"), OtimizaAdvProp(Hiden = false)]
        public string InspecaoVencimentoData
        {
            get { return _inspecaoVencimentoData; }
        }

        [Browsable(true)]
        [Description("Formatado do número do CSV de inspeção"), DisplayName("Número de segurança do CSV"), Category("Inspeção"), OtimizaAdvProp(Hiden = false)]
        public string InspecaoCsvNumeroFormatado
        {
            get { return _inspecaoCsvNumeroFormatado; }
        }

        [Browsable(true)]
        [Description("Número do CSV de inspeção"), DisplayName("Número do CSV"), Category("Inspeção"), OtimizaAdvProp(Hiden = false)]
        public int InspecaoCsvNumero
        {
            get { return _inspecaoCsvNumero; }
        }

        [Browsable(true)]
        [Description("Dígito verificador do CSV de inspeção"), DisplayName("Dígito verificador do CSV"), Category("Inspeção"), OtimizaAdvProp(Hiden = false)]
        public int InspecaoCsvDigitoVerificador
        {
            get { return _inspecaoCsvDigitoVerificador; }
        }

        /// <summary>
        /// Responsible technician name and CREA come from the inspection's ConfirmadoNome and
        /// ConfirmadoCrea as stored.
        /// </summary>
        [Browsable(true)]
        [Description("Inspeção do veículo - Nome do responsável técnico cadastrado no SIV"), DisplayName("Inspeção do veículo"), Category("Inspeção"), OtimizaAdvProp(Hiden = false)]
        public string InspecaoResponsavelTecnicoNome
        {
            get { return _inspecaoResponsavelTecnicoNome; }
        }

        [Browsable(true)]
        [Description("Inspeção do veículo - CREA do responsável técnico cadastrado no SIV"), DisplayName("Inspeção do veículo"), Category("Inspeção"), OtimizaAdvProp(Hiden = false)]
        public string InspecaoResponsavelTecnicoCrea
        {
            get { return _inspecaoResponsavelTecnicoCrea; }
        }

        [Browsable(true)]
        [Description("Observações gravadas no SIV"), DisplayName("Observações"), Category("Inspeção"), OtimizaAdvProp(Hiden = false)]
        public string ObservacoesCsv
        {
            get { return _observacoesCsv; }
        }

        /// <summary>
        /// Foto1 and Foto2 are settled in the constructor in three passes. The first pass uses the
        /// letter in each process photo name, the second the first two manual photos when the
        /// service enables them, and the third manual photos flagged as rear or chassis. Whichever
        /// pass sets a photo last wins.
        /// </summary>
        [Browsable(true)]
        [Description("Foto 1 gravada no SIV"), DisplayName("Foto 1"), Category("Fotos"), OtimizaAdvProp(Hiden = false)]
        public byte[] Foto1
        {
            get { return _foto1; }
        }

        [Browsable(true)]
        [Description("Foto 2 gravada no SIV"), DisplayName("Foto 2"), Category("Fotos"), OtimizaAdvProp(Hiden = false)]
        public byte[] Foto2
        {
            get { return _foto2; }
        }

        /// <summary>
        /// Codes are turned into text with ToString from the unit's extra data, so they never pass
        /// through the ND rule.
        /// </summary>
        [Browsable(true)]
        [Description("Código do Orgão no DRAVOLIN"), DisplayName("Código do Orgão no DRAVOLIN"), Category("Unidade organizacional"), OtimizaAdvProp(Hiden = false)]
        public string OrgaoCodigoDravolin
        {
            get { return _orgaoCodigoDravolin; }
        }

        [Browsable(true)]
        [Description("Código do Orgão no INMETRO"), DisplayName("Código do Orgão no INMETRO"), Category("Unidade organizacional"), OtimizaAdvProp(Hiden = false)]
        public string OrgaoCodigoInmetro
        {
            get { return _orgaoCodigoInmetro; }
        }

        /// <summary>
        /// The registration number and the fields down to NumeroLimitador come from the CITV
        /// characteristic row and stay empty when there is none.
        /// </summary>
        [Browsable(true)]
        [Description("Número do registro do certificado"), DisplayName("Número do registro do certificado"), Category("Certificado"), OtimizaAdvProp(Hiden = false)]
        public string NumeroRegistro
        {
            get { return _numeroRegistro; }
        }

        [Browsable(true)]
        [Description("Fabricante ou marca do veículo nas características da CITV"), DisplayName("Fabricante ou marca"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string MarcaCaracteristicasCitv
        {
            get { return _marcaCaracteristicasCitv; }
        }

        [Browsable(true)]
        [Description("Modelo do veículo nas características da CITV"), DisplayName("Modelo do veículo"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string ModeloCaracteristicasCitv
        {
            get { return _modeloCaracteristicasCitv; }
        }

        [Browsable(true)]
        [Description("Quantidade de eixos nas características da CITV"), DisplayName("Quantidade de eixos"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string QuantidadeEixos
        {
            get { return _quantidadeEixos; }
        }

        [Browsable(true)]
        [Description("Tipo de eixo nas características da CITV"), DisplayName("Tipo de eixo"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string TipoEixos
        {
            get { return _tipoEixos; }
        }

        [Browsable(true)]
        [Description("Número do motor do veículo"), DisplayName("Número do motor"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string NumeroMotor
        {
            get { return _numeroMotor; }
        }

        [Browsable(true)]
        [Description("Marca da carrocaria do veículo"), DisplayName("Marca da carrocaria"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string MarcaCarrocaria
        {
            get { return _marcaCarrocaria; }
        }

        [Browsable(true)]
        [Description("Classe de Serviço do veículo"), DisplayName("Classe de Serviço"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string ClasseServico
        {
            get { return _classeServico; }
        }

        [Browsable(true)]
        [Description("Classe de carga do veículo"), DisplayName("Classe de carga"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string ClasseCarga
        {
            get { return _classeCarga; }
        }

        [Browsable(true)]
        [Description("Classe do veículo"), DisplayName("Classe do veículo"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string ClasseVeiculo
        {
            get { return _classeVeiculo; }
        }

        [Browsable(true)]
        [Description("Tipo da caixa do veículo"), DisplayName("Tipo da caixa"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string TipoCaixa
        {
            get { return _tipoCaixa; }
        }

        [Browsable(true)]
        [Description("Marca do limitador do veículo"), DisplayName("Marca do limitador"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string MarcaLimitador
        {
            get { return _marcaLimitador; }
        }

        [Browsable(true)]
        [Description("Número do limitador do veículo"), DisplayName("Número do limitador"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string NumeroLimitador
        {
            get { return _numeroLimitador; }
        }

        /// <summary>
        /// DataProcesso is the opening time of the process the inspection belongs to.
        /// DataPrimeiraInspecao starts from it and is moved back to the earliest opening time among
        /// concluded inspections of the same service.
        /// </summary>
        [Browsable(true)]
        [Description("Data e hora da primeira inspeção do processo"), DisplayName("Data e hora da primeira inspeção"), Category("Inspeção"), OtimizaAdvProp(Hiden = false)]
        public DateTime DataProcesso
        {
            get { return _dataProcesso; }
        }

        [Browsable(true)]
        [Description("Data da última inspeção à reprovada"), DisplayName("Quando reprovada"), Category("Inspeção"), OtimizaAdvProp(Hiden = false)]
        public DateTime DataPrimeiraInspecao
        {
            get { return _dataPrimeiraInspecao; }
        }

        /// <summary>
        /// Category comes from the process's ClassificacaoVeicular, not from the vehicle
        /// characteristic.
        /// </summary>
        [Browsable(true)]
        [Description("Categoria do veículo gravada no SIV"), DisplayName("Categoria do veículo"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public string CategoriaVeiculo
        {
            get { return _categoriaVeiculo; }
        }

        [Browsable(true)]
        [Description("Tipo de Transporte de carga"), DisplayName("Transporte de carga"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public bool TransporteCarga
        {
            get { return _transporteCarga; }
        }

        [Browsable(true)]
        [Description("Tipo de Transporte de passageiros"), DisplayName("Transporte de carga"), Category("Características do veículo"), OtimizaAdvProp(Hiden = false)]
        public bool TransportePassageiros
        {
            get { return _transportePassageiros; }
        }

        [Browsable(true)]
        [Description("Número do ano da portaria"), DisplayName("Número do ano da portaria"), Category("Portaria do órgão"), OtimizaAdvProp(Hiden = false)]
        public string OrgaoNumeroAnoPortaria
        {
            get { return _orgaoNumeroAnoPortaria; }
        }

        [Browsable(true)]
        [Description("Data da validade da portaria"), DisplayName("Data da validade da portaria"), Category("Portaria do órgão"), OtimizaAdvProp(Hiden = false)]
        public DateTime OrgaoDataValidadePortaria
        {
            get { return _orgaoDataValidadePortaria; }
        }

        /// <summary>
        /// Same date as OrgaoDataValidadePortaria turned into text with DateTime.ToString(). That
        /// call uses the current culture's general date and time pattern, so the text includes the
        /// time part.
        /// </summary>
        [Browsable(true)]
        [Description("Data da validade da portaria"), DisplayName("Data da validade da portaria"), Category("Portaria do órgão"), OtimizaAdvProp(Hiden = false)]
        public string OrgaoDataValidadePortariaString
        {
            get { return _orgaoDataValidadePortaria.ToString(); }
        }

        /// <summary>
        /// Looked up by location in the process photo list. These photos stay null when the process
        /// lookup finds no row.
        /// </summary>
        [Browsable(true)]
        [Description("Foto da Traseira"), DisplayName("Foto da Traseira"), Category("Fotos"), OtimizaAdvProp(Hiden = false)]
        public byte[] FotoTraseira
        {
            get { return _fotoTraseira; }
        }

        [Browsable(true)]
        [Description("Foto da dianteira"), DisplayName("Foto da dianteira"), Category("Fotos"), OtimizaAdvProp(Hiden = false)]
        public byte[] FotoDianteira
        {
            get { return _fotoDianteira; }
        }

        [Browsable(true)]
        [Description("Foto da placa"), DisplayName("Foto da placa"), Category("Fotos"), OtimizaAdvProp(Hiden = false)]
        public byte[] FotoPlaca
        {
            get { return _fotoPlaca; }
        }

        [Browsable(true)]
        [Description("Foto panorâmica"), DisplayName("Foto panorâmica"), Category("Fotos"), OtimizaAdvProp(Hiden = false)]
        public byte[] FotoPanoramica
        {
            get { return _fotoPanoramica; }
        }


        [Browsable(true)]
        [Description("Se o serviço utilzado para geração do CITV foi do Dravolin"), DisplayName("É um serviço no padrão Dravolin"), Category("Serviço"), OtimizaAdvProp(Hiden = false)]
        public bool IsServicoDravolin
        {
            get { return _isServicoDravolin; }
        }
        #endregion

        #region Construtores
        /// <summary>
        /// Returns an instance that holds only the field initial values: empty strings, zero CSV
        /// numbers, null photos and DateTime.MinValue dates. GetDataSetRepresentation and
        /// SaveXmlSchema still work on it.
        /// </summary>
        public static DadosCitv New()
        {
            return new DadosCitv();
        }
        #endregion

        #region Construtores
        /// <summary>
        /// Cria um novo dado do laudo
        /// </summary>
        private DadosCitv()
        {

        }

        /// <summary>
        /// Runs every lookup of the loading constructor synchronously. Any exception a lookup
        /// throws, including the InvalidOperationException for a failed SERPRO lookup, reaches the
        /// caller, and no instance is returned.
        /// </summary>
        public static DadosCitv Get(Servico servico, Inspecao inspecao)
        {
            return new DadosCitv(servico, inspecao);
        }

        /// <summary>
        /// Reads the type, contact ids, characteristic ids, plate, chassis and manual-photo flag
        /// from the service. From the inspection it reads the CSV fields, date strings, confirmer,
        /// ProcessoId, Id and ServicoId. Both arguments must be non-null, because the first member
        /// access on a null one throws NullReferenceException.
        /// </summary>
        private DadosCitv(Servico servicoInstance, Inspecao inspecaoInstance)
        {
            // Only LaudoDravolin and LaudoSerpro count as Dravolin services. Every other type,
            // LaudoAuditoriaSerpro among them, gets the audit/training notice prepended to the
            // remarks below.
            _isServicoDravolin = servicoInstance.TipoServico == TipoServicoEnum.LaudoDravolin || servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro;
            #region Pendências Servico
            // Default chassis, kept only if the characteristic blocks below find no row.
            _servicoChassi = servicoInstance.Chassi;
            #endregion

            #region Proprietário
            // Owner contact, from which every owner field below is read.
            Contato proprietarioInstance = Contato.Get(servicoInstance.ProprietarioId);

            ValidateIsEmpty(proprietarioInstance.NomeRazaoSocial, ref _proprietarioNomeRazaoSocial);

            // The ND rule is written out inline here. A null CpfCnpj makes this Equals call throw
            // NullReferenceException, whereas ValidateIsEmpty would simply copy the null.
            if (proprietarioInstance.CpfCnpj.Equals(string.Empty))
                _proprietarioCpfCnpj = "ND";
            else
                _proprietarioCpfCnpj = proprietarioInstance.CpfCnpj;

            // Each call stores the contact value or ND into the named field through ref.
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
            ValidateIsEmpty(proprietarioInstance.Complemento, ref _proprietarioComplemento);
            ValidateIsEmpty(proprietarioInstance.Email, ref _proprietarioEmail);
            // With Logradouro "Rua A", Numero "10" and Bairro "Centro", an empty Complemento gives
            // "Rua A, 10 - Centro" and Complemento "Apto 2" gives "Rua A, 10 - Apto 2 - Centro".
            _proprietarioEnderecoCompleto = string.Format("{0}, {1}", proprietarioInstance.Logradouro, proprietarioInstance.Numero);
            // A null Complemento is not equal to string.Empty, so it takes the second branch,
            // where string.Format renders it as empty text and yields "Rua A, 10 -  - Centro".
            if (proprietarioInstance.Complemento == string.Empty)
                _proprietarioEnderecoCompleto = _proprietarioEnderecoCompleto + " - " + proprietarioInstance.Bairro;
            else
                _proprietarioEnderecoCompleto += string.Format(" - {0} - {1}", proprietarioInstance.Complemento, proprietarioInstance.Bairro);

            #endregion

            #region Condutor
            // Driver and client values are copied without the ND rule, so an empty name or CPF
            // prints empty.
            Contato condutorInstance = Contato.Get(servicoInstance.CondutorId);
            _condutorNome = condutorInstance.NomeRazaoSocial;
            _condutorCpf = condutorInstance.CpfCnpj;
            #endregion

            #region Contratante
            // The contracting client is read from ClienteId, which can be a different contact from
            // the owner and the driver.
            Contato contratanteInstance = Contato.Get(servicoInstance.ClienteId);
            _contratanteNomeRazaoSocial = contratanteInstance.NomeRazaoSocial;
            _contratanteCpfCnpj = contratanteInstance.CpfCnpj;
            #endregion

            #region	Caracteristica
            // SERPRO and SERPRO audit services read characteristics from the SERPRO tables, and
            // every other type reads the regular tables. The two branches fill the same fields in
            // the same order.
            if (servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro)
            {
                CaracteristicaSerproViewListInfo caracteristicaViewListInfo;
                // If the lookup fails, construction stops here with an exception, so no
                // certificate with missing organ, inspection, remarks or photos is returned.
                if (!CaracteristicaSerproViewListInfo.TryGetById(servicoInstance.CaracteristicaAtualSerproId, out caracteristicaViewListInfo).Sucesso)
                    throw new InvalidOperationException("Não foi possível obter a característica SERPRO do serviço.");

                // Only the first row is used. With no rows, every characteristic field and the
                // plate text stay empty, and the chassis keeps the service's value.
                if (caracteristicaViewListInfo.Count > 0)
                {
                    // RemoveMask strips formatting, so a plate made only of mask characters counts
                    // as empty. For example, NotaFiscalVeiculoNumero 4521 gives "NF: 4521", while
                    // a non-empty plate is stored with its mask exactly as read from the service.
                    if (MaskedString.RemoveMask(servicoInstance.Placa) == string.Empty)
                        _servicoPlacaNotaFiscal = string.Format("NF: {0}", caracteristicaViewListInfo[0].NotaFiscalVeiculoNumero.ToString());
                    else ValidateIsEmpty(servicoInstance.Placa, ref _servicoPlacaNotaFiscal);
                    // Overwrites the service chassis set earlier. An empty characteristic chassis
                    // becomes ND here rather than falling back to the service chassis.
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Chassi, ref _servicoChassi);
                    // The check reads the raw chassis, so an empty chassis stored as ND never gets
                    // the suffix. For example, "ABC123" with ChassiTipoRemarcacao 1 becomes
                    // "ABC123REM", with no separator.
                    if (caracteristicaViewListInfo[0].Chassi != string.Empty && caracteristicaViewListInfo[0].ChassiTipoRemarcacao == 1)
                        _servicoChassi += "REM";
                    ValidateIsEmpty(caracteristicaViewListInfo[0].EspecieVeiculo, ref _caracteristicaEspecie);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].TipoVeiculo, ref _caracteristicaTipoVeiculo);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Combustivel, ref _caracteristicaCombustivel);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Carrocaria, ref _caracteristicaCarrocaria);
                    // Numeric values are turned into text before the ND check, so these fields
                    // hold their printed digits.
                    ValidateIsEmpty(caracteristicaViewListInfo[0].CapacidadePassageiros.ToString(), ref _caracteristicaCapacidadePassageiros);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].CapacidadeCarga.ToString("N2"), ref _caracteristicaCapacidadeCarga);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cilindradas.ToString(), ref _caracteristicaCilindrada);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cmt.ToString("N2"), ref _caracteristicaCmt);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Tara.ToString("N2"), ref _caracteristicaTara);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cor, ref _caracteristicaCor);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].MarcaModelo, ref _caracteristicaMarcaModeloVersao);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Potencia.ToString(), ref _caracteristicaPotencia);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Pbt.ToString("N2"), ref _caracteristicaPbt);
                    // Years are converted with ToString, so the certificate shows them exactly as
                    // that conversion yields.
                    ValidateIsEmpty(caracteristicaViewListInfo[0].AnoFabricacao.ToString(), ref _caracteristicaAnoFabricacao);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].AnoModelo.ToString(), ref _caracteristicaAnoModelo);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].NotaFiscalVeiculoNumero.ToString(), ref _caracteristicaNotaFiscalVeiculo);
                    // Placa here is the characteristic's own plate and is independent of the
                    // plate-or-invoice text built above.
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Placa, ref _caracteristicaPlaca);

                    //Caracteristicas Citv
                    CaracteristicaCITVViewListInfo caracteristicaCitv = CaracteristicaCITVViewListInfo.ObterPorCaracteristicaSerproId(caracteristicaViewListInfo[0].Id);
                    // CITV data is keyed by the SERPRO characteristic id in this branch and by the
                    // regular characteristic id in the other branch. Only the first row is used.
                    if (caracteristicaCitv.Count > 0)
                    {
                        ValidateIsEmpty(caracteristicaCitv[0].Altura.ToString(), ref _caracteristicaAltura);
                        ValidateIsEmpty(caracteristicaCitv[0].Largura.ToString(), ref _caracteristicaLargura);
                        ValidateIsEmpty(caracteristicaCitv[0].Comprimento.ToString(), ref _caracteristicaComprimento);
                        ValidateIsEmpty(caracteristicaCitv[0].ClasseDeCarga.ToString(), ref _classeCarga);
                        ValidateIsEmpty(caracteristicaCitv[0].ClasseDeServico.ToString(), ref _classeServico);
                        ValidateIsEmpty(caracteristicaCitv[0].ClasseDeVeiculo.ToString(), ref _classeVeiculo);
                        ValidateIsEmpty(caracteristicaCitv[0].Marca.ToString(), ref _marcaCaracteristicasCitv);
                        ValidateIsEmpty(caracteristicaCitv[0].MarcaCarrocaria.ToString(), ref _marcaCarrocaria);
                        ValidateIsEmpty(caracteristicaCitv[0].MarcaLimitador.ToString(), ref _marcaLimitador);
                        ValidateIsEmpty(caracteristicaCitv[0].Modelo.ToString(), ref _modeloCaracteristicasCitv);
                        ValidateIsEmpty(caracteristicaCitv[0].NRegistro.ToString(), ref _numeroRegistro);
                        ValidateIsEmpty(caracteristicaCitv[0].NumeroLimitador.ToString(), ref _numeroLimitador);
                        ValidateIsEmpty(caracteristicaCitv[0].NumeroMotor.ToString(), ref _numeroMotor);
                        ValidateIsEmpty(caracteristicaCitv[0].QtdeEixosChassi.ToString(), ref _quantidadeEixos);
                        ValidateIsEmpty(caracteristicaCitv[0].TipoDeCaixa.ToString(), ref _tipoCaixa);
                        ValidateIsEmpty(caracteristicaCitv[0].TipoEixoChassi.ToString(), ref _tipoEixos);
                        // Booleans are copied directly, with no ND rule.
                        _transporteCarga = caracteristicaCitv[0].TransporteCarga;
                        _transportePassageiros = caracteristicaCitv[0].TransportePassageiros;
                    }
                }

                // CRLV data uses its own SERPRO id, separate from the current characteristic, and
                // is looked up only to supply the Renavam.
                CaracteristicaSerproViewListInfo caracteristicaCrlvViewListInfo;
                // A failed CRLV lookup stops construction with an exception as well, the same way
                // as the lookup above.
                if (!CaracteristicaSerproViewListInfo.TryGetById(servicoInstance.CaracteristicaCrlvSerproId, out caracteristicaCrlvViewListInfo).Sucesso)
                    throw new InvalidOperationException("Não foi possível obter a característica SERPRO do CRLV do serviço.");

                // The Renavam is set only when the CRLV lookup returns a row. Otherwise it stays
                // empty rather than ND.
                if (caracteristicaCrlvViewListInfo.Count > 0)
                {
                    ValidateIsEmpty(caracteristicaCrlvViewListInfo[0].Renavam, ref _caracteristicaRenavamCrlv);
                }
            }
            else
            {
                // The regular lookup is not checked for success. An empty result leaves the same
                // fields empty as in the SERPRO branch.
                CaracteristicaViewListInfo caracteristicaViewListInfo = CaracteristicaViewListInfo.GetPorId(servicoInstance.CaracteristicaAtualId);

                // Mirrors the SERPRO branch step for step, so a change to one branch usually needs
                // the same change in the other.
                if (caracteristicaViewListInfo.Count > 0)
                {
                    if (MaskedString.RemoveMask(servicoInstance.Placa) == string.Empty)
                        _servicoPlacaNotaFiscal = string.Format("NF: {0}", caracteristicaViewListInfo[0].NotaFiscalVeiculoNumero.ToString());
                    else ValidateIsEmpty(servicoInstance.Placa, ref _servicoPlacaNotaFiscal);
                    // Replaces the service chassis whenever a regular characteristic row exists,
                    // exactly as the SERPRO branch does.
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Chassi, ref _servicoChassi);
                    if (caracteristicaViewListInfo[0].Chassi != string.Empty && caracteristicaViewListInfo[0].ChassiTipoRemarcacao == 1)
                        _servicoChassi += "REM";
                    ValidateIsEmpty(caracteristicaViewListInfo[0].EspecieVeiculo, ref _caracteristicaEspecie);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].TipoVeiculo, ref _caracteristicaTipoVeiculo);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Combustivel, ref _caracteristicaCombustivel);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Carrocaria, ref _caracteristicaCarrocaria);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].CapacidadePassageiros.ToString(), ref _caracteristicaCapacidadePassageiros);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].CapacidadeCarga.ToString("N2"), ref _caracteristicaCapacidadeCarga);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cilindradas.ToString(), ref _caracteristicaCilindrada);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cmt.ToString("N2"), ref _caracteristicaCmt);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Tara.ToString("N2"), ref _caracteristicaTara);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Cor, ref _caracteristicaCor);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].MarcaModelo, ref _caracteristicaMarcaModeloVersao);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Potencia.ToString(), ref _caracteristicaPotencia);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Pbt.ToString("N2"), ref _caracteristicaPbt);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].AnoFabricacao.ToString(), ref _caracteristicaAnoFabricacao);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].AnoModelo.ToString(), ref _caracteristicaAnoModelo);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].NotaFiscalVeiculoNumero.ToString(), ref _caracteristicaNotaFiscalVeiculo);
                    ValidateIsEmpty(caracteristicaViewListInfo[0].Placa, ref _caracteristicaPlaca);

                    //Caracteristicas Citv
                    CaracteristicaCITVViewListInfo caracteristicaCitv = CaracteristicaCITVViewListInfo.ObterPorCaracteristicaId(caracteristicaViewListInfo[0].Id);
                    // Same CITV fields as the SERPRO branch, keyed by the regular characteristic
                    // id.
                    if (caracteristicaCitv.Count > 0)
                    {
                        ValidateIsEmpty(caracteristicaCitv[0].Altura.ToString(), ref _caracteristicaAltura);
                        ValidateIsEmpty(caracteristicaCitv[0].Largura.ToString(), ref _caracteristicaLargura);
                        ValidateIsEmpty(caracteristicaCitv[0].Comprimento.ToString(), ref _caracteristicaComprimento);
                        ValidateIsEmpty(caracteristicaCitv[0].ClasseDeCarga.ToString(), ref _classeCarga);
                        ValidateIsEmpty(caracteristicaCitv[0].ClasseDeServico.ToString(), ref _classeServico);
                        ValidateIsEmpty(caracteristicaCitv[0].ClasseDeVeiculo.ToString(), ref _classeVeiculo);
                        ValidateIsEmpty(caracteristicaCitv[0].Marca.ToString(), ref _marcaCaracteristicasCitv);
                        ValidateIsEmpty(caracteristicaCitv[0].MarcaCarrocaria.ToString(), ref _marcaCarrocaria);
                        ValidateIsEmpty(caracteristicaCitv[0].MarcaLimitador.ToString(), ref _marcaLimitador);
                        ValidateIsEmpty(caracteristicaCitv[0].Modelo.ToString(), ref _modeloCaracteristicasCitv);
                        ValidateIsEmpty(caracteristicaCitv[0].NRegistro.ToString(), ref _numeroRegistro);
                        ValidateIsEmpty(caracteristicaCitv[0].NumeroLimitador.ToString(), ref _numeroLimitador);
                        ValidateIsEmpty(caracteristicaCitv[0].NumeroMotor.ToString(), ref _numeroMotor);
                        ValidateIsEmpty(caracteristicaCitv[0].QtdeEixosChassi.ToString(), ref _quantidadeEixos);
                        ValidateIsEmpty(caracteristicaCitv[0].TipoDeCaixa.ToString(), ref _tipoCaixa);
                        ValidateIsEmpty(caracteristicaCitv[0].TipoEixoChassi.ToString(), ref _tipoEixos);
                        _transporteCarga = caracteristicaCitv[0].TransporteCarga;
                        _transportePassageiros = caracteristicaCitv[0].TransportePassageiros;
                    }
                }

                // Renavam comes from the regular CRLV characteristic id, and stays empty when that
                // lookup returns no rows.
                CaracteristicaViewListInfo caracteristicaCrlvViewListInfo = CaracteristicaViewListInfo.GetPorId(servicoInstance.CaracteristicaCrlvId);
                if (caracteristicaCrlvViewListInfo.Count > 0)
                {
                    ValidateIsEmpty(caracteristicaCrlvViewListInfo[0].Renavam, ref _caracteristicaRenavamCrlv);
                }
            }
            #endregion

            #region Orgao
            // Reads the unit that UnidadeOrganizacionalInfo.Instance holds when the constructor
            // runs, so the organ on the certificate follows the current unit rather than the
            // service.
            UnidadeOrganizacionalDadosAdicionais unidadeOrganizacinalDados = UnidadeOrganizacionalDadosAdicionais.Get(UnidadeOrganizacionalInfo.Instance.Id);

            _orgaoNomeRazaoSocial = UnidadeOrganizacionalInfo.Instance.NomeRazaoSocial;
            _orgaoCarimbo = unidadeOrganizacinalDados.Carimbo;
            _orgaoCnpj = UnidadeOrganizacionalInfo.Instance.CpfCnpj;
            // The codes are converted with ToString and bypass ValidateIsEmpty, so they are never
            // replaced by ND.
            _orgaoCodigoDravolin = unidadeOrganizacinalDados.DravolinCodigo.ToString();
            _orgaoCodigoInmetro = unidadeOrganizacinalDados.InmetroCodigo.ToString();
            // Ordinance fields are copied as stored. The date feeds both OrgaoDataValidadePortaria
            // and its string form.
            _orgaoNumeroAnoPortaria = unidadeOrganizacinalDados.NumeroAnoPortaria;
            _orgaoDataValidadePortaria = unidadeOrganizacinalDados.DataValidadePortaria;
            #endregion

            #region Nota Fiscal
            // Takes the first invoice returned for the service. For example, 42 becomes "000042",
            // and a number longer than six digits is kept whole because PadLeft never truncates.
            NotaFiscalViewListInfo notaFiscalViewLisinfo = NotaFiscalViewListInfo.GetNotaFiscalPorServicoId(servicoInstance.Id);
            if (notaFiscalViewLisinfo.Count > 0)
                _notaFiscalNumero = notaFiscalViewLisinfo[0].Numero.ToString().PadLeft(6, '0');
            #endregion

            #region Inspecao
            _inspecaoCsvNumero = inspecaoInstance.DravolinCsvNumero;
            _inspecaoCsvDigitoVerificador = inspecaoInstance.DravolinCsvDigitoVerificador;
            // Serpro and Serpro-audit services show the Serpro formatted CSV number, and all
            // others show the Dravolin one. The raw number and check digit above always come from
            // the Dravolin fields, whatever the service type.
            _inspecaoCsvNumeroFormatado = servicoInstance.TipoServico == TipoServicoEnum.LaudoSerpro || servicoInstance.TipoServico == TipoServicoEnum.LaudoAuditoriaSerpro ? inspecaoInstance.NumeroCsvSeproFormatado : inspecaoInstance.DravolinCsvNumeroFormatado;
            // Dates arrive as ready-made strings from the inspection, so no date formatting
            // happens here.
            _inspecaoEmissaoDataHora = inspecaoInstance.InspecaoEmissaoDataHoraString;
            _inspecaoAberturaDataHora = inspecaoInstance.AberturaDataHoraString;
            _inspecaoVencimentoData = inspecaoInstance.InspecaoVencimentoDataString;
            // Responsible technician data is copied without the ND rule.
            _inspecaoResponsavelTecnicoNome = inspecaoInstance.ConfirmadoNome;
            _inspecaoResponsavelTecnicoCrea = inspecaoInstance.ConfirmadoCrea;


            // The notice has no trailing line break, so the first remark description follows it
            // directly on the same line.
            if (!_isServicoDravolin)
            {
                _observacoesCsv += "ESTE DOCUMENTO FOI EMITIDO UTILIZANDO O FLUXO DE AUDITORIA/TREINAMENTO E NÃO É VÁLIDO";
            }
            // Each description is followed by CRLF, so remarks "A" and "B" give "A", a line break,
            // "B" and a final line break. With no remarks on a Dravolin service the text stays
            // empty.
            foreach (ObservacaoChild item in ObservacaoList.Get(servicoInstance.Id))
            {
                _observacoesCsv += item.Descricao + "\r\n";
            }


            // Process data, process photos and the starting point for the earliest inspection date
            // all depend on this lookup returning at least one row. Only the first row is used.
            ProcessoViewListInfo processoViewInfo = ProcessoViewListInfo.GetPorId(inspecaoInstance.ProcessoId);
            if (processoViewInfo.Count > 0)
            {
                _dataProcesso = processoViewInfo[0].AberturaDataHora;
                // The vehicle category comes from the process rather than from the characteristics
                // read above.
                _categoriaVeiculo = processoViewInfo[0].ClassificacaoVeicular;
                // Seeds the minimum search at the end of the constructor with the process opening
                // time.
                _dataPrimeiraInspecao = _dataProcesso;
                #region Fotos
                // Photos are listed by process id, so they belong to the process and not only to
                // this inspection.
                FotoViewListInfo fotoViewListInfo = FotoViewListInfo.GetPorProcessoId(processoViewInfo[0].Id);

                foreach (FotoViewChildInfo item in fotoViewListInfo)
                {
                    // Each photo is classified by the single character at index 18 of its name:
                    // "L" sets Foto1, "P" sets Foto2, and other characters are ignored. A later
                    // photo with the same letter replaces an earlier one, and a name shorter than
                    // 19 characters makes Substring throw ArgumentOutOfRangeException.
                    switch (item.Nome.Substring(18, 1))
                    {
                        case "L":
                            _foto1 = item.ObterFoto();
                            break;
                        case "P":
                            _foto2 = item.ObterFoto();
                            break;
                    }
                }

                // Each location-based photo is fetched from the same process list through
                // ObterImagemPorLocalizacao.
                _fotoPlaca = fotoViewListInfo.ObterImagemPorLocalizacao(FotosLocalizacao.Placa);
                _fotoTraseira = fotoViewListInfo.ObterImagemPorLocalizacao(FotosLocalizacao.Traseira);
                _fotoPanoramica = fotoViewListInfo.ObterImagemPorLocalizacao(FotosLocalizacao.Panoramica);
                _fotoDianteira = fotoViewListInfo.ObterImagemPorLocalizacao(FotosLocalizacao.Dianteira);

                #endregion
            }


            #region Fotos manuais
            // Manual photos of the inspection are loaded whether or not
            // UtilizarFotoManualCertificado is set, because the flag checks in the loop below use
            // them in either case.
            FotosManualList fotosManuais = FotosManualList.Get(inspecaoInstance.Id);
            // When enabled, the first and second manual photos replace Foto1 and Foto2 from the
            // process. With only one manual photo, Foto2 keeps its process value.
            if (servicoInstance.UtilizarFotoManualCertificado)
            {
                if (fotosManuais.Count > 0)
                    _foto1 = fotosManuais[0].Imagem;
                if (fotosManuais.Count > 1)
                    _foto2 = fotosManuais[1].Imagem;
            }
            // Runs after the block above, so a photo flagged FotoCITraseira or FotoChassi wins
            // over both the process photos and the positional manual photos. A photo with both
            // flags sets both, and among several flagged photos the last one wins.
            foreach (FotoManualChild item in fotosManuais)
            {
                if (item.FotoCITraseira)
                    _foto1 = item.Imagem;
                if (item.FotoChassi)
                    _foto2 = item.Imagem;
            }
            #endregion

            #region Inspeção reprovada
            // Looks through every inspection of the same service, read through
            // inspecaoInstance.ServicoId.
            foreach (InspecaoViewChildInfo item in InspecaoViewListInfo.GetPorServicoId(inspecaoInstance.ServicoId))
            {
                // Keeps the earliest opening time among concluded inspections. For example, a
                // process opened on day 5 with concluded inspections opened on days 3 and 7 gives
                // day 3, and unfinished inspections are ignored. Without a process row the date is
                // DateTime.MinValue, which no inspection precedes, so it stays there.
                if (item.Concluido && item.AberturaDataHora < _dataPrimeiraInspecao)
                    _dataPrimeiraInspecao = item.AberturaDataHora;
            }
            #endregion
            #endregion
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Save a dataset from content of DadosCitv object.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            // Writes only the XML schema of the dataset to fileName, not its rows, and returns the
            // filled dataset so the caller can use the data as well.
            DataSet d = GetDataSetRepresentation();
            d.WriteXmlSchema(fileName);
            return d;
        }

        /// <summary>
        /// Get dataset based on a content of DadosCitv object.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            // ObjectAdapter receives this object as the source and fills a table named CITV, so
            // the table and dataset names are fixed for every instance.
            ObjectAdapter objectAdapter = new ObjectAdapter();

            // The dataset name CITVDataSet is what SaveXmlSchema writes into the schema file.
            DataSet d = new DataSet("CITVDataSet");
            objectAdapter.Fill(d, "CITV", this);
            return d;
        }
        #endregion

        #region Private method
        /// <summary>
        /// Stores "ND" when field is exactly string.Empty and the field itself otherwise, writing
        /// through ref so each caller names its own target field.
        /// </summary>
        private void ValidateIsEmpty(string field, ref string _atribute)
        {
            // Only the exact empty string matches. A null field is copied as null, and whitespace
            // such as " " is copied unchanged.
            if (field == string.Empty)
            {
                _atribute = "ND";
                return;
            }

            _atribute = field;
        }
        #endregion
    }
}
