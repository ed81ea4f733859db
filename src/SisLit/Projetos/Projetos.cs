/*
 * Models one project record as an editable CSLA business object that loads, inserts, updates and
 * deletes itself through stored procedures on the MELMELIN connection, keyed by its
 * quick-identification name. Property setters normalize text, skip unchanged values and call
 * PropertyHasChanged. Business rules keep the default price and the maximum discount between 0 and
 * 9999.99, and keep the discount no larger than the price. The static factories go through
 * DataPortal to the DataPortal_ methods; each opens its own connection, wraps a failed open in
 * DatabaseConnectionException and runs one stored procedure. The key as last loaded or saved is
 * kept apart from the editable one so a deletion finds the stored row, and SQL errors raised by
 * writes are turned into validation messages by CheckDataBaseRules.
 */
using System;
using System.Linq;
using System.Text;

using PrincipalLibrary.Historicos;
using Otimiza;
using OtimizaCsla;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Data.SqlClient;

namespace SIV.Library.SisLit.Projetos
{
    /// <summary>
    /// Serializable is needed because CSLA's data portal serializes the object when it moves it
    /// between client and server.
    /// </summary>
    [Serializable]
    public class Projetos : HistoricoBusinessBase<Projetos>
    {
        #region variaveis

        /// <summary>
        /// Guid.Empty means no report is linked, and the insert and update parameters turn it into
        /// a database NULL.
        /// </summary>
        private Guid _relatorioId = Guid.Empty;

        /// <summary>
        /// Holds the display name of the report in _relatorioId. It is filled by
        /// ObterNomeRelatorio, not read from a column of its own.
        /// </summary>
        private string _relatorio = string.Empty;

        private string _nomeIdentificacaoRapida = string.Empty;

        /// <summary>
        /// Holds the quick-identification name as last fetched or saved and does not follow edits,
        /// so DataPortal_DeleteSelf still finds the stored row after NomeIdentificacaoRapida is
        /// changed.
        /// </summary>
        private string _nomeIdentificacaoRapidaOriginal = string.Empty;

        private string _nomeProjeto = string.Empty;

        private string _tituloLaudoProjeto = string.Empty;

        private string _orgaoNomeIdentificacaoRapida = string.Empty;

        private bool _engenheiroObrigatorio;

        private bool _inspetorObrigatorio;

        private bool _numeroLaudoSeloObrigatorio;

        private int _validadeValor;

        private string _validadeTipo = string.Empty;

        private decimal _valorPadrao;

        private decimal _descontoMaximo;

        /// <summary>
        /// Kept as an enum in memory but stored as a code string, converted by
        /// SituacaoProjetoListValue.GetEnum on fetch and GetCodigo on insert and update.
        /// </summary>
        private SituacaoProjetoEnum _ativoSisLit;

        private bool _ativoMELMELIN;

        /// <summary>
        /// Each new instance starts with a fresh Guid, and FetchObject replaces it with the stored
        /// one. It is the object's identity for GetIdValue and is sent to the database only on
        /// insert.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();

        private bool _inspetorBiometria;

        private bool _responsavelBiometria;

        private bool _exigeInformacaoVeiculo;

        private bool _exigeInformacaoEquipamento;

        private int _validadeLaudoT10;

        private int _validadeLaudoT10A15;

        private int _validadeLaudoT15A20;

        private int _validadeLaudoT20;

        private bool _exigeNumeroLaudoAnterior;

        private bool _validaBoleto;

        private Guid _relatorioNCId = Guid.Empty;

        private Guid _relatorioInspecaoId = Guid.Empty;

        private bool _inspecoesLimitarRetorno;

        private int _inspecoesQuantidadeRetorno;

        private string _acreditacaoNumero = string.Empty;

        /// <summary>
        /// Starts at the current time from InternalDateTime.Now, so a new project carries that
        /// value until another date is set or fetched.
        /// </summary>
        private SmartDate _acreditacaoValidade = new SmartDate(InternalDateTime.Now);

        /// <summary>
        /// Keeps the raw text last given to AcreditacaoValidadeString; that property's getter
        /// formats _acreditacaoValidade and does not return this field.
        /// </summary>
        private string _acreditacaoValidadeString = string.Empty;

        private bool _orgaoDeveAceitarLaudoPosEmissao;

        private bool _assinarLaudoDigitalmente;
        #endregion 

        #region campos
        [NotNotifyPropertyChange]
        public Guid RelatorioId
        {
            get { return _relatorioId; }

            // The report name is looked up and assigned through the Relatorio property before the
            // id is stored, so Relatorio raises its own change notification first. An empty id or
            // a failed lookup leaves Relatorio empty.
            set
            {
                if (!_relatorioId.Equals(value))
                {
                    Relatorio = ObterNomeRelatorio(value);
                    _relatorioId = value;
                    PropertyHasChanged("RelatorioId");
                }
            }
        }
        #endregion
        public string NomeIdentificacaoRapida
        {
            get { return _nomeIdentificacaoRapida; }

            set
            {
                // Text setters turn null into an empty string and trim before comparing, so
                // assigning "  ABC " when the value is already "ABC" changes nothing and raises no
                // notification.
                if (value == null) value = string.Empty;

                value = value.Trim();

                if (!_nomeIdentificacaoRapida.Equals(value))
                {
                    _nomeIdentificacaoRapida = value;
                    PropertyHasChanged("NomeIdentificacaoRapida");
                }
            }
        }

