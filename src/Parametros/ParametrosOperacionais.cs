/*
 * Holds the system's single set of operational parameters, read from one database row by the
 * stored procedure GetParametros and written back through AddParametros or UpdateParametros. Each
 * property setter compares the new value with its backing field and calls PropertyHasChanged only
 * on a real change, which marks the object dirty and rechecks the validation rules tied to that
 * property. Validation rules registered in AddBusinessRules and AddInstanceBusinessRules must pass
 * before TrySave lets Save run, and CSLA then routes to DataPortal_Insert or DataPortal_Update. A
 * static field caches the object last created, fetched or saved. Instance throws until TryNew,
 * TryGet or a save has filled that cache, and InvalidateInstance clears it. Database errors with
 * number 50000 become a DatabaseValidationException, and any other SqlException is thrown again.
 */
using System;
using System.Text;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using OtimizaCsla;
using Csla.Serialization;
using System.Data;
using PrincipalLibrary.UnidadesOrganizacionais;
using PrincipalLibrary.Historicos;
using System.ComponentModel;
using System.Text.RegularExpressions;

using LicencaBiometrica = SIV.Library.LicencaBiometrica;
using SIV.Library.Fotos;
using OtimizaCoreSF;
using SIVWinMensagens;
using System.Security.Cryptography.X509Certificates;
using Mensagem = OtimizaCoreSF.Mensagem;

namespace SIV.Library.Parametros
{
    /// <summary>
    /// Classe de parâmetros operacionais do sistema
    /// </summary>
    [Serializable()]
    public class ParametrosOperacionais : HistoricoBusinessBase<ParametrosOperacionais>
    {
        /// <summary>
        /// Objeto estático para ser a instância única da classe de parâmetros operacionais
        /// </summary>
        private static ParametrosOperacionais _instance;

        /// <summary>
        /// Database identity read from the Id column. It has no setter, so only FetchObject changes
        /// it, and DataPortal_DeleteSelf passes it to DeleteParametros. It is never sent on insert
        /// or update, so a new object keeps 0 until it is fetched again.
        /// </summary>
        private int _id;
        private Guid _acessoLinkId = Guid.Empty;

        
        /// <summary>
        /// Starts empty rather than null so the setter's Equals call and the StringRequired rule
        /// can run on a new object. Because the field is empty, a new object is invalid until a
        /// folder is set. PastaFotosTemp builds its path from this field.
        /// </summary>
        private string _pastaFotos = string.Empty;

        /// <summary>
        /// Screen text for the rear photo, kept apart from the enum below. It is not read from or
        /// written to the database, so it lives only in memory.
        /// </summary>
        private string _fotoCITraseiraString = String.Empty;
        /// <summary>
        /// The rear photo choice is stored as a byte in the column and parameter named FotosCI, not
        /// in a column named after this field.
        /// </summary>
        private FotosLocalizacao _fotoCITraseira = FotosLocalizacao.Traseira;

        /// <summary>
        /// Screen text for the front photo. Like the rear one, it is never persisted.
        /// </summary>
        private string _fotoCIDianteiraString = String.Empty;
        /// <summary>
        /// Stored as a byte in the FotoCIDianteira column. Defaults to the front location on a new
        /// object.
        /// </summary>
        private FotosLocalizacao _fotoCIDianteira = FotosLocalizacao.Dianteira;

        /// <summary>
        /// When the fetched value is empty and an organizational unit id is known, FetchObject
        /// fills this field with that unit's company name.
        /// </summary>
        private string _razaoSocialCustom = String.Empty;
        private string _contratoOrdemServico = String.Empty;
        private bool _emitirDeclaracaoRecebimento;
        /// <summary>
        /// This flag and the next start true on a new object, so receipts and invoices for reports
        /// are issued until an administrator turns them off.
        /// </summary>
        private bool _emitirNotaFiscalLaudos = true;
        private bool _emitirRecebimento = true;
        private bool _imprimirNomeTelefoneVerticalSelo;
        /// <summary>
        /// Raw logo bytes. When the field is null, both parameter builders send a typed binary NULL
        /// instead of an empty array.
        /// </summary>
        protected byte[] _logomarca;
        private bool _inmetroCorPreto;
        private string _revisaoDocumentoOS = string.Empty;
        private string _revisaoDocumentoCI = string.Empty;
        private string _revisaoDocumentoNC = string.Empty;
        private bool _administradorAlterouSenha;
        private bool _imprimirDuasViasRecibo;
        /// <summary>
        /// Laudo photo folder. Like PastaFotos, it is required and limited to 50 characters by
        /// AddInstanceBusinessRules.
        /// </summary>
        private string _pastaFotosLaudo = string.Empty;
        /// <summary>
        /// The URL rule on EnderecoPublicacaoVideosSecundarios only runs its pattern check when
        /// both this folder and that address are non-empty.
        /// </summary>
        private string _pastaVideos = string.Empty;
        private string _enderecoPublicacaoVideosSecundarios = string.Empty;
        private string _pastaVideosMonitoramentoLinha1 = String.Empty;
        private string _pastaVideosMonitoramentoLinha2 = String.Empty;
        private string _formatoVideosMonitoramento = string.Empty;
        /// <summary>
        /// Changing this flag through its property also raises _validacaoVideoSecundarioAlterada.
        /// </summary>
        private bool _validarCsvSemVideoSecundario;
        private int _maximoDiasEstenderVencimentoOS;
        private bool _gravarVideoSecundario;
        private bool _utilizarFotoManualCertificado;
        /// <summary>
        /// Held as an enum in memory but stored as a code string. LicencaBiometricaListValue
        /// converts in both directions on fetch and on save.
        /// </summary>
        private LicencaBiometrica.LicencaBiometricaTipoEnum _licencaBiometricaTipo;
        private bool _permitirVariasInstancias;
        private bool _utilizarPrecoTabeladoPortaria;
        private bool _utilizarDadosCaracteristicaCarroceria;
        private bool _utilizarLaudosSisLit;
        private bool _obrigatorioInspecaoMecanizada = false;
        /// <summary>
        /// Held as an enum and stored as the code string returned by
        /// RegraCalculoProcedimentoEscopoListValue.GetCodigo.
        /// </summary>
        private ProcedimentosEscopos.RegraCalculoProcedimentoEscopo _regraUtilizacaoValorEscopo;
        /// <summary>
        /// Kept within 0 to 100 inclusive by PercentualAcrescimoValorEscopoRule. The setter itself
        /// accepts any decimal.
        /// </summary>
        private decimal _percentualAcrescimoValorEscopo;
        private bool _controlarEmissaoNotaFiscal;
        /// <summary>
        /// Login and password for the ticket feature. The login is required only while
        /// _chamadoAtivo is true, and the password has no rule.
        /// </summary>
        private string _chamadoEmail = string.Empty;
        private string _chamadoSenha = string.Empty;
        private bool _chamadoAtivo;
        /// <summary>
        /// Only the ValidarCsvSemVideoSecundario setter assigns this field, and always to true. It
        /// is neither fetched nor saved, so it records whether that flag was changed through the
        /// property since this object was built.
        /// </summary>
        private bool _validacaoVideoSecundarioAlterada;
        /// <summary>
        /// Built with emptyIsMin false, so an empty date reads back as DateTime.MaxValue through
        /// Date and goes to the database as NULL through DBValue.
        /// </summary>
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(false);
        /// <summary>
        /// A fresh Guid for each new instance. It serves as the CSLA identity through GetIdValue
        /// and is sent only on insert. FetchObject does not read it, so each fetched object carries
        /// its own new Guid.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        private Guid _idUnidadeOrganizacional = Guid.Empty;
        /// <summary>
        /// Only held in memory. It is not fetched, not saved, and setting it raises no change
        /// notification, so it never makes the object dirty.
        /// </summary>
        private X509Certificate2 _certificadoDigitalSelecionado;
        /// <summary>
        /// These four flags feed EnviarEmailLaudosReprovadosHabilitado, which is true as soon as
        /// any one of them is true.
        /// </summary>
        private bool _enviarEmailCSV;
        private bool _enviarEmailLaudoGeral;
        private bool _enviarEmailLaudoSISLIT;
        private bool _enviarEmailLaudoRQA;
        private bool _enviarEmailLaudosReprovados;
        private bool _ehCameraIPLinha1;
        private bool _ehCameraIPLinha2;
        private bool _ehCameraIPLinha3;
        /// <summary>
        /// Defaults to true. The rules keyed on PastaPdfCsvSepro read this flag, so while it is
        /// true a folder for the PDF files must be set.
        /// </summary>
        private bool _emitirCsvSerpro = true;
        /// <summary>
        /// These equipment certificate details start empty. The CPF is stored after
        /// MaskedString.RemoveMask, and the name has a display fallback in its getter.
        /// </summary>
        private string _serialCertificadoEquipamento = string.Empty;
        private string _cpfResponsavelCertificadoEquipamento = string.Empty;
        private string _nomeCertificadoEquipamento = string.Empty;

        /// <summary>
        /// Default service endpoints for a new object. FetchObject overwrites both fields with the
        /// stored values.
        /// </summary>
        private string _urlSisCsvSerpro = "https://wssiscsv.dravolin.serpro.gov.br/siscsvws/SiscsvService"; 
        private string _urlSisCsvTabelasSerpro = "https://wssiscsv.dravolin.serpro.gov.br/siscsvws/SiscsvTabelasService";
        private bool _assinarAutomaticamenteCsvSerpro;
        /// <summary>
        /// Required, and at most 255 characters in the shared rule, whenever _emitirCsvSerpro is
        /// true.
        /// </summary>
        private string _pastaPdfCsvSepro = String.Empty;
        /// <summary>
        /// Default for a new object, replaced by the stored column on fetch. The property exposes
        /// no setter, so only the database changes it.
        /// </summary>
        private string _licencaAssinadorDigital = "LICENCA_ASSINADOR_PLACEHOLDER";

        /// <summary>
        /// Watermark text used for this kind of PDF. It is read-only through the property and
        /// replaced on fetch.
        /// </summary>
        private string _marcaDaguaPdfCsvSerpro = "PRÉ-VISUALIZAÇÃO - SEM VALOR LEGAL";

        /// <summary>
        /// Starts true. Its setter and AssinarAutomaticamenteCsvSerpro's setter switch each other
        /// off, so both are never true after a change made through the properties.
        /// </summary>
        private bool _exibirConfirmacaoAssinatura = true;
        /// <summary>
        /// Defaults of 30 days and 3 hours for a new object. The fetched columns replace them, and
        /// no rule checks their range.
        /// </summary>
        private int _diasAlertaCertificadoEquipamentoVencido = 30;
        private int _diasAlertaCertificadoEngenheiroVencido = 30;
        private int _vencimentoFotosHoras = 3;

        /// <summary>
        /// Defaults for manual photo limits. Each has a rule rejecting values below 1.
        /// </summary>
        private int _fotoManualAlturaMaxima = 600;
        private int _fotoManualLarguraMaxima = 800;
        private int _fotoManualTamanhoMaximo = 100;

        /// <summary>
        /// Read-only through the property. It takes its value only from the fetched column, or
        /// false on a new object.
        /// </summary>
        private bool _emitirAmbienteHomologacaoSerpro;
        private string _marcaDaguaPdfCsvHomologacaoSerpro = "EMITIDO EM AMBIENTE DE HOMOLOGAÇÃO";

        /// <summary>
        /// Default IP camera frame size of 731 by 480. Each side has a rule rejecting values below
        /// 1.
        /// </summary>
        private int _alturaFotoCameraIP = 480;
        private int _larguraFotoCameraIP = 731;

        /// <summary>
        /// Defaults that already satisfy the Dravolin rules. Quality 30 is at least 1 and below 90,
        /// and 90 does not exceed 100. Size 50 is at least 10 and does not exceed 75.
        /// </summary>
        private int _qualidadeMinimaImagemDravolin = 30;
        private int _qualidadeMaximaImagemDravolin = 90;
        private int _tamanhoMinimoImagemDravolin = 50;
        private int _tamanhoMaximoImagemDravolin = 75;

        private string _urlRelatorioSiv = string.Empty;
        private string _urlSivApp = string.Empty;

        /// <summary>
        /// Default limits for SisLit images and documents, replaced on fetch. No rule checks them.
        /// </summary>
        private int _tamanhoMaximoImagemSisLit = 500;
        private int _tamanhoMaximoDocumentoSisLit = 1024;
        private bool _emitirNotaFiscalSisLit = true;
        private bool _emitirNotaFiscalCsv = true;
        /// <summary>
        /// Default organ identification for a new object, replaced by the fetched column.
        /// </summary>
        private string _orgaoIpemIdentificacao = "IPEMSP";
        /// <summary>
        /// Defaults to 30 days. Impressao2ViaDiasRule rejects 0 and negative values.
        /// </summary>
        private int _impressao2ViaDias = 30;
        private string _logomarcaArquivoNome = string.Empty;
        /// <summary>
        /// Guid.Empty until a stored logo file is linked.
        /// </summary>
        private Guid _logomarcaArquivoStorageId = Guid.Empty;

        private bool _utilizarBiometriaAssinarCsv;
        private bool _permitirEmissaoCertificadosDetran;

        private string _projetosIdentificacaoRegrasAdicionais = string.Empty;
        /// <summary>
        /// The Sislit flag is stored under the column and parameter EnviarAnexoEmailLaudoSisLit and
        /// exposed as EnviarAnexoEmailSislit.
        /// </summary>
        private bool _enviarAnexoEmailCsv =false;
        private bool _enviarAnexoEmailLaudoSislit=false;

