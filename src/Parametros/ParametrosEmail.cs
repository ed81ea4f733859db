/*
 * Holds the SMTP settings record as a CSLA editable business object, with validated properties,
 * role checks and stored-procedure persistence through the data portal. Property setters normalise
 * input, store it in private fields and call PropertyHasChanged, which marks the object dirty and
 * re-runs the rules registered for that property. Rule dependencies link the four send flags to
 * the server, address, login, password and port rules. Get reaches DataPortal_Fetch, and Save
 * reaches DataPortal_Insert or DataPortal_Update depending on whether the object is new. Every
 * database path opens its own connection and passes SQL errors through CheckDataBaseRules. The
 * password is kept both as plain text and as the bytes produced by Criptografador.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using PrincipalLibrary.Historicos;

namespace SIV.Library.Parametros
{
   [Serializable()]
    public partial class ParametrosEmail : HistoricoBusinessBase<ParametrosEmail>
    {
        private Guid _id = Guid.NewGuid();
        private string _servidorSMTP = string.Empty;
        private int _portaDeSaida;
        private string _email = string.Empty;
        private string _login = string.Empty;
        /// <summary>
        /// Starts as a one-byte array. The Senha getter and FetchObject treat that the same as
        /// null: any array of length 0 or 1 means there is no password.
        /// </summary>
        private byte[] _senhaBanco = new byte[1];
        /// <summary>
        /// Plain-text counterpart of _senhaBanco. It stays null until the Senha setter or
        /// FetchObject assigns it.
        /// </summary>
        private string _senha;
        private bool _enviarProprietario;
        private bool _enviarContratante;
        private bool _enviarCondutor;
        private bool _enviarIndicacao;
        private bool _enviarCopia;
        private string _listaEmailsCopia = string.Empty;
        /// <summary>
        /// Backs the read-only EnviarEmailParaAlterado property. The four Enviar* setters raise a
        /// change under that property name.
        /// </summary>
        private bool _enviarEmailParaAlterado;
        private bool _enviarCopiaOculta;
        private string _listaEmailsCopiaOculta = string.Empty;
        private bool _senhaAlterada;
        private bool _emailSSL;

        #region Business Methods
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public string ServidorSMTP
        {
            get
            {
                return _servidorSMTP;
            }
            set
            {
                // Null becomes empty and the value is trimmed, so the field is never null. A value
                // such as " host " compares equal to "host" and does not count as a change.
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                // Only a real change raises PropertyHasChanged, so reassigning the same value
                // leaves IsDirty untouched.
                if (!_servidorSMTP.Equals(value))
                {
                    _servidorSMTP = value;

                    PropertyHasChanged("ServidorSMTP");
                }
            }
        }

        public int PortaDeSaida
        {
            get
            {
                return _portaDeSaida;
            }
            set
            {
                // Zero is the default value. PortaDeSaidaRule reports zero as missing whenever any
                // send flag is on.
                if (!_portaDeSaida.Equals(value))
                {
                    _portaDeSaida = value;

                    PropertyHasChanged("PortaDeSaida");
                }
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                // Same normalisation as ServidorSMTP: null becomes empty, then the value is
                // trimmed before the equality check.
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_email.Equals(value))
                {
                    _email = value;

                    PropertyHasChanged("Email");
                }
            }
        }

        public string Login
        {
            get
            {
                return _login;
            }
            set
            {
                // Same null-to-empty and trim handling as the other string setters.
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_login.Equals(value))
                {
                    _login = value;

                    PropertyHasChanged("Login");
                }
            }
        }

        [NotNotifyPropertyChange]
        public byte[] SenhaBanco
        {
            get
            {
                return _senhaBanco;
            }
            set
            {
                // Equals on an array compares references. Assigning a new array with identical
                // bytes therefore still counts as a change.
                if (!_senhaBanco.Equals(value))
                {
                    _senhaBanco = value;

                    PropertyHasChanged("SenhaBanco");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string Senha
        {
            get
            {
                // Decrypts on every read instead of returning _senha. Arrays of length 0 or 1 give
                // an empty string.
                if (_senhaBanco == null || _senhaBanco.Length <= 1) return string.Empty;

                return Criptografador.Decriptografar(SenhaBanco);
            }
            set
            {
                // _senha can still be null on a new object, so it is set to empty before the
                // comparison below.
                if (_senha == null)
                    _senha = string.Empty;

                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                // The comparison is against _senha, so setting the current password again, even
                // with surrounding spaces, changes nothing. A different value replaces the stored
                // bytes, sets SenhaAlterada and raises changes for all three properties.
                if (!_senha.Equals(value))
                {
                    _senha = value;
                    _senhaBanco = Criptografador.Criptografar(value);
                    _senhaAlterada = true;

                    PropertyHasChanged("Senha");
                    PropertyHasChanged("SenhaBanco");
                    PropertyHasChanged("SenhaAlterada");
                }
            }
        }


        public bool SenhaAlterada
        {
            get
            {
                return _senhaAlterada;
            }
            set
            {
                // Assigns without comparing and raises the change for Senha. Every assignment
                // therefore re-checks the password rules and marks the object dirty, even when the
                // flag keeps its value.
                _senhaAlterada = value;
                PropertyHasChanged("Senha");
            }
        }

        public bool EnviarProprietario
        {
            get
            {
                return _enviarProprietario;
            }
            set
            {
                if (!_enviarProprietario.Equals(value))
                {
                    _enviarProprietario = value;

                    // Raising the change for EnviarEmailParaAlterado is what re-runs the
                    // required-field rules. That property is linked both ways to ServidorSMTP,
                    // Email, Login, Senha and PortaDeSaida. Switching this flag on with an empty
                    // server, for example, breaks ServidorSMTPRule at once. The same applies to
                    // the other three Enviar* setters.
                    PropertyHasChanged("EnviarEmailParaAlterado");
                    PropertyHasChanged("EnviarProprietario");
                }
            }
        }

        public bool EnviarContratante
        {
            get
            {
                return _enviarContratante;
            }
            set
            {
                if (!_enviarContratante.Equals(value))
                {
                    _enviarContratante = value;

                    PropertyHasChanged("EnviarEmailParaAlterado");
                    PropertyHasChanged("EnviarContratante");
                }
            }
        }

        public bool EnviarCondutor
        {
            get
            {
                return _enviarCondutor;
            }
            set
            {
                if (!_enviarCondutor.Equals(value))
                {
                    _enviarCondutor = value;

                    PropertyHasChanged("EnviarEmailParaAlterado");
                    PropertyHasChanged("EnviarCondutor");
                }
            }
        }

        public bool EnviarIndicacao
        {
            get
            {
                return _enviarIndicacao;
            }
            set
            {
                if (!_enviarIndicacao.Equals(value))
                {
                    _enviarIndicacao = value;

                    PropertyHasChanged("EnviarEmailParaAlterado");
                    PropertyHasChanged("EnviarIndicacao");
                }
            }
        }

        [NotNotifyPropertyChange]
        public bool EnviarEmailParaAlterado
        {
            get
            {
                // No setter exists, so the value only changes through the field.
                return _enviarEmailParaAlterado;
            }
        }

        public bool EnviarCopia
        {
            get
            {
                return _enviarCopia;
            }
            set
            {
                if (!_enviarCopia.Equals(value))
                {
                    _enviarCopia = value;

                    // AddCommonRules links this flag to ListaEmailsCopia, so toggling it re-checks
                    // the copy list rule.
                    PropertyHasChanged("EnviarCopia");
                }
            }
        }

        public string ListaEmailsCopia
        {
            get
            {
                return _listaEmailsCopia;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Only the whole list is trimmed. Spaces around the individual ';'-separated
                // entries stay, and the rule checks them as they are.
                value = value.Trim();

                if (!_listaEmailsCopia.Equals(value))
                {
                    _listaEmailsCopia = value;

                    PropertyHasChanged("ListaEmailsCopia");
                }
            }
        }

        public bool EnviarCopiaOculta
        {
            get
            {
                return _enviarCopiaOculta;
            }
            set
            {
                if (!_enviarCopiaOculta.Equals(value))
                {
                    _enviarCopiaOculta = value;

                    PropertyHasChanged("EnviarCopiaOculta");
                }
            }
        }

        public string ListaEmailsCopiaOculta
        {
            get
            {
                return _listaEmailsCopiaOculta;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // As with ListaEmailsCopia, the trim applies to the whole list, not to each entry.
                value = value.Trim();

                if (!_listaEmailsCopiaOculta.Equals(value))
                {
                    _listaEmailsCopiaOculta = value;

                    PropertyHasChanged("ListaEmailsCopiaOculta");
                }
            }
        }

        public bool EmailSSL
        {
            get
            {
                return _emailSSL;
            }
            set
            {
                // There is no equality check here, so any assignment marks the object dirty.
                _emailSSL = value;
                PropertyHasChanged("EmailSSL");
            }
        }
        #endregion

        #region Object Overrides
        /// <summary>
        /// Returns an object representing the data of the business object.
        /// </summary>
        /// <remarks>
        /// The object returned should be serializeable and
        /// provide values for the major properties of the
        /// business object.
        /// </remarks>
        protected override object GetIdValue()
        {
            // The Guid key serves as the identity value that the CSLA base class asks for.
            return _id;
        }
#endregion

        #region Busines Rules
        /// <summary>
        /// Left empty. The custom rules are registered per instance in AddInstanceBusinessRules
        /// because they read this object's fields.
        /// </summary>
        private void AddCustomRules()
        {
        }

        protected override void AddInstanceBusinessRules()
        {
            // Each rule method reads private fields directly instead of using the target argument.
            // That is why these rules are bound per instance and not shared by type.
            ValidationRules.AddInstanceRule(ServidorSMTPRule, "ServidorSMTP");
            ValidationRules.AddInstanceRule(EmailRule, "Email");
            ValidationRules.AddInstanceRule(LoginRule, "Login");
            ValidationRules.AddInstanceRule(SenhaRule, "Senha");
            ValidationRules.AddInstanceRule(PortaDeSaidaRule, "PortaDeSaida");
            ValidationRules.AddInstanceRule(ListaEmailsCopiaRule, "ListaEmailsCopia");
            ValidationRules.AddInstanceRule(ListaEmailsCopiaOcultaRule, "ListaEmailsCopiaOculta");
        }

        private void AddCommonRules()
        {
            // Length limits for the string properties. The Senha limit applies to the decrypted
            // text returned by the getter, not to the stored bytes.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ServidorSMTP", 72));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Email", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Login", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Senha", 128));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ListaEmailsCopia", 500));
            // The third argument makes the link two-way, so checking either property also checks
            // the other.
            ValidationRules.AddDependantProperty("EnviarCopia", "ListaEmailsCopia", true);

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ListaEmailsCopiaOculta", 500));
            ValidationRules.AddDependantProperty("EnviarCopiaOculta", "ListaEmailsCopiaOculta", true);


            // Links each of the five connection fields to EnviarEmailParaAlterado. Because the
            // send-flag setters raise that name, a flag change reaches these fields'
            // required-value rules.
            ValidationRules.AddDependantProperty("ServidorSMTP", "EnviarEmailParaAlterado", true);
            ValidationRules.AddDependantProperty("Email", "EnviarEmailParaAlterado", true);
            ValidationRules.AddDependantProperty("Login", "EnviarEmailParaAlterado", true);
            ValidationRules.AddDependantProperty("Senha", "EnviarEmailParaAlterado", true);
            ValidationRules.AddDependantProperty("PortaDeSaida", "EnviarEmailParaAlterado", true);
        }

        protected override void AddBusinessRules()
        {
            // The common rules come first; AddCustomRules currently adds nothing.
            AddCommonRules();
            AddCustomRules();
        }

        #region Custom Rules

        private bool ServidorSMTPRule(object target, RuleArgs e)
        {
            // The server is required only when at least one of the four send flags is on. With all
            // flags off, an empty value passes.
            if (_enviarProprietario || _enviarIndicacao || _enviarContratante || _enviarCondutor)
            {
                if (string.IsNullOrEmpty(_servidorSMTP))
                {
                    e.Description = "O Servidor SMTP deve ser informado";
                    return false;
                }
            }
            return true;
        }

        private bool EmailRule(object target, RuleArgs e)
        {
            // Same condition as ServidorSMTPRule, applied to the sender address.
            if (_enviarProprietario || _enviarIndicacao || _enviarContratante || _enviarCondutor)
            {
                if (string.IsNullOrEmpty(_email))
                {
                    e.Description = "O Email deve ser informado";
                    return false;
                }
            }
            return true;
        }

        private bool LoginRule(object target, RuleArgs e)
        {
            // The login is required under the same four-flag condition.
            if (_enviarProprietario || _enviarIndicacao || _enviarContratante || _enviarCondutor)
            {
                if (string.IsNullOrEmpty(_login))
                {
                    e.Description = "O Login deve ser informado";
                    return false;
                }
            }
            return true;
        }

        private bool SenhaRule(object target, RuleArgs e)
        {
            if (_enviarProprietario || _enviarIndicacao || _enviarContratante || _enviarCondutor)
            {
                // Uses the Senha getter, so it checks the decrypted stored bytes rather than
                // _senha. A password loaded from the database passes even though the setter was
                // never called.
                if (string.IsNullOrEmpty(Senha))
                {
                    e.Description = "A Senha deve ser informada";
                    return false;
                }
            }
            return true;
        }

        private bool PortaDeSaidaRule(object target, RuleArgs e)
        {
            if (_enviarProprietario || _enviarIndicacao || _enviarContratante || _enviarCondutor)
            {
                // Only zero is rejected. Negative or out-of-range ports pass this rule.
                if (_portaDeSaida == 0)
                {
                    e.Description = "A Porta de Saida SMTP deve ser informada";
                    return false;
                }
                
            }
            return true;
        }

        private bool ListaEmailsCopiaRule(object target, RuleArgs e)
        {
            // An empty list fails only when EnviarCopia is on.
            if (_enviarCopia && String.IsNullOrEmpty(_listaEmailsCopia))
            {
                e.Description = "Ao menos um email deve ser informado na lista de emails em Copia";
                return false;

            }
            foreach (var email in String.IsNullOrEmpty(_listaEmailsCopia) ? new string[0] : _listaEmailsCopia.Split(';'))
            {
                if (!Otimiza.Validations.EmailValid(email.ToLower()))
                {
                    e.Description = string.Format("O Email '{0}' informado não é valido!",email.ToString());
                    return false;

                }
            }
            return true;
        }

        private bool ListaEmailsCopiaOcultaRule(object target, RuleArgs e)
        {
            if (_enviarCopiaOculta && String.IsNullOrEmpty(_listaEmailsCopiaOculta))
            {
                e.Description = "Ao menos um email deve ser informado na lista de emails em Copia Oculta";
                return false;

            }
            // Uses the same splitting, lowercasing and first-failure behaviour as
            // ListaEmailsCopiaRule, applied to the hidden-copy list.
            foreach (var email in String.IsNullOrEmpty(_listaEmailsCopiaOculta) ? new string[0] : _listaEmailsCopiaOculta.Split(';'))
            {
                if (!Otimiza.Validations.EmailValid(email.ToLower()))
                {
                    e.Description = string.Format("O Email '{0}' informado não é valido!", email.ToString());
                    return false;

                }
            }
            return true;
        }

        #endregion
        #endregion

        #region Authorization Rules
        public static bool CanGetObject()
        {
            // Each authorization check is a single role membership test on the current CSLA user,
            // using a fixed role name.
            return ApplicationContext.User.IsInRole("SivWin_ParametrosEmailGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("SivWin_ParametrosEmailAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("SivWin_ParametrosEmailUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("SivWin_ParametrosEmailDelete");

        }
        #endregion

        #region Facroty Methhods
        /// <summary>
        /// Protected, so instances are created through New, Get or GetChild.
        /// </summary>
        protected ParametrosEmail()
        {
        }

        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <returns>A reference to the newly created object.</returns>
        public static ParametrosEmail New()
        {
            // Goes through the data portal, which runs DataPortal_Create.
            return DataPortal.Create<ParametrosEmail>();
        }

        /// <summary>
        /// Fetches the e-mail settings from the database.
        /// </summary>
        /// <returns>A reference to the fetched object.</returns>
        public static ParametrosEmail Get()
        {
            // The Criteria carries no Id, and the fetch procedure is called without parameters.
            return DataPortal.Fetch<ParametrosEmail>(new Criteria());
        }

        /// <summary>
        /// Deletes the instance of this object type from the database by the key property of id.
        /// </summary>
        /// <param name="id">The value of the property that will identify the instance of this class to be deleted.</param>
        public static void Delete(Guid id)
        {
            // Builds an Id criteria that the data portal hands to DataPortal_Delete.
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Called when creating a new object to load business defaults and
        /// perform other initialization tasks.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {

            // Runs all rules once on the default values, so IsValid and the broken rules are
            // current from the start.
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // A failure to open is wrapped in DatabaseConnectionException together with the
            // connection. The using block disposes the connection in both cases.
            using (var cn = new SqlConnection(Database.MELMELINConnection))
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ParametrosEmail_Get";

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When there is no row, the fields keep their defaults and only the rules run.
                    // Get then returns an empty object instead of throwing.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }

                    // FetchObject runs the rules itself; FetchChildren does nothing.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _servidorSMTP = dr.GetString("ServidorSMTP");
                _portaDeSaida = dr.GetInt32("PortaDeSaida");
                _email = dr.GetString("Email");
                _login = dr.GetString("Login");
                // The cast throws when the column is DBNull. Any read or cast failure in this
                // block is wrapped in DataReaderException.
                _senhaBanco = (byte[]) dr["Senha"];
                _enviarProprietario = dr.GetBoolean("EnviarProprietario");
                _enviarContratante = dr.GetBoolean("EnviarContratante");
                _enviarCondutor = dr.GetBoolean("EnviarCondutor");
                _enviarIndicacao = dr.GetBoolean("EnviarIndicacao");
                _enviarCopia = dr.GetBoolean("EnviarCopia");
                _listaEmailsCopia = dr.GetString("ListaEmailsCopia");
                _enviarCopiaOculta = dr.GetBoolean("EnviarCopiaOculta");
                _listaEmailsCopiaOculta = dr.GetString("ListaEmailsCopiaOculta");
                _emailSSL = dr.GetBoolean("EmailSSL");

                // Uses the same length test as the Senha getter. Storing the decrypted text in
                // _senha lets the Senha setter recognise an unchanged password after a load.
                if (_senhaBanco == null || _senhaBanco.Length <= 1)
                {
                    _senha = string.Empty;
                }
                else
                {
                    _senha = Criptografador.Decriptografar(SenhaBanco); 
                }

            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Rules run only after every field is loaded, because most of them read several fields
            // at once.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {

        }

        protected override void DataPortal_Insert()
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }
                // The insert and then UpdateChildren, which does nothing, run on the same open
                // connection.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ParametrosEmail_Add";

                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a SQL error never passes silently here.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServidorSMTP", _servidorSMTP);
            cm.Parameters.AddWithValue("@PortaDeSaida", _portaDeSaida);
            cm.Parameters.AddWithValue("@Email", _email);
            cm.Parameters.AddWithValue("@Login", _login);

            // A null array is sent as DBNull. The initial one-byte array is a non-null value, so
            // it is sent as it is.
            if (_senhaBanco != null)
            {
                cm.Parameters.AddWithValue("@Senha", _senhaBanco);
            }
            else
            {
                cm.Parameters.AddWithValue("@Senha", DBNull.Value);
            }
            cm.Parameters.AddWithValue("@EnviarProprietario", _enviarProprietario);
            cm.Parameters.AddWithValue("@EnviarContratante", _enviarContratante);
            cm.Parameters.AddWithValue("@EnviarCondutor", _enviarCondutor);
            cm.Parameters.AddWithValue("@EnviarIndicacao", _enviarIndicacao);
            cm.Parameters.AddWithValue("@EnviarCopia", _enviarCopia);
            cm.Parameters.AddWithValue("@ListaEmailsCopia", _listaEmailsCopia);
            cm.Parameters.AddWithValue("@EnviarCopiaOculta", _enviarCopiaOculta);
            cm.Parameters.AddWithValue("@ListaEmailsCopiaOculta", _listaEmailsCopiaOculta);
            cm.Parameters.AddWithValue("@EmailSSL", _emailSSL);
        }

        protected override void DataPortal_Update()
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                
                // The update command runs only when the object is dirty. A clean object still
                // reaches UpdateChildren.
                if (IsDirty) 
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ParametrosEmail_Update";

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
            // Unlike the insert, no @Id is sent; the update procedure receives only the field
            // values.
            cm.Parameters.AddWithValue("@ServidorSMTP", _servidorSMTP);
            cm.Parameters.AddWithValue("@PortaDeSaida", _portaDeSaida);
            cm.Parameters.AddWithValue("@Email", _email);
            cm.Parameters.AddWithValue("@Login", _login);
            if (_senhaBanco != null)
            {
                cm.Parameters.AddWithValue("@Senha", _senhaBanco);
            }
            else
            {
                cm.Parameters.AddWithValue("@Senha", DBNull.Value);
            }
            cm.Parameters.AddWithValue("@EnviarProprietario", _enviarProprietario);
            cm.Parameters.AddWithValue("@EnviarContratante", _enviarContratante);
            cm.Parameters.AddWithValue("@EnviarCondutor", _enviarCondutor);
            cm.Parameters.AddWithValue("@EnviarIndicacao", _enviarIndicacao);
            cm.Parameters.AddWithValue("@EnviarCopia", _enviarCopia);
            cm.Parameters.AddWithValue("@ListaEmailsCopia", _listaEmailsCopia);
            cm.Parameters.AddWithValue("@EnviarCopiaOculta", _enviarCopiaOculta);
            cm.Parameters.AddWithValue("@ListaEmailsCopiaOculta", _listaEmailsCopiaOculta);
            cm.Parameters.AddWithValue("@EmailSSL", _emailSSL);
        }

        private void UpdateChildren(SqlConnection cn)
        {

        }

        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by the object's own _id through the same path as the static Delete.
            DataPortal_Delete(new Criteria(_id)); 
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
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
	            cm.CommandType = CommandType.StoredProcedure;
	            cm.CommandText = "SivWin_ParametrosEmail_Delete";

                // The Id comes from the criteria, which the static Delete and
                // DataPortal_DeleteSelf both fill.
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
        /// Serializable so it can travel through the data portal. The parameterless form serves Get
        /// and the Id form serves delete.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }

            public Criteria()
            {
            }
        }


        internal static ParametrosEmail GetChild(Csla.Data.SafeDataReader dr)
        {
            // Loads from a reader owned by the caller without opening a connection. MarkOld makes
            // a later save update the row instead of inserting it.
            ParametrosEmail obj = new ParametrosEmail();
            obj.FetchObject(dr);
            obj.MarkOld();
            return obj;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Nothing is deleted unless the object is dirty and already stored. After the delete,
            // MarkNew makes a later save insert the row again.
            if (!IsDirty) return;
            if (IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));

            MarkNew();
        }

        public override ParametrosEmail Save()
        {
            // Forwards to the base Save and keeps the strongly typed return.
            return base.Save();
        }
        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server gives error number 50000 to errors raised with a plain message text.
            // Those become DatabaseValidationException carrying that message, and every other
            // error is rethrown.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }
        #endregion
    }
}