        public string NomeProjeto
        {
            get { return _nomeProjeto; }

            set
            {
                if (value == null) value = string.Empty;

                value = value.Trim();

                if (!_nomeProjeto.Equals(value))
                {
                    _nomeProjeto = value;
                    PropertyHasChanged("NomeProjeto");
                }
            }
        }
        /// <summary>
        /// Normally set by the RelatorioId setter and by FetchObject; assigning it directly changes
        /// only the name, never _relatorioId.
        /// </summary>
        public string Relatorio
        {
            get { return _relatorio; }

            set
            {
                if (value == null) value = string.Empty;

                value = value.Trim();

                if (!_relatorio.Equals(value))
                {
                    _relatorio = value;
                    PropertyHasChanged("Relatorio");
                }
            }
        }

        public string TituloLaudoProjeto
        {
            get { return _tituloLaudoProjeto; }

            set
            {
                if (value == null) value = string.Empty;

                value = value.Trim();

                if (!_tituloLaudoProjeto.Equals(value))
                {
                    _tituloLaudoProjeto = value;
                    PropertyHasChanged("TituloLaudoProjeto");
                }
            }
        }

        public string OrgaoNomeIdentificacaoRapida
        {
            get { return _orgaoNomeIdentificacaoRapida; }

            set
            {
                if (value == null) value = string.Empty;

                value = value.Trim();

                if (!_orgaoNomeIdentificacaoRapida.Equals(value))
                {
                    _orgaoNomeIdentificacaoRapida = value;
                    PropertyHasChanged("OrgaoNomeIdentificacaoRapida");
                }
            }
        }

        public bool EngenheiroObrigatorio
        {
            get { return _engenheiroObrigatorio; }

            set
            {
                if (!_engenheiroObrigatorio.Equals(value))
                {
                    _engenheiroObrigatorio = value;
                    PropertyHasChanged("EngenheiroObrigatorio");
                }
            }
        }

        public bool InspetorObrigatorio
        {
            get { return _inspetorObrigatorio; }

            set
            {
                if (!_inspetorObrigatorio.Equals(value))
                {
                    _inspetorObrigatorio = value;
                    PropertyHasChanged("InspetorObrigatorio");
                }
            }
        }

        public bool NumeroLaudoSeloObrigatorio
        {
            get { return _numeroLaudoSeloObrigatorio; }

            set
            {
                if (!_numeroLaudoSeloObrigatorio.Equals(value))
                {
                    _numeroLaudoSeloObrigatorio = value;
                    PropertyHasChanged("NumeroLaudoSeloObrigatorio");
                }
            }
        }

        public int ValidadeValor
        {
            get { return _validadeValor; }

            set
            {
                if (!_validadeValor.Equals(value))
                {
                    _validadeValor = value;
                    PropertyHasChanged("ValidadeValor");
                }
            }
        }

        public string ValidadeTipo
        {
            get { return _validadeTipo; }

            set
            {
                if (value == null) value = string.Empty;

                value = value.Trim();

                if (!_validadeTipo.Equals(value))
                {
                    _validadeTipo = value;
                    PropertyHasChanged("ValidadeTipo");
                }
            }
        }

        /// <summary>
        /// Limited by the common rules to 0 through 9999.99; changing it also rechecks
        /// DescontoMaximo through the dependency added in AddCommonRules.
        /// </summary>
        public decimal ValorPadrao
        {
            get { return _valorPadrao; }

            set
            {
                if (!_valorPadrao.Equals(value))
                {
                    _valorPadrao = value;
                    PropertyHasChanged("ValorPadrao");
                }
            }
        }

        /// <summary>
        /// Must lie between 0 and 9999.99 and must not exceed ValorPadrao; the second check comes
        /// from the instance rule DescontoMaximoRules.
        /// </summary>
        public decimal DescontoMaximo
        {
            get { return _descontoMaximo; }

            set
            {
                if (!_descontoMaximo.Equals(value))
                {
                    _descontoMaximo = value;
                    PropertyHasChanged("DescontoMaximo");
                }
            }
        }
        [NotNotifyPropertyChange]
        public SituacaoProjetoEnum AtivoSisLit
        {
            get
            {
                return _ativoSisLit;
            }
            set
            {
                if (!_ativoSisLit.Equals(value))
                {
                    _ativoSisLit = value;
                    PropertyHasChanged("AtivoSisLit");
                }
            }
        }

        /// <summary>
        /// Read-only display text for the current AtivoSisLit value, taken from
        /// SituacaoProjetoListValue.GetValor. It has no setter and raises no notification of its
        /// own.
        /// </summary>
        public string AtivoSivLitNome
        {
            get
            {
                return SituacaoProjetoListValue.GetValor(_ativoSisLit);
            }
        }