        #region Propriedades

        /// <summary>
        /// Id da unidade organizacional
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid IdUnidadeOrganizacional
        {
            get { return _idUnidadeOrganizacional; }
            set
            {
                // The equality check keeps PropertyHasChanged, and with it the dirty flag and the
                // rule recheck, from running when the same value is assigned again. The other
                // setters follow the same pattern.
                if (_idUnidadeOrganizacional != value)
                {
                    _idUnidadeOrganizacional = value;
                    PropertyHasChanged("IdUnidadeOrganizacional");
                }
            }
        }

        /// <summary>
        /// Id auto-incremental
        /// </summary>
        [NotNotifyPropertyChange]
        public int Id
        {
            // Read-only, because the identity comes from the database and only FetchObject assigns
            // it.
            get { return _id; }
        }

        /// <summary>
        /// Id para ligar ao sistema Link
        /// </summary>
        public Guid AcessoLinkId
        {
            get { return _acessoLinkId; }
            set
            {
                if (_acessoLinkId != value)
                {
                    _acessoLinkId = value;
                    PropertyHasChanged("AcessoLinkId");
                }
            }
        }

        /// <summary>
        /// Caminho da pasta que salva as fotos das OS's
        /// </summary>
        public string PastaFotos
        {
            get { return _pastaFotos; }
            set
            {
                // Null is turned into empty before the comparison, so the Equals call below works
                // and the field never holds null.
                if (value == null)
                    value = string.Empty;

                if (!_pastaFotos.Equals(value))
                {
                    _pastaFotos = value;
                    PropertyHasChanged("PastaFotos");
                }
            }
        }

        /// <summary>
        /// Caminho da pasta que salva as fotos dos laudos
        /// </summary>
        public string PastaFotosLaudo
        {
            get { return _pastaFotosLaudo; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_pastaFotosLaudo.Equals(value))
                {
                    _pastaFotosLaudo = value;
                    PropertyHasChanged("PastaFotosLaudo");
                }
            }
        }

        /// <summary>
        /// Foto mostrada na tela
        /// </summary>
        public string FotoCITraseiraString
        {
            get { return _fotoCITraseiraString; }
            set
            {
                // The comparison uses the untrimmed value and the trim happens only afterwards. A
                // value such as " A" set over "A" still counts as a change, although the stored
                // text stays "A".
                if (!_fotoCITraseiraString.Equals(value))
                {
                    value = value.Trim();
                    _fotoCITraseiraString = value;
                    PropertyHasChanged("FotoCITraseiraString");
                }
            }
        }

        /// <summary>
        /// Foto da CI que será impressa
        /// </summary>
        [NotNotifyPropertyChange]
        public FotosLocalizacao FotoCITraseira
        {
            // Enum equality on the value. On save the enum is cast to byte for @FotosCI.
            get { return _fotoCITraseira; }
            set
            {
                if (!_fotoCITraseira.Equals(value))
                {
                    _fotoCITraseira = value;
                    PropertyHasChanged("FotoCITraseira");
                }
            }
        }

        /// <summary>
        /// Foto dianteira mostrada na tela
        /// </summary>
        public string FotoCIDianteiraString
        {
            get { return _fotoCIDianteiraString; }
            set
            {
                if (!_fotoCIDianteiraString.Equals(value))
                {
                    value = value.Trim();
                    _fotoCIDianteiraString = value;
                    PropertyHasChanged("FotoCIDianteiraString");
                }
            }
        }

        /// <summary>
        /// Foto dianteira da CI que será impressa
        /// </summary>
        [NotNotifyPropertyChange]
        public FotosLocalizacao FotoCIDianteira
        {
            get { return _fotoCIDianteira; }
            set
            {
                if (!_fotoCIDianteira.Equals(value))
                {
                    _fotoCIDianteira = value;
                    PropertyHasChanged("FotoCIDianteira");
                }
            }
        }

        /// <summary>
        /// Razão Social que sera utilizada para confecção do selo.
        /// </summary>
        [NotNotifyPropertyChange]
        public string RazaoSocialCustom
        {
            get { return _razaoSocialCustom; }
            set
            {
                if (!_razaoSocialCustom.Equals(value))
                {
                    value = value.Trim();
                    _razaoSocialCustom = value;
                    PropertyHasChanged("RazaoSocialCustom");
                }
            }
        }

        /// <summary>
        /// Número do contrato a ser exibido na Ordem de Serviço
        /// </summary>
        [NotNotifyPropertyChange]
        public string ContratoOrdemServico
        {
            get { return _contratoOrdemServico; }
            set
            {
                if (!_contratoOrdemServico.Equals(value))
                {
                    value = value.Trim();
                    _contratoOrdemServico = value;
                    PropertyHasChanged("ContratoOrdemServico");
                }
            }
        }

        /// <summary>
        /// Verifica se deverá ser emitida a declaração de recebimento da OS.
        /// </summary>
        public bool EmitirDeclaracaoRecebimento
        {
            get { return _emitirDeclaracaoRecebimento; }
            set
            {
                if (!_emitirDeclaracaoRecebimento.Equals(value))
                {
                    _emitirDeclaracaoRecebimento = value;
                    PropertyHasChanged("EmitirDeclaracaoRecebimento");
                }
            }
        }

        /// <summary>
        /// Verifica se deverá ser emitida a nota fiscal para aas OS's
        /// </summary>
        public bool EmitirNotaFiscalLaudos
        {
            get { return _emitirNotaFiscalLaudos; }
            set
            {
                if (!_emitirNotaFiscalLaudos.Equals(value))
                {
                    _emitirNotaFiscalLaudos = value;
                    PropertyHasChanged("EmitirNotaFiscalLaudos");
                }
            }
        }

        /// <summary>
        /// Verifica se deverão ser emitidos os recebimento de carga das OS's
        /// </summary>
        public bool EmitirRecebimento
        {
            get { return _emitirRecebimento; }
            set
            {
                if (!_emitirRecebimento.Equals(value))
                {
                    _emitirRecebimento = value;
                    PropertyHasChanged("EmitirRecebimento");
                }
            }
        }

        /// <summary>
        /// Verifica se a foto do selo deverá ser impressa verticalmente
        /// </summary>
        public bool ImprimirNomeTelefoneVerticalSelo
        {
            get { return _imprimirNomeTelefoneVerticalSelo; }
            set
            {
                if (!_imprimirNomeTelefoneVerticalSelo.Equals(value))
                {
                    _imprimirNomeTelefoneVerticalSelo = value;
                    PropertyHasChanged("ImprimirNomeTelefoneVerticalSelo");
                }
            }
        }

        /// <summary>
        /// Logomarca da empresa
        /// </summary>
        [NotNotifyPropertyChange]
        public byte[] Logomarca
        {
            // Arrays are compared by reference, so assigning a new array with the same bytes still
            // counts as a change, while changing bytes inside the current array does not.
            get { return _logomarca; }
            set
            {
                if (_logomarca != value)
                {
                    _logomarca = value;
                    PropertyHasChanged("Logomarca");
                }
            }
        }

        /// <summary>
        /// Valor boleano que diz se o selo será impresso em INMETROCor preto ou azul
        /// </summary>
        public bool InmetroPreto
        {
            get { return _inmetroCorPreto; }
            set
            {
                if (!_inmetroCorPreto.Equals(value))
                {
                    _inmetroCorPreto = value;
                    PropertyHasChanged("InmetroCorPreto");
                }
            }
        }

        /// <summary>
        /// Revisão dantes da Ordem de Serviço
        /// </summary>
        public string RevisaoDocumentoOS
        {
            get { return _revisaoDocumentoOS; }
            set
            {
                if (!_revisaoDocumentoOS.Equals(value))
                {
                    value = value.Trim();
                    _revisaoDocumentoOS = value;
                    PropertyHasChanged("RevisaoDocumentoOS");
                }
            }
        }

        /// <summary>
        /// Revisão dantes da CI
        /// </summary>
        public string RevisaoDocumentoCI
        {
            get { return _revisaoDocumentoCI; }
            set
            {
                if (!_revisaoDocumentoCI.Equals(value))
                {
                    value = value.Trim();
                    _revisaoDocumentoCI = value;
                    PropertyHasChanged("RevisaoDocumentoCI");
                }
            }
        }

        /// <summary>
        /// Revisão dantes da NC
        /// </summary>
        public string RevisaoDocumentoNC
        {
            get { return _revisaoDocumentoNC; }
            set
            {
                if (!_revisaoDocumentoNC.Equals(value))
                {
                    value = value.Trim();
                    _revisaoDocumentoNC = value;
                    PropertyHasChanged("RevisaoDocumentoNC");
                }
            }
        }

        /// <summary>
        /// Booleano q representa a alteração da senha por um Administrador
        /// </summary>
        public bool AdministradorAlterouSenha
        {
            get { return _administradorAlterouSenha; }
            set
            {
                if (!_administradorAlterouSenha.Equals(value))
                {
                    _administradorAlterouSenha = value;
                    PropertyHasChanged("AdministradorAlterouSenha");
                }
            }
        }

        /// <summary>
        /// Variável que indica se recibo deve ser impresso em 2 vias.
        /// </summary>
        public bool ImprimirDuasViasRecibo
        {
            get { return _imprimirDuasViasRecibo; }
            set
            {
                if (!_imprimirDuasViasRecibo.Equals(value))
                {
                    _imprimirDuasViasRecibo = value;
                    PropertyHasChanged("ImprimirDuasViasRecibo");
                }
            }
        }

        /// <summary>
        /// The folder is stored as given, without null handling or trimming.
        /// </summary>
        public string PastaVideos
        {
            get { return _pastaVideos; }
            set
            {
                if (!_pastaVideos.Equals(value))
                {
                    _pastaVideos = value;
                    PropertyHasChanged("PastaVideos");
                }
            }
        }

        public string EnderecoPublicacaoVideosSecundarios
        {
            get { return _enderecoPublicacaoVideosSecundarios; }
            set
            {
                // The null check guards the stored field, so the Equals call can run. The new
                // value is trimmed only after it has been compared.
                if (string.IsNullOrEmpty(_enderecoPublicacaoVideosSecundarios))
                    _enderecoPublicacaoVideosSecundarios = string.Empty;

                if (!_enderecoPublicacaoVideosSecundarios.Equals(value))
                {
                    value = value.Trim();
                    _enderecoPublicacaoVideosSecundarios = value;
                    PropertyHasChanged("EnderecoPublicacaoVideosSecundarios");
                }
            }
        }

        public string FormatoVideosMonitoramento
        {
            get { return _formatoVideosMonitoramento; }
            set
            {
                // Same guard as above: the stored field, not the incoming value, is normalized
                // before Equals.
                if (_formatoVideosMonitoramento == null)
                    _formatoVideosMonitoramento = string.Empty;

                if (!_formatoVideosMonitoramento.Equals(value))
                {
                    value = value.Trim();
                    _formatoVideosMonitoramento = value;
                    PropertyHasChanged("FormatoVideosMonitoramento");
                }
            }
        }

        public bool ValidarCsvSemVideoSecundario
        {
            get { return _validarCsvSemVideoSecundario; }
            set
            {
                if (_validarCsvSemVideoSecundario != value)
                {
                    _validarCsvSemVideoSecundario = value;
                    // Raised on every real change, whether the flag is switched on or off, and
                    // never lowered here.
                    _validacaoVideoSecundarioAlterada = true;
                    PropertyHasChanged("ValidarCsvSemVideoSecundario");
                }
            }
        }

        /// <summary>
        /// No rule limits this number, so zero or negative values are accepted.
        /// </summary>
        public int MaximoDiasEstenderVencimentoOS
        {
            get { return _maximoDiasEstenderVencimentoOS; }
            set
            {
                if (_maximoDiasEstenderVencimentoOS != value)
                {
                    _maximoDiasEstenderVencimentoOS = value;
                    PropertyHasChanged("MaximoDiasEstenderVencimentoOS");
                }
            }
        }

        public bool GravarVideoSecundario
        {
            get { return _gravarVideoSecundario; }
            set
            {
                if (_gravarVideoSecundario != value)
                {
                    _gravarVideoSecundario = value;
                    PropertyHasChanged("GravarVideoSecundario");
                }
            }
        }

        /// <summary>
        /// Pasta para grvar os vídeos do monitoramento da linha 1
        /// </summary>
        public string PastaVideosMonitoramentoLinha1
        {
            get { return _pastaVideosMonitoramentoLinha1; }
            set
            {
                // Guards the stored field before the comparison. The new value is trimmed after it
                // has been compared.
                if (_pastaVideosMonitoramentoLinha1 == null)
                    _pastaVideosMonitoramentoLinha1 = string.Empty;

                if (!_pastaVideosMonitoramentoLinha1.Equals(value))
                {
                    value = value.Trim();
                    _pastaVideosMonitoramentoLinha1 = value;
                    PropertyHasChanged("PastaVideosMonitoramentoLinha1");
                }
            }
        }

        /// <summary>
        /// Pasta para grvar os vídeos do monitoramento da linha 2
        /// </summary>
        public string PastaVideosMonitoramentoLinha2
        {
            get { return _pastaVideosMonitoramentoLinha2; }
            set
            {
                if (_pastaVideosMonitoramentoLinha2 == null)
                    _pastaVideosMonitoramentoLinha2 = string.Empty;

                if (!_pastaVideosMonitoramentoLinha2.Equals(value))
                {
                    value = value.Trim();
                    _pastaVideosMonitoramentoLinha2 = value;
                    PropertyHasChanged("PastaVideosMonitoramentoLinha2");
                }
            }
        }