        public bool AtivoMELMELIN
        {
            get { return _ativoMELMELIN; }

            set
            {
                if (!_ativoMELMELIN.Equals(value))
                {
                    _ativoMELMELIN = value;
                    PropertyHasChanged("AtivoMELMELIN");
                }
            }
        }
        /// <summary>
        /// Read-only, because this Guid is the object's identity: it is set at construction or by
        /// FetchObject and never through a property.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            get { return _registroId; }
        }

        public bool InspetorBiometria
        {
            get
            {
                return _inspetorBiometria;
            }
            set
            {
                if (!_inspetorBiometria.Equals(value))
                {
                    _inspetorBiometria = value;
                    PropertyHasChanged("InspetorBiometria");
                }
            }
        }

        public bool ResponsavelBiometria
        {
            get
            {
                return _responsavelBiometria;
            }
            set
            {
                if (!_responsavelBiometria.Equals(value))
                {
                    _responsavelBiometria = value;
                    PropertyHasChanged("ResponsavelBiometria");
                }
            }
        }

        public bool ExigeInformacoesVeiculo
        {
            get
            {
                return _exigeInformacaoVeiculo;
            }
            set
            {
                if (!_exigeInformacaoVeiculo.Equals(value))
                {
                    _exigeInformacaoVeiculo = value;
                    PropertyHasChanged("ExigeInformacoesVeiculo");
                }
            }
        }

        public bool ExigeInformacoesEquipamento
        {
            get
            {
                return _exigeInformacaoEquipamento;
            }
            set
            {
                if (!_exigeInformacaoEquipamento.Equals(value))
                {
                    _exigeInformacaoEquipamento = value;
                    PropertyHasChanged("ExigeInformacoesEquipamento");
                }
            }
        }

        public int ValidadeLaudoT10
        {
            get
            {
                return _validadeLaudoT10;
            }
            set
            {
                if (!_validadeLaudoT10.Equals(value))
                {
                    _validadeLaudoT10 = value;
                    PropertyHasChanged("ValidadeLaudoT10");
                }
            }
        }

        public int ValidadeLaudoT10A15
        {
            get
            {
                return _validadeLaudoT10A15;
            }
            set
            {
                if (!_validadeLaudoT10A15.Equals(value))
                {
                    _validadeLaudoT10A15 = value;
                    PropertyHasChanged("ValidadeLaudoT10A15");
                }
            }
        }

        public int ValidadeLaudoT15A20
        {
            get
            {
                return _validadeLaudoT15A20;
            }
            set
            {
                if (!_validadeLaudoT15A20.Equals(value))
                {
                    _validadeLaudoT15A20 = value;
                    PropertyHasChanged("ValidadeLaudoT15A20");
                }
            }
        }

        public int ValidadeLaudoT20
        {
            get
            {
                return _validadeLaudoT20;
            }
            set
            {
                if (!_validadeLaudoT20.Equals(value))
                {
                    _validadeLaudoT20 = value;
                    PropertyHasChanged("ValidadeLaudoT20");
                }
            }
        }

        public bool ExigeNumeroLaudoAnterior
        {
            get
            {
                return _exigeNumeroLaudoAnterior;
            }
            set
            {
                if (!_exigeNumeroLaudoAnterior.Equals(value))
                {
                    _exigeNumeroLaudoAnterior = value;
                    PropertyHasChanged("ExigeNumeroLaudoAnterior");
                }
            }
        }

        public bool ValidaBoleto
        {
            get
            {
                return _validaBoleto;
            }
            set
            {
                if (!_validaBoleto.Equals(value))
                {
                    _validaBoleto = value;
                    PropertyHasChanged("ValidaBoleto");
                }
            }
        }

        public Guid RelatorioNCId
        {
            get { return _relatorioNCId; }

            set
            {
                if (!_relatorioNCId.Equals(value))
                {
                    _relatorioNCId = value;
                    PropertyHasChanged("RelatorioNCId");
                }
            }
        }

        public Guid RelatorioInspecaoId
        {
            get { return _relatorioInspecaoId; }

            set
            {
                if (!_relatorioInspecaoId.Equals(value))
                {
                    _relatorioInspecaoId = value;
                    PropertyHasChanged("RelatorioInspecaoId");
                }
            }
        }

        [System.ComponentModel.DisplayName("Inspeções Limitar Retorno")]
        public bool InspecoesLimitarRetorno
        {
            get
            {
                return _inspecoesLimitarRetorno;
            }
            set
            {
                if (!_inspecoesLimitarRetorno.Equals(value))
                {
                    _inspecoesLimitarRetorno = value;
                    PropertyHasChanged("InspecoesLimitarRetorno");
                }
            }
        }

        [System.ComponentModel.DisplayName("Inspeções Quantidade Retorno")]
        public int InspecoesQuantidadeRetorno
        {
            get
            {
                return _inspecoesQuantidadeRetorno;
            }
            set
            {
                if (!_inspecoesQuantidadeRetorno.Equals(value))
                {
                    _inspecoesQuantidadeRetorno = value;
                    PropertyHasChanged("InspecoesQuantidadeRetorno");
                }
            }
        }

        /// <summary>
        /// Unlike the text properties above, this setter neither trims nor replaces null. The
        /// static string.Equals is used because it accepts null on either side.
        /// </summary>
        public string AcreditacaoNumero
        {
            get
            {
                return _acreditacaoNumero;
            }
            set
            {
                if (!string.Equals(_acreditacaoNumero, value))
                {
                    _acreditacaoNumero = value;
                    PropertyHasChanged("AcreditacaoNumero");
                }
            }
        }

        /// <summary>
        /// Both notifications are raised because AcreditacaoValidadeString reads the same SmartDate
        /// field and its text changes with the date.
        /// </summary>
        public DateTime AcreditacaoValidade
        {
            get { return _acreditacaoValidade.Date; }

            set
            {
                if (!_acreditacaoValidade.Date.Equals(value))
                {
                    _acreditacaoValidade = new SmartDate(value);
                    PropertyHasChanged("AcreditacaoValidade");
                    PropertyHasChanged("AcreditacaoValidadeString");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string AcreditacaoValidadeString
        {
            // The text shown always comes from the stored SmartDate, formatted as two-digit day,
            // two-digit month and four-digit year joined by slashes.
            get { return _acreditacaoValidade.ToString("dd/MM/yyyy"); }

            set
            {
                // Null, or text made only of slashes and spaces (such as the empty " / / " of a
                // masked field), becomes an empty string, which TryParse rejects, so it takes the
                // branch below.
                if (value == null)
                    value = String.Empty;
                else if (String.IsNullOrEmpty(value.Replace("/", "").Trim()))
                    value = String.Empty;

                DateTime data;

                // Text that does not parse still counts as a change: the raw text is kept, the
                // date becomes DateTime.MinValue and both notifications are raised before the
                // early return.
                if (!DateTime.TryParse(value, out data))
                {
                    _acreditacaoValidadeString = value;
                    _acreditacaoValidade = new SmartDate(DateTime.MinValue);
                    PropertyHasChanged("AcreditacaoValidade");
                    PropertyHasChanged("AcreditacaoValidadeString");
                    return;
                }

                // Parsed text is handed to SmartDate.Text, which converts it into the stored date,
                // and not to a DateTime field directly.
                if (!_acreditacaoValidade.Equals(value))
                {
                    _acreditacaoValidadeString = value;
                    _acreditacaoValidade.Text = value;
                    PropertyHasChanged("AcreditacaoValidade");
                    PropertyHasChanged("AcreditacaoValidadeString");
                }
            }
        }

        [System.ComponentModel.DisplayName("Órgão Deve Aceitar Laudo Pós Emissão")]
        public bool OrgaoDeveAceitarLaudoPosEmissao
        {
            get
            {
                return _orgaoDeveAceitarLaudoPosEmissao;
            }
            set
            {
                if (!_orgaoDeveAceitarLaudoPosEmissao.Equals(value))
                {
                    _orgaoDeveAceitarLaudoPosEmissao = value;
                    PropertyHasChanged("OrgaoDeveAceitarLaudoPosEmissao");
                }
            }
        }

        public bool AssinarLaudoDigitalmente
        {
            get
            {
                return _assinarLaudoDigitalmente;
            }
            set
            {
                if (!_assinarLaudoDigitalmente.Equals(value))
                {
                    _assinarLaudoDigitalmente = value;
                    PropertyHasChanged("AssinarLaudoDigitalmente");
                }
            }
        }   

        #region identidade do negocio
        /// <summary>
        /// CSLA uses this value as the object's identity. Because it is the Guid and not the
        /// quick-identification name, identity survives a rename.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }
        #endregion

        #region regras de negocio
        /// <summary>
        /// inclui regras de negócio genéricas
        /// gerenciadas por instâcia da classe e não por tipo 
        /// (compartilhada por todos os objetos do tipo da classe)
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            // The base rules are added first; then DescontoMaximoRules is added per instance
            // because it is an instance method bound to this object.
            base.AddInstanceBusinessRules();

            ValidationRules.AddInstanceRule(DescontoMaximoRules, "DescontoMaximo");
        }

        /// <summary>
        /// Regras de negócio do desconto máximo, não pode ser maior que o valor do serviço.
        /// </summary>
        /// <param name="target">parametro da isntancia</param>
        /// <param name="e">RuleArgs</param>
        /// <returns>retorna se valido ou não</returns>
        public bool DescontoMaximoRules(object target, RuleArgs e)
        {
            // Only a discount strictly above the price fails. With ValorPadrao 100, a
            // DescontoMaximo of 100 passes and 100.01 fails. The rule reads this object's own
            // properties and ignores target.
            if (DescontoMaximo > ValorPadrao)
            {
                e.Description = "O valor do desconto não pode ser maior que o valor do serviço.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Todas as Regras customisadas do Projetos
        /// </summary>
        private void AddCustomRules()
        {
        }
        /// <summary>
        /// These are type-level rules built from CSLA's CommonRules; each pairs a property and a
        /// bound with the message shown when the rule breaks.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("ValorPadrao", 0, "O valor não pode ser negativo."));

            // The bound 9999.99 is converted from a double literal to decimal. The message formats
            // the same number, so its decimal separator follows the current culture.
            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("ValorPadrao", Convert.ToDecimal(9999.99), string.Format("O valor não pode ser maior que {0}.", Convert.ToDecimal(9999.99))));

            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("DescontoMaximo", 0, "O desconto não pode ser negativo."));

            // Links the two properties so that a change to ValorPadrao reruns DescontoMaximo's
            // rules, including the price comparison. The true argument makes the link run both
            // ways.
            ValidationRules.AddDependantProperty("ValorPadrao", "DescontoMaximo", true);

            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("DescontoMaximo", Convert.ToDecimal(9999.99), string.Format("O desconto não pode ser maior que {0}.", Convert.ToDecimal(9999.99))));
        }
        /// <summary>
        /// Common rules are added before custom ones; AddCustomRules adds nothing, so the common
        /// rules are the only type-level rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();