        public bool UtilizarFotoManualCertificado
        {
            get { return _utilizarFotoManualCertificado; }
            set
            {
                if (_utilizarFotoManualCertificado != value)
                {
                    _utilizarFotoManualCertificado = value;
                    PropertyHasChanged("UtilizarFotoManualCertificado");
                }
            }
        }

        [NotNotifyPropertyChange]
        public LicencaBiometrica.LicencaBiometricaTipoEnum LicencaBiometricaTipo
        {
            get { return _licencaBiometricaTipo; }
            set
            {
                // Enum equality. On save, the enum reaches the database through
                // LicencaBiometricaTipoCodigo rather than directly.
                if (!_licencaBiometricaTipo.Equals(value))
                {
                    _licencaBiometricaTipo = value;
                    PropertyHasChanged("LicencaBiometricaTipo");
                }
            }
        }

        public string LicencaBiometricaTipoCodigo
        {
            // Translates the enum to its stored code. Both parameter builders read this property
            // for @LicencaBiometricaTipo.
            get { return LicencaBiometrica.LicencaBiometricaListValue.GetCodigo(_licencaBiometricaTipo); }
            set
            {
                // The incoming code is converted to the enum before comparing, so two codes
                // mapping to the same enum value count as no change. The change is raised under
                // the code property's name, whose StringRequired rule the binding shows.
                LicencaBiometrica.LicencaBiometricaTipoEnum licencaBiometricaTipo = LicencaBiometrica.LicencaBiometricaListValue.GetEnum(value);
                if (!_licencaBiometricaTipo.Equals(licencaBiometricaTipo))
                {
                    _licencaBiometricaTipo = licencaBiometricaTipo;
                    PropertyHasChanged("LicencaBiometricaTipoCodigo");
                }
            }
        }

        public string LicencaBiometricaTipoValor
        {
            // Display text for the current enum, derived each time and never stored.
            get { return LicencaBiometrica.LicencaBiometricaListValue.GetValor(_licencaBiometricaTipo); }
        }

        public bool PermitirVariasInstancias
        {
            get { return _permitirVariasInstancias; }
            set
            {
                if (_permitirVariasInstancias != value)
                {
                    _permitirVariasInstancias = value;
                    PropertyHasChanged("PermitirVariasInstancias");
                }
            }
        }

        public bool UtilizarPrecoTabeladoPortaria
        {
            get { return _utilizarPrecoTabeladoPortaria; }
            set
            {
                if (_utilizarPrecoTabeladoPortaria != value)
                {
                    _utilizarPrecoTabeladoPortaria = value;
                    PropertyHasChanged("UtilizarPrecoTabeladoPortaria");
                }
            }
        }

        public bool UtilizarDadosCaracteristicaCarroceria
        {
            get { return _utilizarDadosCaracteristicaCarroceria; }
            set
            {
                if (_utilizarDadosCaracteristicaCarroceria != value)
                {
                    _utilizarDadosCaracteristicaCarroceria = value;
                    PropertyHasChanged("UtilizarDadosCaracteristicaCarroceria");
                }
            }
        }

        public bool UtilizarLaudosSisLit
        {
            get { return _utilizarLaudosSisLit; }
            set
            {
                if (_utilizarLaudosSisLit != value)
                {
                    _utilizarLaudosSisLit = value;
                    PropertyHasChanged("UtilizarLaudosSisLit");
                }
            }
        }

        public bool ObrigatorioInspecaoMecanizada
        {
            get { return _obrigatorioInspecaoMecanizada; }
            set
            {
                if (_obrigatorioInspecaoMecanizada != value)
                {
                    _obrigatorioInspecaoMecanizada = value;
                    PropertyHasChanged("ObrigatorioInspecaoMecanizada");
                }
            }
        }

        [NotNotifyPropertyChange]
        public ProcedimentosEscopos.RegraCalculoProcedimentoEscopo RegraUtilizacaoValorEscopo
        {
            get { return _regraUtilizacaoValorEscopo; }
            set
            {
                // The enum is persisted as the code returned by
                // RegraCalculoProcedimentoEscopoListValue.
                if (_regraUtilizacaoValorEscopo != value)
                {
                    _regraUtilizacaoValorEscopo = value;
                    PropertyHasChanged("RegraUtilizacaoValorEscopo");
                }
            }
        }

        public decimal PercentualAcrescimoValorEscopo
        {
            get { return _percentualAcrescimoValorEscopo; }
            set
            {
                // After a change, PropertyHasChanged reruns PercentualAcrescimoValorEscopoRule.
                // For example, 150 is stored but leaves the object invalid.
                if (_percentualAcrescimoValorEscopo != value)
                {
                    _percentualAcrescimoValorEscopo = value;
                    PropertyHasChanged("PercentualAcrescimoValorEscopo");
                }
            }
        }

        /// <summary>
        /// Gets or sets the controlar emissao nota fiscal.
        /// </summary>
        /// <value>The controlar emissao nota fiscal.</value>
        /// <returns>bool</returns>
        public bool ControlarEmissaoNotaFiscal
        {
            get { return _controlarEmissaoNotaFiscal; }
            set
            {
                if (_controlarEmissaoNotaFiscal != value)
                {
                    _controlarEmissaoNotaFiscal = value;
                    PropertyHasChanged("ControlarEmissaoNotaFiscal");
                }
            }
        }

        public string ChamadoEmail
        {
            get { return _chamadoEmail; }
            set
            {
                // Guards the stored field, so a null in the field cannot break the Equals call.
                // The value is stored untrimmed.
                if (string.IsNullOrEmpty(_chamadoEmail))
                    _chamadoEmail = string.Empty;

                // A real change reruns ChamadoEmailRule, and through the dependant property link
                // ChamadoAtivo's rules as well.
                if (!_chamadoEmail.Equals(value))
                {
                    _chamadoEmail = value;
                    PropertyHasChanged("ChamadoEmail");
                }
            }
        }

        public string ChamadoSenha
        {
            get { return _chamadoSenha; }
            set
            {
                // The password has no rule and is sent to the stored procedures exactly as set.
                if (string.IsNullOrEmpty(_chamadoSenha))
                    _chamadoSenha = string.Empty;

                if (!_chamadoSenha.Equals(value))
                {
                    _chamadoSenha = value;
                    PropertyHasChanged("ChamadoSenha");
                }
            }
        }

        public bool ChamadoAtivo
        {
            get { return _chamadoAtivo; }
            set
            {
                // Through AddDependantProperty, toggling this flag rechecks ChamadoEmailRule.
                // Switching it on with an empty login makes the object invalid at once.
                if (_chamadoAtivo != value)
                {
                    _chamadoAtivo = value;
                    PropertyHasChanged("ChamadoAtivo");
                }
            }
        }

        #region Histórico