            AddCustomRules();
        }
        #endregion

        #region autorizações
        /// <summary>
        /// Indica se o usuário atual pode obter um objeto Projetos.
        /// </summary>
        public static bool CanGetObject()
        {
            // Each Can method returns true only when the current user from ApplicationContext has
            // the matching role. None of them throws, so callers must check the result before
            // acting.
            if (ApplicationContext.User.IsInRole("ProjetoSisLitGet"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Indica se o usuário atual pode criar um objeto Projetos.
        /// </summary>
        public static bool CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("ProjetoSisLitAdd"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Indica se o usuário atual pode alterar um objeto Projetos.
        /// </summary>
        public static bool CanUpdateObject()
        {
            if (ApplicationContext.User.IsInRole("ProjetoSisLitUpdate"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Indica se o usuário atual pode remover um objeto Projetos.
        /// </summary>
        public static bool CanDeleteObject()
        {
            if (ApplicationContext.User.IsInRole("ProjetoSisLitDelete"))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region criteria
        [Serializable]
        protected class Criteria
        {
            public string NomeIdentificacaoRapida;

            public Criteria(string nomeIdentificacaoRapida)
            {
                this.NomeIdentificacaoRapida = nomeIdentificacaoRapida;
            }
        }
        #endregion

        #region construtor
        /// <summary>
        /// Protected so that instances come from New or Get, which run through DataPortal and so
        /// through DataPortal_Create or DataPortal_Fetch.
        /// </summary>
        protected Projetos() 
        { 
            //construtor protegido
        }
        #endregion

        #region funções
        public static Projetos New()
        {
            // Leads to DataPortal_Create, which runs on the client and only checks the rules
            // against the field defaults.
            return DataPortal.Create<Projetos>();
        }

        public static Projetos Get(string nomeIdentificacao)
        {
            // Leads to DataPortal_Fetch. When no row matches, the RowNotFoundException thrown by
            // FetchObject surfaces through the data portal.
            return DataPortal.Fetch<Projetos>(new Criteria(nomeIdentificacao));
        }

        public static void Delete(string nomeIdentificacao)
        {
            // Deletes by name without loading the object first, through DataPortal_Delete and the
            // same stored procedure that DeleteSelf uses.
            DataPortal.Delete(new Criteria(nomeIdentificacao));
        }
        #endregion

        #region portal de dados
        /// <summary>
        /// RunLocal keeps creation on the client, since nothing here touches the database; checking
        /// rules now makes the new object's validity reflect its default field values.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            // verifica as regras de negócio
            ValidationRules.CheckRules();
        }
        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection is opened by hand so that a failure to connect becomes
            // DatabaseConnectionException, carrying the connection, rather than a bare
            // SqlException.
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
                ExecuteFetch(cn, criteria);
            }
        }
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_GetProjeto";

                // The value comes straight from the Criteria, so the lookup uses the name passed
                // to Get, without the trimming the property setter applies.
                cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", criteria.NomeIdentificacaoRapida);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Order matters: the fields are filled first, then rules are checked, because
                    // FetchObject writes backing fields directly and so bypasses the setters and
                    // their rule checks.
                    FetchObject(dr);

                    ValidationRules.CheckRules();

                    FetchChildren(dr);
                }
            }
        }
        /// <summary>
        /// Reads only the first row of the result; any further rows are ignored. An empty result
        /// throws RowNotFoundException before any field is touched.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }
            try
            {
                // Every value is written to its backing field, so loading raises no change
                // notifications and applies none of the setters' trimming or null handling.
                _relatorioId = dr.GetGuid("RelatorioId");

                _nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                // Records the stored key so that a later rename does not affect which row
                // DataPortal_DeleteSelf deletes.
                _nomeIdentificacaoRapidaOriginal = _nomeIdentificacaoRapida;

                _nomeProjeto = dr.GetString("NomeProjeto");

                _tituloLaudoProjeto = dr.GetString("TituloLaudoProjeto");

                _orgaoNomeIdentificacaoRapida = dr.GetString("OrgaoNomeIdentificacaoRapida");

                _engenheiroObrigatorio = dr.GetBoolean("EngenheiroObrigatorio");

                _inspetorObrigatorio = dr.GetBoolean("InspetorObrigatorio");

                _numeroLaudoSeloObrigatorio = dr.GetBoolean("NumeroLaudoSeloObrigatorio");

                _validadeValor = dr.GetInt32("ValidadeValor");

                _validadeTipo = dr.GetString("ValidadeTipo");

                _valorPadrao = dr.GetDecimal("ValorPadrao");

                _descontoMaximo = dr.GetDecimal("DescontoMaximo");

                // The stored column holds a code string, converted back into the enum here.
                _ativoSisLit = SituacaoProjetoListValue.GetEnum(dr.GetString("AtivoSisLit"));

                _ativoMELMELIN = dr.GetBoolean("AtivoMELMELIN");

                // Replaces the Guid generated at construction, so GetIdValue returns the stored
                // identity.
                _registroId = dr.GetGuid("RegistroId");

                // Runs after _relatorioId is read, because the name is derived from it. The lookup
                // may fetch another object, but a failed lookup only leaves the name empty and
                // does not stop the load.
                _relatorio = ObterNomeRelatorio(_relatorioId);

                _inspetorBiometria = dr.GetBoolean("InspetorBiometria");

                _responsavelBiometria = dr.GetBoolean("ResponsavelBiometria");

                _exigeInformacaoVeiculo = dr.GetBoolean("ExigeInformacoesVeiculo");

                _exigeInformacaoEquipamento = dr.GetBoolean("ExigeInformacoesEquipamento");

                _validadeLaudoT10 = dr.GetInt32("ValidadeLaudoT10");

                _validadeLaudoT10A15 = dr.GetInt32("ValidadeLaudoT10A15");

                _validadeLaudoT15A20 = dr.GetInt32("ValidadeLaudoT15A20");

                _validadeLaudoT20 = dr.GetInt32("ValidadeLaudoT20");

                _exigeNumeroLaudoAnterior = dr.GetBoolean("ExigeNumeroLaudoAnterior");

                _validaBoleto = dr.GetBoolean("ValidaBoleto");

                _relatorioNCId = dr.GetGuid("RelatorioNCId");

                _relatorioInspecaoId = dr.GetGuid("RelatorioInspecaoId");

                _inspecoesLimitarRetorno = dr.GetBoolean("InspecoesLimitarRetorno");

                _inspecoesQuantidadeRetorno = dr.GetInt32("InspecoesQuantidadeRetorno");

                _acreditacaoNumero = dr.GetString("AcreditacaoNumero");

                // Reads the column as a SmartDate using the current field's EmptyIsMin setting and
                // local DateTimeKind, so the default created at construction decides how an empty
                // value is treated.
                _acreditacaoValidade = dr.GetSmartDate("AcreditacaoValidade", _acreditacaoValidade.EmptyIsMin, DateTimeKind.Local);

                _orgaoDeveAceitarLaudoPosEmissao = dr.GetBoolean("OrgaoDeveAceitarLaudoPosEmissao");

                _assinarLaudoDigitalmente = dr.GetBoolean("AssinarLaudoDigitalmente");
            }
            catch (Exception ex)
            {
                // Any failure while reading columns, such as a missing column or a type mismatch,
                // is rethrown as DataReaderException wrapping the original exception.
                throw new DataReaderException(ex);
            }
        }
        private void FetchChildren(SafeDataReader dr)
        {
        }
        /// <summary>
        /// Called by CSLA when Save runs on a new object. It opens the connection, inserts, records
        /// the saved key and then calls UpdateChildren on the same connection.
        /// </summary>
        protected override void DataPortal_Insert()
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
                ExecuteInsert(cn);
                // This line is reached only after a successful insert, because every SqlException
                // from ExecuteInsert ends in an exception thrown by CheckDataBaseRules.
                _nomeIdentificacaoRapidaOriginal = _nomeIdentificacaoRapida;
                UpdateChildren(cn);
            }
        }
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_AddProjeto";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed insert never returns here
                    // quietly.
                    CheckDataBaseRules(ex);
                }
            }
        }
        private void AddInsertParameters(SqlCommand cm)
        {
            // A report id of Guid.Empty is sent as NULL rather than as an all-zero Guid.
            if (_relatorioId == Guid.Empty)
            {
                cm.Parameters.AddWithValue("@RelatorioId", DBNull.Value);
            }
            else
            {
                cm.Parameters.AddWithValue("@RelatorioId", _relatorioId);
            }
            cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", _nomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@NomeProjeto", _nomeProjeto);
            cm.Parameters.AddWithValue("@TituloLaudoProjeto", _tituloLaudoProjeto);
            cm.Parameters.AddWithValue("@OrgaoNomeIdentificacaoRapida", _orgaoNomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@EngenheiroObrigatorio", _engenheiroObrigatorio);
            cm.Parameters.AddWithValue("@InspetorObrigatorio", _inspetorObrigatorio);
            cm.Parameters.AddWithValue("@NumeroLaudoSeloObrigatorio", _numeroLaudoSeloObrigatorio);
            cm.Parameters.AddWithValue("@ValidadeValor", _validadeValor);
            cm.Parameters.AddWithValue("@ValidadeTipo", _validadeTipo);
            cm.Parameters.AddWithValue("@ValorPadrao", _valorPadrao);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
            cm.Parameters.AddWithValue("@AtivoSisLit", SituacaoProjetoListValue.GetCodigo(_ativoSisLit));
            cm.Parameters.AddWithValue("@AtivoMELMELIN", _ativoMELMELIN);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            cm.Parameters.AddWithValue("@InspetorBiometria", _inspetorBiometria);
            cm.Parameters.AddWithValue("@ResponsavelBiometria", _responsavelBiometria);
            cm.Parameters.AddWithValue("@ExigeInformacoesVeiculo", _exigeInformacaoVeiculo);
            cm.Parameters.AddWithValue("@ExigeInformacoesEquipamento", _exigeInformacaoEquipamento);
            cm.Parameters.AddWithValue("@ValidadeLaudoT10", _validadeLaudoT10);
            cm.Parameters.AddWithValue("@ValidadeLaudoT10A15", _validadeLaudoT10A15);
            cm.Parameters.AddWithValue("@ValidadeLaudoT15A20", _validadeLaudoT15A20);
            cm.Parameters.AddWithValue("@ValidadeLaudoT20", _validadeLaudoT20);
            cm.Parameters.AddWithValue("@ExigeNumeroLaudoAnterior", _exigeNumeroLaudoAnterior);
            cm.Parameters.AddWithValue("@ValidaBoleto", _validaBoleto);
            // Only RelatorioId gets the NULL mapping; RelatorioNCId and RelatorioInspecaoId are
            // sent as they are, Guid.Empty included.
            cm.Parameters.AddWithValue("@RelatorioNCId", _relatorioNCId);
            cm.Parameters.AddWithValue("@RelatorioInspecaoId", _relatorioInspecaoId);
            cm.Parameters.AddWithValue("@InspecoesLimitarRetorno", _inspecoesLimitarRetorno);
            cm.Parameters.AddWithValue("@InspecoesQuantidadeRetorno", _inspecoesQuantidadeRetorno);
            cm.Parameters.AddWithValue("@AcreditacaoNumero", _acreditacaoNumero);
            // DBValue lets the SmartDate give its own database form instead of a plain DateTime.
            cm.Parameters.AddWithValue("@AcreditacaoValidade", _acreditacaoValidade.DBValue);
            cm.Parameters.AddWithValue("@OrgaoDeveAceitarLaudoPosEmissao", _orgaoDeveAceitarLaudoPosEmissao);
            cm.Parameters.AddWithValue("@AssinarLaudoDigitalmente", _assinarLaudoDigitalmente);
        }
        /// <summary>
        /// Called by CSLA when Save runs on an existing object that is not marked for deletion.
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
                // The stored procedure runs only when the object has changes; UpdateChildren still
                // runs either way. The saved key is refreshed only after a successful update.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                    _nomeIdentificacaoRapidaOriginal = _nomeIdentificacaoRapida;
                }
                UpdateChildren(cn);
            }
        }
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_UpdateProjeto";

                AddUpdateParameters(cm);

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
        private void AddUpdateParameters(SqlCommand cm)
        {
            if (_relatorioId == Guid.Empty)
            {
                cm.Parameters.AddWithValue("@RelatorioId", DBNull.Value);
            }
            else
            {
                cm.Parameters.AddWithValue("@RelatorioId", _relatorioId);
            }
            cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", _nomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@NomeProjeto", _nomeProjeto);
            cm.Parameters.AddWithValue("@TituloLaudoProjeto", _tituloLaudoProjeto);
            cm.Parameters.AddWithValue("@OrgaoNomeIdentificacaoRapida", _orgaoNomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@EngenheiroObrigatorio", _engenheiroObrigatorio);
            cm.Parameters.AddWithValue("@InspetorObrigatorio", _inspetorObrigatorio);
            cm.Parameters.AddWithValue("@NumeroLaudoSeloObrigatorio", _numeroLaudoSeloObrigatorio);
            cm.Parameters.AddWithValue("@ValidadeValor", _validadeValor);
            cm.Parameters.AddWithValue("@ValidadeTipo", _validadeTipo);
            cm.Parameters.AddWithValue("@ValorPadrao", _valorPadrao);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
            cm.Parameters.AddWithValue("@AtivoSisLit", SituacaoProjetoListValue.GetCodigo(_ativoSisLit));
            cm.Parameters.AddWithValue("@AtivoMELMELIN", _ativoMELMELIN);
            cm.Parameters.AddWithValue("@InspetorBiometria", _inspetorBiometria);
            cm.Parameters.AddWithValue("@ResponsavelBiometria", _responsavelBiometria);
            cm.Parameters.AddWithValue("@ExigeInformacoesVeiculo", _exigeInformacaoVeiculo);
            cm.Parameters.AddWithValue("@ExigeInformacoesEquipamento", _exigeInformacaoEquipamento);
            cm.Parameters.AddWithValue("@ValidadeLaudoT10", _validadeLaudoT10);
            cm.Parameters.AddWithValue("@ValidadeLaudoT10A15", _validadeLaudoT10A15);
            cm.Parameters.AddWithValue("@ValidadeLaudoT15A20", _validadeLaudoT15A20);
            cm.Parameters.AddWithValue("@ValidadeLaudoT20", _validadeLaudoT20);
            cm.Parameters.AddWithValue("@ExigeNumeroLaudoAnterior", _exigeNumeroLaudoAnterior);
            cm.Parameters.AddWithValue("@ValidaBoleto", _validaBoleto);
            cm.Parameters.AddWithValue("@RelatorioNCId", _relatorioNCId);
            cm.Parameters.AddWithValue("@RelatorioInspecaoId", _relatorioInspecaoId);
            cm.Parameters.AddWithValue("@InspecoesLimitarRetorno", _inspecoesLimitarRetorno);
            cm.Parameters.AddWithValue("@InspecoesQuantidadeRetorno", _inspecoesQuantidadeRetorno);
            cm.Parameters.AddWithValue("@AcreditacaoNumero", _acreditacaoNumero);
            cm.Parameters.AddWithValue("@AcreditacaoValidade", _acreditacaoValidade.DBValue);
            cm.Parameters.AddWithValue("@OrgaoDeveAceitarLaudoPosEmissao", _orgaoDeveAceitarLaudoPosEmissao);
            cm.Parameters.AddWithValue("@AssinarLaudoDigitalmente", _assinarLaudoDigitalmente);
        }
        private void UpdateChildren(SqlConnection cn)
        {
        }
        protected override void DataPortal_DeleteSelf()
        {
            // Deletion is keyed by the quick-identification name last loaded or saved, so an edit
            // made since then does not change the row targeted.
            DataPortal_Delete(new Criteria(_nomeIdentificacaoRapidaOriginal));
        }
        /// <summary>
        /// Shared by the static Delete and by DataPortal_DeleteSelf; each passes the name that
        /// identifies the row to remove.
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
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_DeleteProjeto";
                cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", criteria.NomeIdentificacaoRapida);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Delete errors go through the same translation as insert and update errors,
                    // so a procedure error raised with a custom message reaches the caller as a
                    // DatabaseValidationException.
                    CheckDataBaseRules(ex);
                }
            }
        }
        /// <summary>
        /// Only delegates to base.Save. As with any CSLA Save, callers should keep and use the
        /// object it returns.
        /// </summary>
        public override Projetos Save()
        {
            return base.Save();
        }
        #endregion

        #region DataBase validations

        /// <summary>
        /// Always throws. Known constraint names found in the message are checked first, then the
        /// error number, and anything else is rethrown unchanged.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            /*Declaração de restrição para chave primária duplicada ou campos que deverão ser únicos*/
            if (ex.Message.Contains("PK_ProjetoSisLit"))
            {
                // The message names the current quick-identification name, which is the value that
                // was just sent to the database.
                throw new DatabaseValidationException(string.Format("A chave primária '{0}' já existe no sistema.", _nomeIdentificacaoRapida.ToString()));
            }
            if (ex.Message.Contains("IX_ProjetoSisLit_NomeIdentificacaoRapida"))
            {
                throw new DatabaseValidationException(string.Format("O nome de identificação rapida '{0}' já existe no sistema.", _nomeIdentificacaoRapida.ToString()));
            }
            /*Declaração de restrição para exceções, geralmente personalizada*/
            if (ex.Number == 50000)
            {
                // 50000 is the number SQL Server gives to errors raised with an ad hoc message
                // through RAISERROR, so the procedure's own text is passed on as the validation
                // message.
                throw new DatabaseValidationException(ex.Message);
            }
            throw ex;
        }

        #endregion

        /// <summary>
        /// Returns an empty string for Guid.Empty and for any failure while loading the report;
        /// otherwise it returns the report's Nome. No exception leaves this method.
        /// </summary>
        private string ObterNomeRelatorio(Guid relatorioId)
        {
            if (relatorioId == Guid.Empty)
                return string.Empty;

            SIV.Library.Tabelas.TabelaRelatorios.LaudosRelatorio relatorio;

            try
            {
                relatorio = SIV.Library.Tabelas.TabelaRelatorios.LaudosRelatorio.Get(relatorioId);
            }
            catch
            {
                return string.Empty;
            }

            return relatorio.Nome;
        }
    }    
}