        /// <summary>
        /// Gets or sets the ultima alteracao data hora.
        /// </summary>
        /// <value>The ultima alteracao data hora.</value>
        /// <returns>System.DateTime</returns>
        [NotNotifyPropertyChange]
        public DateTime UltimaAlteracaoDataHora
        {
            // Because emptyIsMin is false, an empty date is returned as DateTime.MaxValue.
            get { return _ultimaAlteracaoDataHora.Date; }
            set
            {
                // Compares the SmartDate against the DateTime through SmartDate's operators. The
                // setter then replaces the whole SmartDate, which gets SmartDate's default empty
                // handling rather than the one chosen in the field initializer.
                if (_ultimaAlteracaoDataHora != value)
                {
                    _ultimaAlteracaoDataHora = new SmartDate(value);
                    PropertyHasChanged("UltimaAlteracaoDataHora");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ultima alteracao data hora string.
        /// </summary>
        /// <value>The ultima alteracao data hora string.</value>
        /// <returns>string</returns>
        public string UltimaAlteracaoDataHoraString
        {
            // Text form of the date. An empty date gives an empty string.
            get { return _ultimaAlteracaoDataHora.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (_ultimaAlteracaoDataHora != value)
                {
                    // Setting Text makes SmartDate parse the string, and an empty string makes the
                    // date empty.
                    _ultimaAlteracaoDataHora.Text = value;
                    PropertyHasChanged("UltimaAlteracaoDataHoraString");
                }
            }
        }
        #endregion

        public bool ValidacaoVideoSecundarioAlterada
        {
            // Read-only view of the flag that the ValidarCsvSemVideoSecundario setter raises.
            get { return _validacaoVideoSecundarioAlterada; }
        }

        /// <summary>
        /// Gets the registro id.
        /// </summary>
        /// <value>The registro id.</value>
        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            // Read-only. It is assigned once, when the instance is constructed.
            get { return _registroId; }
        }

        public X509Certificate2 CertificadoDigitalSelecionado
        {
            get { return _certificadoDigitalSelecionado; }
            // Plain assignment with no comparison and no PropertyHasChanged. Changing the
            // certificate neither dirties the object nor triggers rules.
            set { _certificadoDigitalSelecionado = value; }
        }



        public bool EnviarEmailCSV
        {
            get { return _enviarEmailCSV; }
            set
            {
                if (_enviarEmailCSV != value)
                {
                    _enviarEmailCSV = value;
                    PropertyHasChanged("EnviarEmailCSV");
                }
            }
        }

        public bool EnviarEmailLaudoGeral
        {
            get { return _enviarEmailLaudoGeral; }
            set
            {
                if (_enviarEmailLaudoGeral != value)
                {
                    _enviarEmailLaudoGeral = value;
                    PropertyHasChanged("EnviarEmailLaudoGeral");
                }
            }
        }

        public bool EnviarEmailLaudoRQA
        {
            get { return _enviarEmailLaudoRQA; }
            set
            {
                if (_enviarEmailLaudoRQA != value)
                {
                    _enviarEmailLaudoRQA = value;
                    PropertyHasChanged("EnviarEmailLaudoRQA");
                }
            }
        }

        public bool EnviarEmailLaudoSISLIT
        {
            get { return _enviarEmailLaudoSISLIT; }
            set
            {
                if (_enviarEmailLaudoSISLIT != value)
                {
                    _enviarEmailLaudoSISLIT = value;
                    PropertyHasChanged("EnviarEmailLaudoSISLIT");
                }
            }
        }

        [NotNotifyPropertyChange]
        public bool EnviarEmailLaudosReprovadosHabilitado
        {
            // Derived from the four send flags. For example, only RQA on gives true, and all four
            // off gives false. This getter does not clear EnviarEmailLaudosReprovados when it
            // becomes false.
            get { return _enviarEmailCSV || _enviarEmailLaudoGeral || _enviarEmailLaudoRQA || _enviarEmailLaudoSISLIT; }
        }

        public bool EnviarEmailLaudosReprovados
        {
            get { return _enviarEmailLaudosReprovados; }
            set
            {
                if (_enviarEmailLaudosReprovados != value)
                {
                    _enviarEmailLaudosReprovados = value;
                    PropertyHasChanged("EnviarEmailLaudosReprovados");
                }
            }
        }

        public bool EhCameraIPLinha1
        {
            get { return _ehCameraIPLinha1; }
            set
            {
                if (_ehCameraIPLinha1 != value)
                {
                    _ehCameraIPLinha1 = value;
                    PropertyHasChanged("EhCameraIPLinha1");
                }
            }
        }

        public bool EhCameraIPLinha2
        {
            get { return _ehCameraIPLinha2; }
            set
            {
                if (_ehCameraIPLinha2 != value)
                {
                    _ehCameraIPLinha2 = value;
                    PropertyHasChanged("EhCameraIPLinha2");
                }
            }
        }

        public bool EhCameraIPLinha3
        {
            get { return _ehCameraIPLinha3; }
            set
            {
                if (_ehCameraIPLinha3 != value)
                {
                    _ehCameraIPLinha3 = value;
                    PropertyHasChanged("EhCameraIPLinha3");
                }
            }
        }

        public string PastaFotosTemp
        {
            // Appends a Temp subfolder to the photo folder. "C:\Fotos" gives "C:\Fotos\Temp\", a
            // value ending in a backslash gives a doubled separator, and an empty folder gives
            // "\Temp\".
            get { return String.Format(@"{0}\Temp\", _pastaFotos); }
        }

        public bool EmitirCsvSerpro
        {
            get { return _emitirCsvSerpro; }
            set
            {
                // Through the dependant property link, a change here reruns both rules on
                // PastaPdfCsvSepro. Switching on with an empty folder makes the object invalid,
                // and switching off clears those errors.
                if (_emitirCsvSerpro != value)
                {
                    _emitirCsvSerpro = value;
                    PropertyHasChanged("EmitirCsvSerpro");
                }
            }
        }

        public string SerialCertificadoEquipamento
        {
            get { return _serialCertificadoEquipamento; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_serialCertificadoEquipamento.Equals(value))
                {
                    _serialCertificadoEquipamento = value;
                    PropertyHasChanged("SerialCertificadoEquipamento");
                }
            }
        }

        public string CpfResponsavelCertificadoEquipamento
        {
            get { return _cpfResponsavelCertificadoEquipamento; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_cpfResponsavelCertificadoEquipamento.Equals(value))
                {
                    _cpfResponsavelCertificadoEquipamento = value;
                    // The field keeps the result of MaskedString.RemoveMask, and that form is what
                    // the stored procedures receive. The comparison above uses the value as passed
                    // in.
                    _cpfResponsavelCertificadoEquipamento = MaskedString.RemoveMask(_cpfResponsavelCertificadoEquipamento);
                    PropertyHasChanged("CpfResponsavelCertificadoEquipamento");
                }
            }
        }

        public string NomeCertificadoEquipamento
        {
            get
            {
                // Display fallback only. The field stays empty, so the stored procedures receive
                // an empty string, not this text.
                if (String.IsNullOrEmpty(_nomeCertificadoEquipamento))
                    return "Certificado não selecionado";
                return _nomeCertificadoEquipamento;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_nomeCertificadoEquipamento.Equals(value))
                {
                    _nomeCertificadoEquipamento = value;
                    PropertyHasChanged("NomeCertificadoEquipamento");
                }
            }
        }
        public string UrlSisCsvSerpro
        {
            get { return _urlSisCsvSerpro; }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Null is already mapped to empty, so clearing the address stores an empty string
                // rather than the default endpoint.
                if (!_urlSisCsvSerpro.Equals(value))
                {
                    _urlSisCsvSerpro = value;
                    PropertyHasChanged("UrlSisCsvSerpro");
                }
            }
        }
        public string UrlSisCsvTabelasSerpro
        {
            get { return _urlSisCsvTabelasSerpro; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_urlSisCsvTabelasSerpro.Equals(value))
                {
                    _urlSisCsvTabelasSerpro = value;
                    PropertyHasChanged("UrlSisCsvTabelasSerpro");
                }
            }
        }
        public bool AssinarAutomaticamenteCsvSerpro
        {
            get { return _assinarAutomaticamenteCsvSerpro; }
            set
            {
                if (_assinarAutomaticamenteCsvSerpro != value)
                {
                    _assinarAutomaticamenteCsvSerpro = value;
                    PropertyHasChanged("AssinarAutomaticamenteCsvSerpro");
                    // Turning automatic signing on turns the confirmation prompt off. The call
                    // below reaches ExibirConfirmacaoAssinatura's setter with false, which does
                    // not call back because its own branch only fires for true. Turning automatic
                    // signing off leaves the prompt as it is.
                    if (value)
                    {
                        ExibirConfirmacaoAssinatura = !value;
                    }
                }
            }
        }

        public bool ExibirConfirmacaoAssinatura
        {
            get { return _exibirConfirmacaoAssinatura; }
            set
            {
                if (_exibirConfirmacaoAssinatura != value)
                {
                    _exibirConfirmacaoAssinatura = value;
                    PropertyHasChanged("ExibirConfirmacaoAssinatura");
                    // The mirror of the rule in AssinarAutomaticamenteCsvSerpro. Showing the
                    // prompt turns automatic signing off. The equality guards stop the two setters
                    // from calling each other a second time.
                    if (value)
                    {
                        AssinarAutomaticamenteCsvSerpro = !value;
                    }
                }
            }
        }

        public bool ExibirConfirmacaoAssinaturaValidacao
        {// Regra adicionada pois estava causando erro ao recupear os dados nos relatórios do Crystal
            get
            {

                // Returns the inverse of automatic signing in both branches. When signing is
                // automatic, it also forces the prompt field to false directly, without
                // PropertyHasChanged, so the object is not marked dirty by reading it.
                if (AssinarAutomaticamenteCsvSerpro)
                {
                    _exibirConfirmacaoAssinatura = false;
                    return !_assinarAutomaticamenteCsvSerpro;
                }
                return !_assinarAutomaticamenteCsvSerpro;
            }
        }

        public string PastaPdfCsvSepro
        {
            get { return _pastaPdfCsvSepro; }
            set
            {
                if (value == null)
                    value = string.Empty;

                // A real change reruns the shared required rule, the 255-character limit and
                // PastaPdfCsvSeproRule, and through the dependant link EmitirCsvSerpro's rules
                // too.
                if (!_pastaPdfCsvSepro.Equals(value))
                {
                    _pastaPdfCsvSepro = value;
                    PropertyHasChanged("PastaPdfCsvSepro");
                }
            }
        }

        public string LicencaAssinadorDigital
        {
            // Read-only. The value comes from the fetched column or the field default, and it is
            // sent back unchanged on every save.
            get { return _licencaAssinadorDigital; }
        }

        public string MarcaDaguaPdfCsvSerpro
        {
            // Read-only watermark text. It is only replaced on fetch.
            get { return _marcaDaguaPdfCsvSerpro; }
        }

        public int DiasAlertaCertificadoEquipamentoVencido
        {
            get { return _diasAlertaCertificadoEquipamentoVencido; }
            set
            {
                // No rule checks this value, so any integer is accepted.
                if (_diasAlertaCertificadoEquipamentoVencido != value)
                {
                    _diasAlertaCertificadoEquipamentoVencido = value;
                    PropertyHasChanged("DiasAlertaCertificadoEquipamentoVencido");
                }
            }
        }

        public int DiasAlertaCertificadoEngenheiroVencido
        {
            get { return _diasAlertaCertificadoEngenheiroVencido; }
            set
            {
                if (_diasAlertaCertificadoEngenheiroVencido != value)
                {
                    _diasAlertaCertificadoEngenheiroVencido = value;
                    PropertyHasChanged("DiasAlertaCertificadoEngenheiroVencido");
                }
            }
        }

        public int VencimentoFotosHoras
        {
            get { return _vencimentoFotosHoras; }
            set
            {
                // No rule checks this value. It defaults to 3 on a new object.
                if (_vencimentoFotosHoras != value)
                {
                    _vencimentoFotosHoras = value;
                    PropertyHasChanged("VencimentoFotosHoras");
                }
            }
        }

        public int AlturaFotoCameraIP
        {
            get { return _alturaFotoCameraIP; }
            set
            {
                // A change reruns AlturaFotoCameraIPRule, which rejects values below 1.
                if (!_alturaFotoCameraIP.Equals(value))
                {
                    _alturaFotoCameraIP = value;
                    PropertyHasChanged("AlturaFotoCameraIP");
                }
            }
        }

        public int LarguraFotoCameraIP
        {
            get { return _larguraFotoCameraIP; }
            set
            {
                if (!_larguraFotoCameraIP.Equals(value))
                {
                    _larguraFotoCameraIP = value;
                    PropertyHasChanged("LarguraFotoCameraIP");
                }
            }
        }

        public int QualidadeMinimaImagemDravolin
        {
            get { return _qualidadeMinimaImagemDravolin; }
            set
            {
                // A change reruns this rule and, through the dependant link,
                // QualidadeMaximaImagemDravolinRule, so the error moves between both fields as the
                // range changes.
                if (!_qualidadeMinimaImagemDravolin.Equals(value))
                {
                    _qualidadeMinimaImagemDravolin = value;
                    PropertyHasChanged("QualidadeMinimaImagemDravolin");
                }
            }
        }

        public int QualidadeMaximaImagemDravolin
        {
            get { return _qualidadeMaximaImagemDravolin; }
            set
            {
                // A change also reruns the minimum quality rule through the bidirectional
                // dependant link.
                if (!_qualidadeMaximaImagemDravolin.Equals(value))
                {
                    _qualidadeMaximaImagemDravolin = value;
                    PropertyHasChanged("QualidadeMaximaImagemDravolin");
                }
            }
        }

        public int TamanhoMinimoImagemDravolin
        {
            get { return _tamanhoMinimoImagemDravolin; }
            set
            {
                // Linked to the maximum size, so editing either field rechecks both size rules.
                if (!_tamanhoMinimoImagemDravolin.Equals(value))
                {
                    _tamanhoMinimoImagemDravolin = value;
                    PropertyHasChanged("TamanhoMinimoImagemDravolin");
                }
            }
        }

        public int TamanhoMaximoImagemDravolin
        {
            get { return _tamanhoMaximoImagemDravolin; }
            set
            {
                if (!_tamanhoMaximoImagemDravolin.Equals(value))
                {
                    _tamanhoMaximoImagemDravolin = value;
                    PropertyHasChanged("TamanhoMaximoImagemDravolin");
                }
            }
        }

        public int FotoManualAlturaMaxima
        {
            get { return _fotoManualAlturaMaxima; }
            set
            {
                // The rule rejects 0 and negative values. The default is 600.
                if (!_fotoManualAlturaMaxima.Equals(value))
                {
                    _fotoManualAlturaMaxima = value;
                    PropertyHasChanged("FotoManualAlturaMaxima");
                }
            }
        }

        public int FotoManualLarguraMaxima
        {
            get { return _fotoManualLarguraMaxima; }
            set
            {
                if (!_fotoManualLarguraMaxima.Equals(value))
                {
                    _fotoManualLarguraMaxima = value;
                    PropertyHasChanged("FotoManualLarguraMaxima");
                }
            }
        }

        public int FotoManualTamanhoMaximo
        {
            get { return _fotoManualTamanhoMaximo; }
            set
            {
                if (!_fotoManualTamanhoMaximo.Equals(value))
                {
                    _fotoManualTamanhoMaximo = value;
                    PropertyHasChanged("FotoManualTamanhoMaximo");
                }
            }
        }

        public bool EmitirAmbienteHomologacaoSerpro
        {
            // Read-only. It takes its value from the fetched column and is sent back unchanged on
            // save.
            get { return _emitirAmbienteHomologacaoSerpro; }
        }

        public string MarcaDaguaPdfCsvHomologacaoSerpro
        {
            get { return _marcaDaguaPdfCsvHomologacaoSerpro; }
        }

        public int TamanhoMaximoImagemSisLit
        {
            get { return _tamanhoMaximoImagemSisLit; }
            set
            {
                // No rule checks this limit. The default is 500.
                if (!_tamanhoMaximoImagemSisLit.Equals(value))
                {
                    _tamanhoMaximoImagemSisLit = value;
                    PropertyHasChanged("TamanhoMaximoImagemSisLit");
                }
            }
        }

        public int TamanhoMaximoDocumentoSisLit
        {
            get { return _tamanhoMaximoDocumentoSisLit; }
            set
            {
                if (!_tamanhoMaximoDocumentoSisLit.Equals(value))
                {
                    _tamanhoMaximoDocumentoSisLit = value;
                    PropertyHasChanged("TamanhoMaximoDocumentoSisLit");
                }
            }
        }
        #endregion

        #region IHasId

        /// <summary>
        /// Método que retorna um identificador único do objeto,
        /// indepentende do ID que é um identificador da base de dados
        /// </summary>
        /// <returns>Valor do Guid do objeto (custom identity value).</returns>
        protected override object GetIdValue()
        {
            // CSLA uses this value as the object's identity. Since it is a new Guid per instance
            // and is not fetched, two objects loaded separately from the same row have different
            // identities.
            return _registroId;
        }
        #endregion

        public string UrlRelatorioSiv
        {
            get { return _urlRelatorioSiv; }
            set
            {
                // Null is mapped to empty, so the field never holds null.
                if (value == null)
                    value = string.Empty;

                if (!_urlRelatorioSiv.Equals(value))
                {
                    _urlRelatorioSiv = value;
                    PropertyHasChanged("UrlRelatorioSiv");
                }
            }
        }

        public string UrlSivApp
        {
            get { return _urlSivApp; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_urlSivApp.Equals(value))
                {
                    _urlSivApp = value;
                    PropertyHasChanged("UrlSivApp");
                }
            }
        }

        public bool EmitirNotaFiscalSisLit
        {

            get { return _emitirNotaFiscalSisLit; }
            set
            {
                if (!_emitirNotaFiscalSisLit.Equals(value))
                {
                    _emitirNotaFiscalSisLit = value;
                    PropertyHasChanged("EmitirNotaFiscalSisLit");
                }
            }
        }

        public bool EmitirNotaFiscalCsv
        {
            get { return _emitirNotaFiscalCsv; }
            set
            {
                if (!_emitirNotaFiscalCsv.Equals(value))
                {
                    _emitirNotaFiscalCsv = value;
                    PropertyHasChanged("EmitirNotaFiscalCsv");
                }
            }
        }

        public String OrgaoIpemIdentificacao
        {
            get { return _orgaoIpemIdentificacao; }
            set
            {
                // There is no null mapping here, unlike the URL setters.
                if (!_orgaoIpemIdentificacao.Equals(value))
                {
                    _orgaoIpemIdentificacao = value;
                    PropertyHasChanged("OrgaoIpemIdentificacao");
                }
            }
        }

        public int Impressao2ViaDias
        {
            get { return _impressao2ViaDias; }
            set
            {
                if (!_impressao2ViaDias.Equals(value))
                {
                    _impressao2ViaDias = value;
                    PropertyHasChanged("Impressao2ViaDias");
                }
            }
        }

        public string LogomarcaArquivoNome
        {
            get { return _logomarcaArquivoNome; }
            set
            {
                // There is no null mapping or trimming, and no rule checks the name.
                if (!_logomarcaArquivoNome.Equals(value))
                {
                    _logomarcaArquivoNome = value;
                    PropertyHasChanged("LogomarcaArquivoNome");
                }
            }
        }

        /// <summary>
        /// Id para ligar ao arquivo armazenado em Storage com a Logomarca da organização
        /// </summary>
        public Guid LogomarcaArquivoStorageId
        {
            get { return _logomarcaArquivoStorageId; }
            set
            {
                // Guid inequality. An empty Guid means no stored file is linked.
                if (_logomarcaArquivoStorageId != value)
                {
                    _logomarcaArquivoStorageId = value;
                    PropertyHasChanged("LogomarcaArquivoStorageId");
                }
            }
        }

        public bool UtilizarBiometriaAssinarCsv
        {
            get { return _utilizarBiometriaAssinarCsv; }
            set
            {
                if (!_utilizarBiometriaAssinarCsv.Equals(value))
                {
                    _utilizarBiometriaAssinarCsv = value;
                    PropertyHasChanged("UtilizarBiometriaAssinarCsv");
                }
            }
        }

        public bool PermitirEmissaoCertificadosDetran
        {
            get { return _permitirEmissaoCertificadosDetran; }
            set
            {
                if (!_permitirEmissaoCertificadosDetran.Equals(value))
                {
                    _permitirEmissaoCertificadosDetran = value;
                    PropertyHasChanged("PermitirEmissaoCertificadosDetran");
                }
            }
        }


        public string ProjetosIdentificacaoRegrasAdicionais
        {
            get { return _projetosIdentificacaoRegrasAdicionais; }
            set
            {
                // Stored exactly as given, with no rule on length or content.
                if (!_projetosIdentificacaoRegrasAdicionais.Equals(value))
                {
                    _projetosIdentificacaoRegrasAdicionais = value;
                    PropertyHasChanged("ProjetosIdentificacaoRegrasAdicionais");
                }
            }
        }

        public bool EnviarAnexoEmailCsv
        {
            get { return _enviarAnexoEmailCsv; }
            set
            {
                if (!_enviarAnexoEmailCsv.Equals(value))
                {
                    _enviarAnexoEmailCsv = value;
                    PropertyHasChanged("EnviarAnexoEmailCsv");
                }
            }
        }

        public bool EnviarAnexoEmailSislit
        {
            get { return _enviarAnexoEmailLaudoSislit; }
            set
            {
                // The notification uses the property name EnviarAnexoEmailSislit, while the field
                // is saved as @EnviarAnexoEmailLaudoSisLit.
                if (!_enviarAnexoEmailLaudoSislit.Equals(value))
                {
                    _enviarAnexoEmailLaudoSislit = value;
                    PropertyHasChanged("EnviarAnexoEmailSislit");
                }
            }
        }

        #region Validação

        /// <summary>
        /// Método chamado para adicionar regras comuns a todos os novos e update dos parâmetros.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The common rules are registered first and the custom ones after. The rule handlers
            // added here are static methods or rule arguments, while rules that call this
            // instance's methods are added in AddInstanceBusinessRules.
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Adds no rules. It remains as the second step that AddBusinessRules calls.
        /// </summary>
        private void AddCustomRules()
        {
        }

        protected override void AddInstanceBusinessRules()
        {
            // Both photo folders must be non-empty and at most 50 characters. A new object starts
            // with empty folders, so it is invalid until both are set.
            ValidationRules.AddRule(CommonRules.StringRequired, "PastaFotos");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PastaFotos", 50));

            ValidationRules.AddRule(CommonRules.StringRequired, "PastaFotosLaudo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PastaFotosLaudo", 50));

            // Checked whenever the address changes. The rule itself skips the pattern check while
            // either the address or the video folder is empty.
            ValidationRules.AddInstanceRule(EnderecoPublicacaoVideoSecundarioRule, "EnderecoPublicacaoVideosSecundarios");

            // The code must be non-empty. The dependant link reruns the code's rules when the enum
            // property changes, and the reverse as well, because it is bidirectional.
            ValidationRules.AddRule(CommonRules.StringRequired, "LicencaBiometricaTipoCodigo");
            ValidationRules.AddDependantProperty("LicencaBiometricaTipo", "LicencaBiometricaTipoCodigo", true);

            // The login rule is also rerun whenever ChamadoAtivo changes.
            ValidationRules.AddInstanceRule(ChamadoEmailRule, "ChamadoEmail");
            ValidationRules.AddDependantProperty("ChamadoEmail", "ChamadoAtivo", true);

            // Range check for the scope percentage, 0 to 100 inclusive.
            ValidationRules.AddInstanceRule(PercentualAcrescimoValorEscopoRule, "PercentualAcrescimoValorEscopo");

            // This instance rule enforces the same condition as the shared required rule, but with
            // its own message, so both can report on the same empty folder.
            ValidationRules.AddInstanceRule(PastaPdfCsvSeproRule, "PastaPdfCsvSepro");
            ValidationRules.AddDependantProperty("PastaPdfCsvSepro", "EmitirCsvSerpro", true);

            // Minimum and maximum values are linked in both directions. For example, with 30 and
            // 90, setting the maximum to 30 makes both quality rules fail until the range is
            // widened again.
            ValidationRules.AddInstanceRule(QualidadeMinimaImagemDravolinRule, "QualidadeMinimaImagemDravolin");
            ValidationRules.AddDependantProperty("QualidadeMinimaImagemDravolin", "QualidadeMaximaImagemDravolin", true);
            ValidationRules.AddInstanceRule(QualidadeMaximaImagemDravolinRule, "QualidadeMaximaImagemDravolin");
            ValidationRules.AddInstanceRule(TamanhoMinimoImagemDravolinRule, "TamanhoMinimoImagemDravolin");
            ValidationRules.AddDependantProperty("TamanhoMinimoImagemDravolin", "TamanhoMaximoImagemDravolin", true);
            ValidationRules.AddInstanceRule(TamanhoMaximoImagemDravolinRule, "TamanhoMaximoImagemDravolin");


            // Each manual photo limit has its own lower bound of 1. No rule ties them together.
            ValidationRules.AddInstanceRule(FotoManualAlturaMaximaRule, "FotoManualAlturaMaxima");
            ValidationRules.AddInstanceRule(FotoManualLarguraMaximaRule, "FotoManualLarguraMaxima");
            ValidationRules.AddInstanceRule(FotoManualTamanhoMaximoRule, "FotoManualTamanhoMaximo");

            // The IP camera frame height and width must each be at least 1.
            ValidationRules.AddInstanceRule(AlturaFotoCameraIPRule, "AlturaFotoCameraIP");
            ValidationRules.AddInstanceRule(LarguraFotoCameraIPRule, "LarguraFotoCameraIP");

            // The number of days for a second copy must be at least 1.
            ValidationRules.AddInstanceRule(Impressao2ViaDiasRule, "Impressao2ViaDias");
        }

        /// <summary>
        /// Método que adiciona regras comuns aos parâmetros operacionais
        /// </summary>
        private void AddCommonRules()
        {
            // Limits the custom company name to 100 characters.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RazaoSocialCustom", 100, "Razão Social do Selo não pode execeder 50 caracteres!"));

            // This condition reads EmitirCsvSerpro once, when the rules are registered, and not on
            // every check. The field defaults to true, so these rules are normally added. The
            // required rule reads the flag on each check, so it does not apply while CSV emission
            // is off.
            if (EmitirCsvSerpro)
            {
                // This required rule wraps StringRequired, so it only checks the folder while CSV
                // emission is on.
                ValidationRules.AddRule(PastaPdfCsvSeproRequired, "PastaPdfCsvSepro");
                ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PastaPdfCsvSepro", 255));
            }
        }

        /// <summary>
        /// Static, so it receives the object as target and reads the flag from it. When emission is
        /// off it always passes. Otherwise the result of StringRequired decides for the property
        /// named in e.
        /// </summary>
        private static bool PastaPdfCsvSeproRequired(object target, RuleArgs e)
        {
            if (!((ParametrosOperacionais)target)._emitirCsvSerpro)
                return true;

            return CommonRules.StringRequired(target, e);
        }

        private bool PercentualAcrescimoValorEscopoRule(object target, RuleArgs e)
        {
            // Both ends are inclusive: 0 and 100 pass, while -0.01 and 100.5 fail.
            if (_percentualAcrescimoValorEscopo < 0 || _percentualAcrescimoValorEscopo > 100)
            {
                e.Description = "Informe uma porcentagem entre 0 e 100";
                return false;
            }

            return true;
        }

        private bool EnderecoPublicacaoVideoSecundarioRule(object target, RuleArgs e)
        {
            // An empty address, or no video folder, counts as valid, so the address is only
            // checked when both are set.
            if (string.IsNullOrEmpty(_pastaVideos) || string.IsNullOrEmpty(_enderecoPublicacaoVideosSecundarios))
                return true;

            Boolean valido = false;

            string pattern = @"https?://(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)(:[0-9]{2,4})?/[a-zA-Z0-9]+";
            valido = Regex.IsMatch(_enderecoPublicacaoVideosSecundarios, pattern);

            if (!valido)
            {
                pattern = @"https?://[a-zA-Z0-9]+(:[0-9]{2,4})?/[a-zA-Z0-9]+";
                valido = Regex.IsMatch(_enderecoPublicacaoVideosSecundarios, pattern);
            }

            if (!valido)
            {
                e.Description = "Endereço URL inválido.";
                return false;
            }

            return true;
        }

        private bool ChamadoEmailRule(object target, RuleArgs e)
        {
            // The login is only required while the feature is active.
            if (!_chamadoAtivo)
                return true;

            if (string.IsNullOrEmpty(_chamadoEmail))
            {
                e.Description = "Chamado Login requerido";
                return false;
            }

            return true;
        }

        private bool PastaPdfCsvSeproRule(object target, RuleArgs e)
        {
            // This rule runs on every check.
            if (_emitirCsvSerpro && string.IsNullOrEmpty(_pastaPdfCsvSepro))
            {
                e.Description = "Informe a pasta para salvar os CSV's do SISCSV";
                return false;
            }

            return true;
        }

        private bool QualidadeMinimaImagemDravolinRule(object target, RuleArgs e)
        {
            // A value of 0 or below is rejected, so the lowest accepted minimum is 1.
            if (_qualidadeMinimaImagemDravolin <= 0)
            {
                e.Description = "A qualidade mínima não pode ser inferior a '1'";
                return false;
            }

            // The minimum must be strictly below the maximum. With both at 90, this rule and the
            // maximum rule fail together.
            if (_qualidadeMinimaImagemDravolin >= _qualidadeMaximaImagemDravolin)
            {
                e.Description = "A qualidade mínima não pode ser superior ou igual a qualidade máxima";
                return false;
            }

            return true;
        }

        private bool QualidadeMaximaImagemDravolinRule(object target, RuleArgs e)
        {
            // The maximum may be at most 100.
            if (_qualidadeMaximaImagemDravolin > 100)
            {
                e.Description = "A qualidade máxima não pode ser superior a '100'";
                return false;
            }

            // The strict comparison mirrors the minimum rule, so equal values fail in both rules.
            if (_qualidadeMaximaImagemDravolin <= _qualidadeMinimaImagemDravolin)
            {
                e.Description = "A qualidade máxima não pode ser inferior ou igual a qualidade mínima";
                return false;
            }

            return true;
        }

        private bool TamanhoMinimoImagemDravolinRule(object target, RuleArgs e)
        {
            // Rejects 9 and below, so the smallest accepted size is 10.
            if (_tamanhoMinimoImagemDravolin <= 9)
            {
                e.Description = "O tamanho mínimo da imagem não pode ser inferior a 10 Kb";
                return false;
            }

            // Unlike quality, equal sizes are allowed. A minimum of 75 with a maximum of 75
            // passes, while 76 with 75 fails.
            if (_tamanhoMinimoImagemDravolin > _tamanhoMaximoImagemDravolin)
            {
                e.Description = "O tamanho mínimo da imagem não pode ser superior ao tamanho máximo";
                return false;
            }

            return true;
        }

        private bool TamanhoMaximoImagemDravolinRule(object target, RuleArgs e)
        {
            // Fails only when the maximum is strictly below the minimum, which matches the minimum
            // rule's check.
            if (_tamanhoMaximoImagemDravolin < _tamanhoMinimoImagemDravolin)
            {
                e.Description = "O tamanho máximo da imagem não pode ser inferior ao tamanho mínimo";
                return false;
            }

            return true;
        }

        private bool FotoManualAlturaMaximaRule(object target, RuleArgs e)
        {
            // Only a lower bound is checked. No upper limit applies to the manual photo height.
            if (_fotoManualAlturaMaxima <= 0)
            {
                e.Description = "A altura não pode ser inferior a '1'";
                return false;
            }

            return true;
        }

        private bool FotoManualLarguraMaximaRule(object target, RuleArgs e)
        {
            // Same lower bound of 1 for the manual photo width.
            if (_fotoManualLarguraMaxima <= 0)
            {
                e.Description = "A largura não pode ser inferior a '1'";
                return false;
            }

            return true;
        }

        private bool FotoManualTamanhoMaximoRule(object target, RuleArgs e)
        {
            // Same lower bound of 1 for the manual photo size limit.
            if (_fotoManualTamanhoMaximo <= 0)
            {
                e.Description = "O tamanho máximo não pode ser inferior a '1'";
                return false;
            }

            return true;
        }

        private bool AlturaFotoCameraIPRule(object target, RuleArgs e)
        {
            // The IP camera frame height must be positive.
            if (_alturaFotoCameraIP <= 0)
            {
                e.Description = "A altura não pode ser inferior a '1'";
                return false;
            }

            return true;
        }

        private bool LarguraFotoCameraIPRule(object target, RuleArgs e)
        {
            // The IP camera frame width must be positive.
            if (_larguraFotoCameraIP <= 0)
            {
                e.Description = "A largura não pode ser inferior a '1'";
                return false;
            }

            return true;
        }

        private bool Impressao2ViaDiasRule(object target, RuleArgs e)
        {
            // Zero and negative values are rejected, and no upper limit applies.
            if (_impressao2ViaDias <= 0)
            {
                e.Description = "Quantidade de dias definida para impressão de 2ª via de documentos não pode ser menor que '1'";
                return false;
            }

            return true;
        }

        #endregion

        #region ICommon

        public static bool CanGetObject()
        {
            // Each permission check asks the current CSLA principal whether it holds a fixed role
            // name. None of these checks reads this object's state.
            return Csla.ApplicationContext.User.IsInRole("ParametrosGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametrosAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametrosUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametrosDelete");
        }

        public static bool CanImportarExportarDocumentos()
        {
            // Uses a role separate from the parameter roles, for importing and exporting
            // documents.
            return Csla.ApplicationContext.User.IsInRole("ImportarExportarDocumentosUpdate");
        }
        public bool CanChangeEmitirCSVSerpro
        {
            // Allowed only for an authenticated user whose name matches one fixed account name.
            // The comparison ignores case under the current culture.
            get { return Csla.ApplicationContext.User.Identity.IsAuthenticated && Security.SivPrincipal.UserIdentity.Name.Equals("suporteadm", StringComparison.CurrentCultureIgnoreCase); }
        }

        #endregion

        #region Factory Methods


        /// <summary>
        /// Retorna uma instância atualizada dos parâmetros operacionais.
        /// </summary>
        /// <returns></returns>
        [NotNotifyPropertyChange]
        public static ParametrosOperacionais Instance
        {
            get
            {
                // Throws a plain Exception rather than loading data. Callers must run TryGet or
                // TryNew first, and again after InvalidateInstance.
                if (_instance == null)
                {
                    throw new Exception("A instância dos Parâmetros Operacionais ainda não foi criada.");
                }
                return _instance;
            }
        }

        /// <summary>
        /// Obtem a instância dos parâmetros operacionais do sistema
        /// </summary>
        /// <returns>Objeto do tipo Parâmetros, instanciado de forma única.</returns>
        private static ParametrosOperacionais GetParametrosOperacionais()
        {
            // Every call fetches from the database and replaces the cached instance, even when one
            // already exists.
            _instance = DataPortal.Fetch<ParametrosOperacionais>();

            return _instance;
        }

        public static void InvalidateInstance()
        {
            // Clears the cache only. Objects already handed out keep working and are not notified.
            _instance = null;
        }

        /// <summary>
        /// Cria um novo objeto contendo os parametros operacionais
        /// </summary>
        /// <returns></returns>
        private static ParametrosOperacionais NewParametrosOperacionais()
        {
            // The cache is cleared before the create, so if DataPortal.Create throws, Instance
            // throws instead of returning the old object.
            InvalidateInstance();

            _instance = DataPortal.Create<ParametrosOperacionais>();
            return _instance;
        }

        /// <summary>
        /// Método para gravar as alterações feitas ao objeto de parâmetros operacionais
        /// </summary>
        /// <returns>Retorna a estância dos parametros operacionais</returns>
        public override ParametrosOperacionais Save()
        {
            // CSLA's Save returns the saved object, which may be a different instance from this
            // one. The cache is pointed at that returned object, and callers should also switch to
            // it.
            _instance = base.Save();

            return _instance;
        }

        /// <summary>
        /// Cria um objeto novo com os parâmetros padrões ao criar um objeto novo.
        /// </summary>
        protected override void DataPortal_Create()
        {
            // No database read happens on create. The new object keeps its field defaults and only
            // has its rules run. With the defaults, the empty photo folders and, while CSV
            // emission is on, the empty PDF folder start as broken rules.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Método para recuperar os dados que montam o objeto de parâmetros
        /// </summary>
        private void DataPortal_Fetch()
        {
            // The connection is disposed by the using block whether the fetch succeeds or fails.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // An open failure is wrapped with the connection so the caller receives a
                    // DatabaseConnectionException instead of a raw SqlException.
                    throw new DatabaseConnectionException(cn, ex);
                }

                // Runs only after a successful open.
                ExecuteFetch(cn);
            }
        }

        private void ExecuteFetch(SqlConnection cn)
        {
            using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // GetParametros takes no parameters, and only its first row is used.
                cm.CommandText = "GetParametros";

                // SafeDataReader turns database nulls into empty strings, zero and false for the
                // typed getters, which keeps the string fields non-null after a fetch.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Rules are checked after the fields are filled, because they are assigned
                    // directly and no setter has run the rules yet.
                    ValidationRules.CheckRules();
                }
            }
        }

        /// <summary>
        /// Seta os variables com os resultados do datareader
        /// </summary>
        /// <param name="dr"></param>
        private void FetchObject(SafeDataReader dr)
        {
            // A result with no rows raises RowNotFoundException. Any rows after the first are
            // ignored.
            if (dr.Read() == false)
                throw new RowNotFoundException();

            try
            {
                // Fields are assigned directly instead of through the properties, so the freshly
                // loaded object is not marked dirty by the fetch.
                _id = dr.GetInt32("Id");
                // The column named FotosCI holds the rear photo choice as a byte and is cast back
                // to the enum.
                _fotoCITraseira =  (FotosLocalizacao)dr.GetByte("FotosCI");
                _fotoCIDianteira = (FotosLocalizacao)dr.GetByte("FotoCIDianteira");
                _pastaFotos = dr.GetString("PastaFotos");
                _razaoSocialCustom = dr.GetString("RazaoSocialCustom");
                _contratoOrdemServico = dr.GetString("ContratoOrdemServico");
                _emitirDeclaracaoRecebimento = dr.GetBoolean("EmitirDeclaracaoRecebimento");
                _emitirNotaFiscalLaudos = dr.GetBoolean("EmitirNotaFiscalLaudos");
                _emitirRecebimento = dr.GetBoolean("EmitirRecebimento");
                _imprimirNomeTelefoneVerticalSelo = dr.GetBoolean("ImprimirNomeTelefoneVerticalSelo");
                _inmetroCorPreto = dr.GetBoolean("InmetroCorPreto");
                _logomarca = (byte[])dr["Logomarca"];
                _revisaoDocumentoOS = dr.GetString("RevisaoDocumentoOS");
                _revisaoDocumentoCI = dr.GetString("RevisaoDocumentoCI");
                _revisaoDocumentoNC = dr.GetString("RevisaoDocumentoNC");
                _administradorAlterouSenha = dr.GetBoolean("AdministradorAlterouSenha");
                _acessoLinkId = dr.GetGuid("AcessoLinkId");
                _imprimirDuasViasRecibo = dr.GetBoolean("ImprimirDuasViasRecibo");
                _pastaFotosLaudo = dr.GetString("PastaFotosLaudo");
                _pastaVideos = dr.GetString("PastaVideos");
                _enderecoPublicacaoVideosSecundarios = dr.GetString("EnderecoPublicacaoVideosSecundarios");
                _pastaVideosMonitoramentoLinha1 = dr.GetString("PastaVideosMonitoramentoLinha1");
                _pastaVideosMonitoramentoLinha2 = dr.GetString("PastaVideosMonitoramentoLinha2");
                _formatoVideosMonitoramento = dr.GetString("FormatoVideosMonitoramento");
                _validarCsvSemVideoSecundario = dr.GetBoolean("ValidarCsvSemVideoSecundario");
                _maximoDiasEstenderVencimentoOS = dr.GetInt32("MaximoDiasEstenderVencimentoOS");
                _gravarVideoSecundario = dr.GetBoolean("GravarVideoSecundario");
                _utilizarFotoManualCertificado = dr.GetBoolean("UtilizarFotoManualCertificado");
                // The stored code is converted to the enum through the same list that
                // LicencaBiometricaTipoCodigo uses when saving.
                _licencaBiometricaTipo = LicencaBiometrica.LicencaBiometricaListValue.GetEnum(dr.GetString("LicencaBiometricaTipo"));
                _permitirVariasInstancias = dr.GetBoolean("PermitirVariasInstancias");
                _utilizarPrecoTabeladoPortaria = dr.GetBoolean("UtilizarPrecoTabeladoPortaria");
                _utilizarDadosCaracteristicaCarroceria = dr.GetBoolean("UtilizarDadosCaracteristicaCarroceria");
                _utilizarLaudosSisLit = dr.GetBoolean("UtilizarLaudosSisLit");
                _obrigatorioInspecaoMecanizada = dr.GetBoolean("ObrigatorioInspecaoMecanizada");
                _regraUtilizacaoValorEscopo = ProcedimentosEscopos.RegraCalculoProcedimentoEscopoListValue.GetEnum(dr.GetString("RegraUtilizacaoValorEscopo"));
                _percentualAcrescimoValorEscopo = dr.GetDecimal("PercentualAcrescimoValorEscopo");
                _controlarEmissaoNotaFiscal = dr.GetBoolean("ControlarEmissaoNotaFiscal");
                _chamadoEmail = dr.GetString("ChamadoEmail");
                _chamadoSenha = dr.GetString("ChamadoSenha");
                _chamadoAtivo = dr.GetBoolean("ChamadoAtivo");
                // The fetched date keeps the field's empty handling, where emptyIsMin is false.
                _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin);
                _idUnidadeOrganizacional = dr.GetGuid("IdUnidadeOrganizacional");
                _enviarEmailLaudosReprovados = dr.GetBoolean("EnviarEmailLaudosReprovados");
                _enviarEmailLaudoSISLIT = dr.GetBoolean("EnviarEmailLaudoSISLIT");
                _enviarEmailLaudoRQA = dr.GetBoolean("EnviarEmailLaudoRQA");
                _enviarEmailLaudoGeral = dr.GetBoolean("EnviarEmailLaudoGeral");
                _enviarEmailCSV = dr.GetBoolean("EnviarEmailCSV");
                _ehCameraIPLinha1 = dr.GetBoolean("EhCameraIPLinha1");
                _ehCameraIPLinha2 = dr.GetBoolean("EhCameraIPLinha2");
                _ehCameraIPLinha3 = dr.GetBoolean("EhCameraIPLinha3");
                // The flag is loaded here. The shared rules were registered earlier, using
                // whatever value the flag held at that moment.
                _emitirCsvSerpro = dr.GetBoolean("EmitirCsvSerpro");
                _serialCertificadoEquipamento = dr.GetString("SerialCertificadoEquipamento");
                _cpfResponsavelCertificadoEquipamento = dr.GetString("CpfResponsavelCertificadoEquipamento");
                _nomeCertificadoEquipamento = dr.GetString("NomeCertificadoEquipamento");
                _urlSisCsvSerpro = dr.GetString("UrlSisCsvSerpro");
                _urlSisCsvTabelasSerpro = dr.GetString("UrlSisCsvTabelasSerpro");
                _assinarAutomaticamenteCsvSerpro = dr.GetBoolean("AssinarAutomaticamenteCsvSerpro");
                _pastaPdfCsvSepro = dr.GetString("PastaPdfCsvSepro");
                // The license value is replaced by the stored column, and saves return it
                // unchanged.
                _licencaAssinadorDigital = dr.GetString("LicencaAssinadorDigital");
                _marcaDaguaPdfCsvSerpro = dr.GetString("MarcaDaguaPdfCsvSerpro");
                _exibirConfirmacaoAssinatura = dr.GetBoolean("ExibirConfirmacaoAssinatura");
                _diasAlertaCertificadoEquipamentoVencido = dr.GetInt32("DiasAlertaCertificadoEquipamentoVencido");
                _diasAlertaCertificadoEngenheiroVencido = dr.GetInt32("DiasAlertaCertificadoEngenheiroVencido");
                _vencimentoFotosHoras = dr.GetInt32("VencimentoFotosHoras");
                _fotoManualAlturaMaxima = dr.GetInt32("FotoManualAlturaMaxima");
                _fotoManualLarguraMaxima = dr.GetInt32("FotoManualLarguraMaxima");
                _fotoManualTamanhoMaximo = dr.GetInt32("FotoManualTamanhoMaximo");
                _emitirAmbienteHomologacaoSerpro = dr.GetBoolean("EmitirAmbienteHomologacaoSerpro");
                _marcaDaguaPdfCsvHomologacaoSerpro = dr.GetString("MarcaDaguaPdfCsvHomologacaoSerpro");
                _alturaFotoCameraIP = dr.GetInt32("AlturaFotoCameraIP");
                _larguraFotoCameraIP = dr.GetInt32("LarguraFotoCameraIP");
                _qualidadeMinimaImagemDravolin = dr.GetInt32("QualidadeMinimaImagemDravolin");
                _qualidadeMaximaImagemDravolin = dr.GetInt32("QualidadeMaximaImagemDravolin");
                _tamanhoMinimoImagemDravolin = dr.GetInt32("TamanhoMinimoImagemDravolin");
                _tamanhoMaximoImagemDravolin = dr.GetInt32("TamanhoMaximoImagemDravolin");

                _urlRelatorioSiv = dr.GetString("UrlRelatorioSiv");
                _urlSivApp = dr.GetString("UrlSivApp");

                _tamanhoMaximoImagemSisLit = dr.GetInt32("TamanhoMaximoImagemSisLit");
                _tamanhoMaximoDocumentoSisLit = dr.GetInt32("TamanhoMaximoDocumentoSisLit");

                _emitirNotaFiscalSisLit = dr.GetBoolean("EmitirNotaFiscalSisLit");
                _emitirNotaFiscalCsv = dr.GetBoolean("EmitirNotaFiscalCsv");
                _orgaoIpemIdentificacao = dr.GetString("OrgaoIpemIdentificacao");
                _impressao2ViaDias = dr.GetInt32("Impressao2ViaDias");
                _logomarcaArquivoNome = dr.GetString("LogomarcaArquivoNome");
                _logomarcaArquivoStorageId = dr.GetGuid("LogomarcaArquivoStorageId");
                _utilizarBiometriaAssinarCsv = dr.GetBoolean("UtilizarBiometriaAssinarCsv");
                _permitirEmissaoCertificadosDetran = dr.GetBoolean("PermitirEmissaoCertificadosDetran");
                _projetosIdentificacaoRegrasAdicionais = dr.GetString("ProjetosIdentificacaoRegrasAdicionais");
                _enviarAnexoEmailCsv = dr.GetBoolean("EnviarAnexoEmailCsv");
                _enviarAnexoEmailLaudoSislit = dr.GetBoolean("EnviarAnexoEmailLaudoSisLit");

                // The unit lookup has its own catch. A failure there leaves the company name empty
                // instead of failing the whole fetch.
                try
                {
                    // Only an empty name together with a known unit triggers the lookup. The name
                    // found is set on the field directly, so it reaches the database only when the
                    // object is later saved.
                    if (_razaoSocialCustom == String.Empty
                        && _idUnidadeOrganizacional != Guid.Empty)
                    {
                        UnidadeOrganizacional uod = UnidadeOrganizacional.Get(_idUnidadeOrganizacional);
                        _razaoSocialCustom = uod.NomeRazaoSocial;
                    }
                }
                catch{}
            }
            catch (Exception ex)
            {
                // Any other failure while reading columns, such as a missing column, is wrapped in
                // a DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Insere uma lista de param no banco de dados
        /// </summary>
        protected override void DataPortal_Insert()
        {
            // Same open-and-wrap sequence as DataPortal_Fetch, then the insert runs.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteInsert(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // AddParametros receives every persisted field by parameter name. The Id column is
                // not sent.
                cm.CommandText = "AddParametros";

                // All parameters are attached before executing, so a failure in building them
                // happens before any database write.
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed insert never returns silently.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // Unlike AddUpdateParameters, this list also sends @RegistroId. Adding a persisted
            // field means adding it here, in AddUpdateParameters and in FetchObject.
            cm.Parameters.AddWithValue("@AcessoLinkId", _acessoLinkId);
            cm.Parameters.AddWithValue("@FotosCI", (byte)_fotoCITraseira);
            cm.Parameters.AddWithValue("@FotoCIDianteira", (byte)_fotoCIDianteira);
            cm.Parameters.AddWithValue("@PastaFotos", _pastaFotos);
            cm.Parameters.AddWithValue("@RazaoSocialCustom", _razaoSocialCustom);
            cm.Parameters.AddWithValue("@ContratoOrdemServico", _contratoOrdemServico);
            cm.Parameters.AddWithValue("@EmitirDeclaracaoRecebimento", _emitirDeclaracaoRecebimento);
            cm.Parameters.AddWithValue("@EmitirNotaFiscalLaudos", _emitirNotaFiscalLaudos);
            cm.Parameters.AddWithValue("@EmitirRecebimento", _emitirRecebimento);
            cm.Parameters.AddWithValue("@ImprimirNomeTelefoneVerticalSelo", _imprimirNomeTelefoneVerticalSelo);

            // The typed DBNull sends a binary SQL NULL. A null value given to AddWithValue would
            // leave the parameter without a value.
            if (_logomarca == null)
                cm.Parameters.Add("@Logomarca", SqlDbType.VarBinary).Value = DBNull.Value;
            else
                cm.Parameters.AddWithValue("@Logomarca", _logomarca);

            cm.Parameters.AddWithValue("@InmetroCorPreto", _inmetroCorPreto);
            cm.Parameters.AddWithValue("@RevisaoDocumentoOS", _revisaoDocumentoOS);
            cm.Parameters.AddWithValue("@RevisaoDocumentoCI", _revisaoDocumentoCI);
            cm.Parameters.AddWithValue("@RevisaoDocumentoNC", _revisaoDocumentoNC);
            cm.Parameters.AddWithValue("@AdministradorAlterouSenha", _administradorAlterouSenha);
            cm.Parameters.AddWithValue("@ImprimirDuasViasRecibo", _imprimirDuasViasRecibo);
            cm.Parameters.AddWithValue("@PastaFotosLaudo", _pastaFotosLaudo);
            cm.Parameters.AddWithValue("@PastaVideos", _pastaVideos);
            cm.Parameters.AddWithValue("@EnderecoPublicacaoVideosSecundarios", _enderecoPublicacaoVideosSecundarios);
            cm.Parameters.AddWithValue("@PastaVideosMonitoramentoLinha1", _pastaVideosMonitoramentoLinha1);
            cm.Parameters.AddWithValue("@PastaVideosMonitoramentoLinha2", _pastaVideosMonitoramentoLinha2);
            cm.Parameters.AddWithValue("@FormatoVideosMonitoramento", _formatoVideosMonitoramento);
            cm.Parameters.AddWithValue("@ValidarCsvSemVideoSecundario", _validarCsvSemVideoSecundario);
            cm.Parameters.AddWithValue("@MaximoDiasEstenderVencimentoOS", _maximoDiasEstenderVencimentoOS);
            cm.Parameters.AddWithValue("@GravarVideoSecundario", _gravarVideoSecundario);
            cm.Parameters.AddWithValue("@UtilizarFotoManualCertificado", _utilizarFotoManualCertificado);
            // The enum goes through the code property, so the database keeps the code string
            // rather than the enum's number.
            cm.Parameters.AddWithValue("@LicencaBiometricaTipo", LicencaBiometricaTipoCodigo);
            cm.Parameters.AddWithValue("@PermitirVariasInstancias", PermitirVariasInstancias);
            cm.Parameters.AddWithValue("@UtilizarPrecoTabeladoPortaria", _utilizarPrecoTabeladoPortaria);
            cm.Parameters.AddWithValue("@UtilizarDadosCaracteristicaCarroceria", _utilizarDadosCaracteristicaCarroceria);
            cm.Parameters.AddWithValue("@UtilizarLaudosSisLit", _utilizarLaudosSisLit);
            cm.Parameters.AddWithValue("@ObrigatorioInspecaoMecanizada", _obrigatorioInspecaoMecanizada);
            // The scope rule is stored as its list code, matching the conversion done on fetch.
            cm.Parameters.AddWithValue("@RegraUtilizacaoValorEscopo", ProcedimentosEscopos.RegraCalculoProcedimentoEscopoListValue.GetCodigo(_regraUtilizacaoValorEscopo));
            cm.Parameters.AddWithValue("@PercentualAcrescimoValorEscopo", _percentualAcrescimoValorEscopo);
            cm.Parameters.AddWithValue("@ControlarEmissaoNotaFiscal", _controlarEmissaoNotaFiscal);
            cm.Parameters.AddWithValue("@ChamadoEmail", _chamadoEmail);
            cm.Parameters.AddWithValue("@ChamadoSenha", _chamadoSenha);
            cm.Parameters.AddWithValue("@ChamadoAtivo", _chamadoAtivo);
            // DBValue gives DBNull for an empty date, so an empty last-change time is stored as
            // NULL.
            cm.Parameters.AddWithValue("@UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@IdUnidadeOrganizacional", _idUnidadeOrganizacional);
            // Sent only on insert, so later updates do not change the stored value.
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            cm.Parameters.AddWithValue("@EnviarEmailLaudosReprovados", _enviarEmailLaudosReprovados);
            cm.Parameters.AddWithValue("@EnviarEmailLaudoSISLIT", _enviarEmailLaudoSISLIT);
            cm.Parameters.AddWithValue("@EnviarEmailLaudoRQA", _enviarEmailLaudoRQA);
            cm.Parameters.AddWithValue("@EnviarEmailLaudoGeral", _enviarEmailLaudoGeral);
            cm.Parameters.AddWithValue("@EnviarEmailCSV", _enviarEmailCSV);
            cm.Parameters.AddWithValue("@EhCameraIPLinha1", _ehCameraIPLinha1);
            cm.Parameters.AddWithValue("@EhCameraIPLinha2", _ehCameraIPLinha2);
            cm.Parameters.AddWithValue("@EhCameraIPLinha3", _ehCameraIPLinha3);
            cm.Parameters.AddWithValue("@EmitirCsvSerpro", _emitirCsvSerpro);
            cm.Parameters.AddWithValue("@SerialCertificadoEquipamento", _serialCertificadoEquipamento);
            cm.Parameters.AddWithValue("@CpfResponsavelCertificadoEquipamento", _cpfResponsavelCertificadoEquipamento);
            cm.Parameters.AddWithValue("@NomeCertificadoEquipamento", _nomeCertificadoEquipamento);
            cm.Parameters.AddWithValue("@UrlSisCsvSerpro", _urlSisCsvSerpro);
            cm.Parameters.AddWithValue("@UrlSisCsvTabelasSerpro", _urlSisCsvTabelasSerpro);
            cm.Parameters.AddWithValue("@AssinarAutomaticamenteCsvSerpro", _assinarAutomaticamenteCsvSerpro);
            cm.Parameters.AddWithValue("@PastaPdfCsvSepro", _pastaPdfCsvSepro);
            cm.Parameters.AddWithValue("@LicencaAssinadorDigital", _licencaAssinadorDigital);
            cm.Parameters.AddWithValue("@MarcaDaguaPdfCsvSerpro", _marcaDaguaPdfCsvSerpro);
            cm.Parameters.AddWithValue("@ExibirConfirmacaoAssinatura", _exibirConfirmacaoAssinatura);
            cm.Parameters.AddWithValue("@DiasAlertaCertificadoEquipamentoVencido", _diasAlertaCertificadoEquipamentoVencido);
            cm.Parameters.AddWithValue("@DiasAlertaCertificadoEngenheiroVencido", _diasAlertaCertificadoEngenheiroVencido);
            cm.Parameters.AddWithValue("@VencimentoFotosHoras", _vencimentoFotosHoras);
            cm.Parameters.AddWithValue("@FotoManualAlturaMaxima", _fotoManualAlturaMaxima);
            cm.Parameters.AddWithValue("@FotoManualLarguraMaxima", _fotoManualLarguraMaxima);
            cm.Parameters.AddWithValue("@FotoManualTamanhoMaximo", _fotoManualTamanhoMaximo);
            cm.Parameters.AddWithValue("@EmitirAmbienteHomologacaoSerpro", _emitirAmbienteHomologacaoSerpro);
            cm.Parameters.AddWithValue("@MarcaDaguaPdfCsvHomologacaoSerpro", _marcaDaguaPdfCsvHomologacaoSerpro);
            cm.Parameters.AddWithValue("@AlturaFotoCameraIP", _alturaFotoCameraIP);
            cm.Parameters.AddWithValue("@LarguraFotoCameraIP", _larguraFotoCameraIP);
            cm.Parameters.AddWithValue("@QualidadeMinimaImagemDravolin", _qualidadeMinimaImagemDravolin);
            cm.Parameters.AddWithValue("@QualidadeMaximaImagemDravolin", _qualidadeMaximaImagemDravolin);
            cm.Parameters.AddWithValue("@TamanhoMinimoImagemDravolin", _tamanhoMinimoImagemDravolin);
            cm.Parameters.AddWithValue("@TamanhoMaximoImagemDravolin", _tamanhoMaximoImagemDravolin);

            cm.Parameters.AddWithValue("@UrlRelatorioSiv", _urlRelatorioSiv);
            cm.Parameters.AddWithValue("@UrlSivApp", _urlSivApp);

            cm.Parameters.AddWithValue("@TamanhoMaximoImagemSisLit", _tamanhoMaximoImagemSisLit);
            cm.Parameters.AddWithValue("@TamanhoMaximoDocumentoSisLit", _tamanhoMaximoDocumentoSisLit);
            cm.Parameters.AddWithValue("@EmitirNotaFiscalSisLit", _emitirNotaFiscalSisLit);
            cm.Parameters.AddWithValue("@EmitirNotaFiscalCsv", _emitirNotaFiscalCsv);
            cm.Parameters.AddWithValue("@OrgaoIpemIdentificacao", _orgaoIpemIdentificacao);
            cm.Parameters.AddWithValue("@Impressao2ViaDias", _impressao2ViaDias);
            cm.Parameters.AddWithValue("@LogomarcaArquivoNome", _logomarcaArquivoNome);
            cm.Parameters.AddWithValue("@LogomarcaArquivoStorageId", _logomarcaArquivoStorageId);
            cm.Parameters.AddWithValue("@UtilizarBiometriaAssinarCsv", _utilizarBiometriaAssinarCsv);
            cm.Parameters.AddWithValue("@PermitirEmissaoCertificadosDetran", _permitirEmissaoCertificadosDetran);
            cm.Parameters.AddWithValue("@ProjetosIdentificacaoRegrasAdicionais", _projetosIdentificacaoRegrasAdicionais);
            cm.Parameters.AddWithValue("@EnviarAnexoEmailCsv", _enviarAnexoEmailCsv);
            cm.Parameters.AddWithValue("@EnviarAnexoEmailLaudoSisLit", _enviarAnexoEmailLaudoSislit);
        }

        /// <summary>
        /// Atualiza uma lista de param no banco
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // The connection is opened even when nothing changed, but UpdateParametros only
                // runs for a dirty object.
                if (base.IsDirty)
                    ExecuteUpdate(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // UpdateParametros receives the same named parameters as the insert, except
                // @RegistroId.
                cm.CommandText = "UpdateParametros";

                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // A 50000 error from the update becomes the concurrent-edit message, and any
                    // other error is thrown again.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // Parameters are bound by name, so their order does not matter.
            cm.Parameters.AddWithValue("@AcessoLinkId", _acessoLinkId);
            cm.Parameters.AddWithValue("@FotosCI", (byte)_fotoCITraseira );
            cm.Parameters.AddWithValue("@FotoCIDianteira", (byte)_fotoCIDianteira);
            cm.Parameters.AddWithValue("@PastaFotos", _pastaFotos);
            cm.Parameters.AddWithValue("@RazaoSocialCustom", _razaoSocialCustom);
            cm.Parameters.AddWithValue("@ContratoOrdemServico", _contratoOrdemServico);
            cm.Parameters.AddWithValue("@EmitirDeclaracaoRecebimento", _emitirDeclaracaoRecebimento);
            cm.Parameters.AddWithValue("@EmitirNotaFiscalLaudos", _emitirNotaFiscalLaudos);
            cm.Parameters.AddWithValue("@EmitirRecebimento", _emitirRecebimento);
            cm.Parameters.AddWithValue("@ImprimirNomeTelefoneVerticalSelo", _imprimirNomeTelefoneVerticalSelo);

            // Same typed binary NULL handling for a missing logo as on insert.
            if (_logomarca == null)
                cm.Parameters.Add("@Logomarca", SqlDbType.VarBinary).Value = DBNull.Value;
            else
                cm.Parameters.AddWithValue("@Logomarca", _logomarca);

            cm.Parameters.AddWithValue("@InmetroCorPreto", _inmetroCorPreto);
            cm.Parameters.AddWithValue("@RevisaoDocumentoOS", _revisaoDocumentoOS);
            cm.Parameters.AddWithValue("@RevisaoDocumentoCI", _revisaoDocumentoCI);
            cm.Parameters.AddWithValue("@RevisaoDocumentoNC", _revisaoDocumentoNC);
            cm.Parameters.AddWithValue("@AdministradorAlterouSenha", _administradorAlterouSenha);
            cm.Parameters.AddWithValue("@ImprimirDuasViasRecibo", _imprimirDuasViasRecibo);
            cm.Parameters.AddWithValue("@PastaFotosLaudo", _pastaFotosLaudo);
            cm.Parameters.AddWithValue("@PastaVideos", _pastaVideos);
            cm.Parameters.AddWithValue("@EnderecoPublicacaoVideosSecundarios", _enderecoPublicacaoVideosSecundarios);
            cm.Parameters.AddWithValue("@PastaVideosMonitoramentoLinha1", _pastaVideosMonitoramentoLinha1);
            cm.Parameters.AddWithValue("@PastaVideosMonitoramentoLinha2", _pastaVideosMonitoramentoLinha2);
            cm.Parameters.AddWithValue("@FormatoVideosMonitoramento", _formatoVideosMonitoramento);
            cm.Parameters.AddWithValue("@ValidarCsvSemVideoSecundario", _validarCsvSemVideoSecundario);
            cm.Parameters.AddWithValue("@MaximoDiasEstenderVencimentoOS", _maximoDiasEstenderVencimentoOS);
            cm.Parameters.AddWithValue("@GravarVideoSecundario", _gravarVideoSecundario);
            cm.Parameters.AddWithValue("@UtilizarFotoManualCertificado", _utilizarFotoManualCertificado);
            cm.Parameters.AddWithValue("@LicencaBiometricaTipo", LicencaBiometricaTipoCodigo);
            cm.Parameters.AddWithValue("@PermitirVariasInstancias", PermitirVariasInstancias);
            cm.Parameters.AddWithValue("@UtilizarPrecoTabeladoPortaria", _utilizarPrecoTabeladoPortaria);
            cm.Parameters.AddWithValue("@UtilizarDadosCaracteristicaCarroceria", _utilizarDadosCaracteristicaCarroceria);
            cm.Parameters.AddWithValue("@UtilizarLaudosSisLit", _utilizarLaudosSisLit);
            cm.Parameters.AddWithValue("@ObrigatorioInspecaoMecanizada", _obrigatorioInspecaoMecanizada);
            cm.Parameters.AddWithValue("@RegraUtilizacaoValorEscopo", ProcedimentosEscopos.RegraCalculoProcedimentoEscopoListValue.GetCodigo(_regraUtilizacaoValorEscopo));
            cm.Parameters.AddWithValue("@PercentualAcrescimoValorEscopo", _percentualAcrescimoValorEscopo);
            cm.Parameters.AddWithValue("@ControlarEmissaoNotaFiscal", _controlarEmissaoNotaFiscal);
            cm.Parameters.AddWithValue("@ChamadoEmail", _chamadoEmail);
            cm.Parameters.AddWithValue("@ChamadoSenha", _chamadoSenha);
            cm.Parameters.AddWithValue("@ChamadoAtivo", _chamadoAtivo);
            cm.Parameters.AddWithValue("@UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@IdUnidadeOrganizacional", _idUnidadeOrganizacional);
            cm.Parameters.AddWithValue("@EnviarEmailLaudosReprovados", _enviarEmailLaudosReprovados);
            cm.Parameters.AddWithValue("@EnviarEmailLaudoSISLIT", _enviarEmailLaudoSISLIT);
            cm.Parameters.AddWithValue("@EnviarEmailLaudoRQA", _enviarEmailLaudoRQA);
            cm.Parameters.AddWithValue("@EnviarEmailLaudoGeral", _enviarEmailLaudoGeral);
            cm.Parameters.AddWithValue("@EnviarEmailCSV", _enviarEmailCSV);
            cm.Parameters.AddWithValue("@EhCameraIPLinha1", _ehCameraIPLinha1);
            cm.Parameters.AddWithValue("@EhCameraIPLinha2", _ehCameraIPLinha2);
            cm.Parameters.AddWithValue("@EhCameraIPLinha3", _ehCameraIPLinha3);
            cm.Parameters.AddWithValue("@EmitirCsvSerpro", _emitirCsvSerpro);
            cm.Parameters.AddWithValue("@SerialCertificadoEquipamento", _serialCertificadoEquipamento);
            cm.Parameters.AddWithValue("@CpfResponsavelCertificadoEquipamento", _cpfResponsavelCertificadoEquipamento);
            cm.Parameters.AddWithValue("@NomeCertificadoEquipamento", _nomeCertificadoEquipamento);
            cm.Parameters.AddWithValue("@UrlSisCsvSerpro", _urlSisCsvSerpro);
            cm.Parameters.AddWithValue("@UrlSisCsvTabelasSerpro", _urlSisCsvTabelasSerpro);
            cm.Parameters.AddWithValue("@AssinarAutomaticamenteCsvSerpro", _assinarAutomaticamenteCsvSerpro);
            cm.Parameters.AddWithValue("@PastaPdfCsvSepro", _pastaPdfCsvSepro);
            cm.Parameters.AddWithValue("@LicencaAssinadorDigital", _licencaAssinadorDigital);
            cm.Parameters.AddWithValue("@MarcaDaguaPdfCsvSerpro", _marcaDaguaPdfCsvSerpro);
            cm.Parameters.AddWithValue("@ExibirConfirmacaoAssinatura", _exibirConfirmacaoAssinatura);
            cm.Parameters.AddWithValue("@DiasAlertaCertificadoEquipamentoVencido", _diasAlertaCertificadoEquipamentoVencido);
            cm.Parameters.AddWithValue("@DiasAlertaCertificadoEngenheiroVencido", _diasAlertaCertificadoEngenheiroVencido);
            cm.Parameters.AddWithValue("@VencimentoFotosHoras", _vencimentoFotosHoras);
            cm.Parameters.AddWithValue("@FotoManualAlturaMaxima", _fotoManualAlturaMaxima);
            cm.Parameters.AddWithValue("@FotoManualLarguraMaxima", _fotoManualLarguraMaxima);
            cm.Parameters.AddWithValue("@FotoManualTamanhoMaximo", _fotoManualTamanhoMaximo);
            cm.Parameters.AddWithValue("@EmitirAmbienteHomologacaoSerpro", _emitirAmbienteHomologacaoSerpro);
            cm.Parameters.AddWithValue("@MarcaDaguaPdfCsvHomologacaoSerpro", _marcaDaguaPdfCsvHomologacaoSerpro);
            cm.Parameters.AddWithValue("@AlturaFotoCameraIP", _alturaFotoCameraIP);
            cm.Parameters.AddWithValue("@LarguraFotoCameraIP", _larguraFotoCameraIP);
            cm.Parameters.AddWithValue("@QualidadeMinimaImagemDravolin", _qualidadeMinimaImagemDravolin);
            cm.Parameters.AddWithValue("@QualidadeMaximaImagemDravolin", _qualidadeMaximaImagemDravolin);
            cm.Parameters.AddWithValue("@TamanhoMinimoImagemDravolin", _tamanhoMinimoImagemDravolin);
            cm.Parameters.AddWithValue("@TamanhoMaximoImagemDravolin", _tamanhoMaximoImagemDravolin);

            cm.Parameters.AddWithValue("@UrlRelatorioSiv", _urlRelatorioSiv);
            cm.Parameters.AddWithValue("@UrlSivApp", _urlSivApp);

            cm.Parameters.AddWithValue("@TamanhoMaximoImagemSisLit", _tamanhoMaximoImagemSisLit);
            cm.Parameters.AddWithValue("@TamanhoMaximoDocumentoSisLit", _tamanhoMaximoDocumentoSisLit);

            cm.Parameters.AddWithValue("@EmitirNotaFiscalSisLit", _emitirNotaFiscalSisLit);
            cm.Parameters.AddWithValue("@EmitirNotaFiscalCsv", _emitirNotaFiscalCsv);
            cm.Parameters.AddWithValue("@OrgaoIpemIdentificacao", _orgaoIpemIdentificacao);
            cm.Parameters.AddWithValue("@Impressao2ViaDias", _impressao2ViaDias);
            cm.Parameters.AddWithValue("@LogomarcaArquivoNome", _logomarcaArquivoNome);
            cm.Parameters.AddWithValue("@LogomarcaArquivoStorageId", _logomarcaArquivoStorageId);
            cm.Parameters.AddWithValue("@UtilizarBiometriaAssinarCsv", _utilizarBiometriaAssinarCsv);
            cm.Parameters.AddWithValue("@PermitirEmissaoCertificadosDetran", _permitirEmissaoCertificadosDetran);
            cm.Parameters.AddWithValue("@ProjetosIdentificacaoRegrasAdicionais", _projetosIdentificacaoRegrasAdicionais);


            cm.Parameters.AddWithValue("@EnviarAnexoEmailCsv", _enviarAnexoEmailCsv);
            cm.Parameters.AddWithValue("@EnviarAnexoEmailLaudoSisLit", _enviarAnexoEmailLaudoSislit);
        }

        /// <summary>
        /// Deleta uma lista de param no banco de dados
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Wraps the database id in Criteria and runs the delete right away on the same object.
            DataPortal_Delete(new Criteria(_id));
        }
        /// <summary>
        /// Serializable so the criteria can pass through the CSLA data portal.
        /// </summary>
        [Serializable]
        private class Criteria
        {
            public int Id;
            public Criteria(int Id)
            {
                this.Id = Id;
            }
        }

        /// <summary>
        /// Opens its own connection and wraps an open failure in the same way as the other data
        /// portal methods.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteParametros";
                // Deletes by the database id only. With an unfetched object the id is 0.
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Valida erro retornado do banco e exibi msg
        /// </summary>
        /// <param name="ex"></param>
        private void CheckDataBaseRules(SqlException ex)
        {
            //Trigger para controle de updates concorrentes
            if (ex.Number == 50000)
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);

            // Errors other than 50000 are thrown again, so callers see the database error itself.
            throw ex;
        }

        /// <summary>
        /// Never throws. The outcome is returned as a Mensagem, and businessObject stays null when
        /// creation fails.
        /// </summary>
        public static Mensagem TryNew(out ParametrosOperacionais businessObject)
        {
            businessObject = null;
            Mensagem mensagem = new Mensagem();

            try
            {
                // A successful call also replaces the cached Instance with the new object.
                businessObject = NewParametrosOperacionais();
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchNewBlock(e, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Obtém a instância dos parâmetros operacionais.
        /// </summary>
        /// <param name="businessObject"></param>
        /// <returns>Mensagem</returns>
        public static Mensagem TryGet(out ParametrosOperacionais businessObject)
        {
            // The out parameter is cleared first, so a failed fetch hands back null instead of a
            // stale object.
            businessObject = null;
            Mensagem mensagem = new Mensagem();

            try
            {
                // A successful fetch also refreshes the cached Instance.
                businessObject = GetParametrosOperacionais();
            }
            catch (Exception e)
            {
                // Errors are turned into the returned message instead of propagating.
                ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Metodo que salva um objeto de ParametrosOperacionais informando as mensagens de erros adequadas caso ocorra algum
        /// erro na validacao ou no momento de salvar.
        /// </summary>
        /// <param name="businessObject">ParametrosOperacionais</param>
        /// <returns>Mensagem</returns>
        public static Mensagem TrySave(ref ParametrosOperacionais businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                // The null check sits inside its own try, so a missing object returns a message
                // built from the exception's stack trace, without reaching the save.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch(Exception e)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, e.StackTrace));
                return mensagem;
            }

            try
            {
                // An invalid object never reaches the database. The message lists its broken rules
                // through BrokenRulesCollection.ToString.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // Commits any pending BeginEdit level first, because CSLA refuses to save a root
                // object with an edit still open.
                businessObject.ApplyEdit();
                // The caller's reference is replaced with the object returned by Save, which the
                // Save override has also cached as Instance.
                businessObject = businessObject.Save();
            }
            catch(Exception e)
            {
                // Data portal failures, including the DatabaseValidationException for concurrent
                // edits, become the returned message, and the caller's reference keeps the unsaved
                // object.
                ExceptionHandlerBlock.CatchSaveBlock(e, ref mensagem);
            }

            return mensagem;
        }
        #endregion
    }
}
