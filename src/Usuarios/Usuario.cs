/*
 * Usuario is an editable user record with validation rules, history naming and stored-procedure
 * persistence. Static factories go through DataPortal, which calls DataPortal_Create,
 * DataPortal_Fetch, DataPortal_Insert, DataPortal_Update or DataPortal_Delete. Each data method
 * opens its own SqlConnection and hands it to an Execute method that runs one stored procedure.
 * Property setters normalize input and call PropertyHasChanged, and the password is kept only in
 * encoded form. The RegistroVersao row version read on fetch is sent back on update and replaced
 * by the value the insert or update returns, and SQL errors pass through CheckDataBaseRules to
 * become validation messages.
 */
namespace SIV.Library.Usuarios
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text.RegularExpressions;

    using Csla;
    using Csla.Data;
    using Csla.Security;
    using Csla.Validation;
    using Otimiza;
    using OtimizaCsla;
    using PrincipalLibrary;
    using PrincipalLibrary.Historicos;
    using SIV.Library.Parametros;
    using SIVWinMensagens;

    [Serializable()]
    public class Usuario : HistoricoBusinessBase<Usuario>
    {
        private Guid _id = Guid.NewGuid();
        private String _nome = String.Empty;
        private String _login = String.Empty;
        private String _senha = String.Empty;
        private String _email = String.Empty;
        private Boolean _ativo = true;
        /// <summary>
        /// Starts as an empty SmartDate with EmptyIsMin false, so an unset date has empty text;
        /// FetchObject passes this same flag back when reading the column.
        /// </summary>
        private SmartDate _dataNascimento = new SmartDate(false);
        /// <summary>
        /// Row version read on fetch and replaced by the output of AddUsuario or UpdateUsuario; it
        /// stays null until the object has been inserted or fetched.
        /// </summary>
        private byte[] _registroVersao;
        /// <summary>
        /// GetIdValue returns this value, not Id, so CSLA equality and hashing of Usuario instances
        /// rely on RegistroId.
        /// </summary>
        private Guid _registroId = System.Guid.NewGuid();

        public override String HistoryLogObjectName
        {
            // Name under which the history base class records this object.
            get { return "UsuarioSivWin"; }
        }

        [DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id
        {
            get { return _id; }
        }

        public String Nome
        {
            get { return _nome; }
            set
            {
                // Null becomes an empty string so Trim and Equals never see null, and the
                // StringRequired rule then reports the field as missing.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_nome.Equals(value))
                {
                    // Stored trimmed, so surrounding spaces never reach the 50-character rule or
                    // the database.
                    _nome = value.Trim();
                    PropertyHasChanged("Nome");
                }
            }
        }

        public String Login
        {
            get { return _login; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_login.Equals(value))
                {
                    // Kept trimmed and lowercased, e.g. ' Maria ' becomes 'maria'; the
                    // 30-character rule applies to this result.
                    _login = value.Trim().ToLower();
                    PropertyHasChanged("Login");
                }
            }
        }

        [NotNotifyPropertyChange]
        public String Senha
        {
            get { return _senha; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_senha.Equals(value))
                {
                    // The field holds the output of Cryptography.EncodePassword, not the typed
                    // text, and the getter returns that encoded value; the 255-character rule
                    // checks the encoded form.
                    _senha = Cryptography.EncodePassword(value);
                    PropertyHasChanged("Senha");

                    // Case-sensitive comparison with the login held at this moment, so the flag is
                    // raised only when Login already equals exactly this value before Senha is
                    // assigned. The shared ParametrosOperacionais instance is flagged and saved at
                    // once, whether or not this Usuario is ever saved.
                    if (_login == "Administrador")
                    {
                        ParametrosOperacionais.Instance.AdministradorAlterouSenha = true;
                        ParametrosOperacionais parametros = ParametrosOperacionais.Instance;
                        ParametrosOperacionais.TrySave(ref parametros);
                    }
                }
            }
        }

        public String Email
        {
            get { return _email; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_email.Equals(value))
                {
                    _email = value.Trim();
                    PropertyHasChanged("Email");
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime DataNascimento
        {
            get { return _dataNascimento.Date; }
            set
            {
                // Both date properties are views of the same _dataNascimento field, so change is
                // raised for both and bindings on either refresh.
                if (!_dataNascimento.Date.Equals(value))
                {
                    _dataNascimento = new SmartDate(value);
                    PropertyHasChanged("DataNascimento");
                    PropertyHasChanged("DataNascimentoString");
                }
            }
        }

        public String DataNascimentoString
        {
            get { return _dataNascimento.Text; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_dataNascimento.Equals(value))
                {
                    // Setting Text lets SmartDate parse the string; DataNascimentoRule then checks
                    // the parsed result.
                    _dataNascimento.Text = value;
                    PropertyHasChanged("DataNascimento");
                    PropertyHasChanged("DataNascimentoString");
                }
            }
        }

        public Boolean Ativo
        {
            get { return _ativo; }
            set
            {
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            get { return _registroId; }
        }

        [NotNotifyPropertyChange]
        public byte[] RegistroVersao
        {
            get { return _registroVersao; }
        }

        protected override object GetIdValue()
        {
            return _registroId;
        }

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Shared per-property rules: Nome, Login and Senha are required, with maximum lengths of
        /// 50, 30 and 255.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 50));

            ValidationRules.AddRule(CommonRules.StringRequired, "Login");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Login", 30));

            ValidationRules.AddRule(CommonRules.StringRequired, "Senha");
	        ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Senha", 255));
        }

        /// <summary>
        /// These rules are registered per instance because EmailRule and DataNascimentoRule read
        /// this object's own fields instead of the target argument.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            ValidationRules.AddInstanceRule(EmailRule, "Email");
            ValidationRules.AddInstanceRule(DataNascimentoRule, "DataNascimentoString");
        }

        private Boolean EmailRule(Object target, RuleArgs e)
        {
            if (String.IsNullOrEmpty(_email))
            {
                e.Description = "Email requerido";
                return false;
            }
            String pattern = "^([\\w-]+(?:\\.[\\w-]+)*)@((?:[\\w-]+\\.)*\\w[\\w-]{0,66})\\.([a-z]{2,6}(?:\\.[a-z]{2})?)$";
            if (!Regex.IsMatch(_email, pattern))
            {
                e.Description = "Email informado não é válido";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Three checks in order: empty text gives the 'requerida' message; a year before 1900 or
        /// any date after yesterday gives 'inválida'; finally the text must parse with
        /// DateTime.TryParse under the current culture. Today's date fails the second check, since
        /// anything later than Today.AddDays(-1) is rejected, while yesterday passes.
        /// </summary>
        private Boolean DataNascimentoRule(Object target, RuleArgs e)
        {
            if (String.IsNullOrEmpty(_dataNascimento.Text))
            {
                e.Description = "Data de nascimento requerida";
                return false;
            }

            if (_dataNascimento.Date.Year < 1900 ||
                _dataNascimento.Date > DateTime.Today.AddDays(-1))
            {
                e.Description = "Data de nascimento inválida";
                return false;
            }

            DateTime data;
            if (!DateTime.TryParse(DataNascimentoString, out data))
            {
                e.Description = "Data de nascimento requerida";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Registers the common per-property rules; AddCustomRules adds none.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Carries the key through DataPortal, and is Serializable because the portal can move it
        /// to a remote server.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public Guid UsuarioId;

            public Criteria(Guid usuarioId)
            {
                this.UsuarioId = usuarioId;
            }
        }

        /// <summary>
        /// Private so instances come only from the static factories through DataPortal.
        /// </summary>
        private Usuario()
        { }

        public static Usuario NewUsuario()
        {
            return DataPortal.Create<Usuario>();
        }

        public static Usuario GetUsuario(Guid usuarioId)
        {
            return DataPortal.Fetch<Usuario>(new Criteria(usuarioId));
        }

        public static void DeleteUsuario(Guid usuarioId)
        {
            DataPortal.Delete(new Criteria(usuarioId));
        }

        public override Usuario Save()
        {
            return base.Save();
        }

        /// <summary>
        /// RunLocal keeps creation on the client with no database call; checking rules at once
        /// marks the empty required fields as broken, so a new object starts invalid.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Opening the connection separately reports a connection failure as
        /// DatabaseConnectionException, apart from errors in the query that follows.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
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
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetUsuario";
                cm.Parameters.AddWithValue("@Id", criteria.UsuarioId);

                // Fields are loaded first, then rules are checked so broken rules reflect the
                // stored values, then FetchChildren reads from the same reader and takes nothing.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read; no row means the id does not exist and raises
            // RowNotFoundException.
            if (!(dr.Read()))
            {
                throw new RowNotFoundException();
            }
            try
            {
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
                _login = dr.GetString("Login");
                _senha = dr.GetString("Senha");
                _email = dr.GetString("Email");
                _ativo = dr.GetBoolean("Ativo");
                // Passing the current EmptyIsMin keeps the false setting from the field
                // initializer when the column is null.
                _dataNascimento = dr.GetSmartDate("DataNascimento", _dataNascimento.EmptyIsMin);
                _registroId = dr.GetGuid("RegistroId");
                // Read through the indexer and cast; AddUpdateParameters sends this value back as
                // @RegistroVersao.
                _registroVersao = (byte[])dr["RegistroVersao"];
            }
            catch (Exception ex)
            {
                // A failure reading any column, such as a missing column or a type mismatch, is
                // wrapped in DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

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
                // AddUsuario and then UpdateChildren run on the same open connection.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddUsuario";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so the version read below is
                    // reached only after a successful insert.
                    CheckDataBaseRules(ex);
                }
                // The Timestamp output parameter carries the row's new version, kept for the next
                // update.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Login", _login);
            cm.Parameters.AddWithValue("@Senha", _senha);
            cm.Parameters.AddWithValue("@Email", _email);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            // DBValue sends an empty SmartDate to the database as a null.
            cm.Parameters.AddWithValue("@DataNascimento", _dataNascimento.DBValue);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            // Declared as a Timestamp output so the procedure can return the version the row
            // received.
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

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
                // UpdateUsuario runs only when the object has unsaved changes; UpdateChildren runs
                // either way.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateUsuario";
                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Login", _login);
            cm.Parameters.AddWithValue("@Senha", _senha);
            cm.Parameters.AddWithValue("@Email", _email);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@DataNascimento", _dataNascimento.DBValue);
            // The version read earlier goes back to the procedure; an error numbered 50000 is
            // turned by CheckDataBaseRules into MensagemErro.RegistroEditadoPorOutroUsuario.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by this object's Id through the same path the static DeleteUsuario uses.
            DataPortal_Delete(new Criteria(_id));
        }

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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteUsuario";
                cm.Parameters.AddWithValue("@Id", criteria.UsuarioId);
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
        /// Translates SQL errors into DatabaseValidationException: error number 50000 first, then a
        /// message naming PK_UsuarioAdministrativo, then one naming IX_Usuario_Login, the last two
        /// formatted with this object's Id. Any other error is rethrown, so this method never
        /// returns normally.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            else if (ex.Message.Contains("PK_UsuarioAdministrativo"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.PK_MensagemGenerica, _id.ToString()));
            }
            else if (ex.Message.Contains("IX_Usuario_Login"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.IX_Usuarios_Login, _id.ToString()));
            }
            throw ex;
        }

        /// <summary>
        /// Each Can method reports whether the current ApplicationContext.User holds one fixed role
        /// name; being static, they need no instance.
        /// </summary>
        public static bool CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("UsuarioAdd"))
            {
                return true;
            }
            return false;
        }

        public static bool CanGetObject()
        {
            if (ApplicationContext.User.IsInRole("UsuarioGet"))
            {
                return true;
            }
            return false;
        }

        public static bool CanUpdateObject()
        {
            if (ApplicationContext.User.IsInRole("UsuarioUpdate"))
            {
                return true;
            }
            return false;
        }

        public static bool CanDeleteObject()
        {
            if (ApplicationContext.User.IsInRole("UsuarioDelete"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the EmissaoAposVencimento role, which is separate from the Usuario add, get,
        /// update and delete roles above.
        /// </summary>
        public static bool CanEmitirAposVencimento()
        {
            if (ApplicationContext.User.IsInRole("EmissaoAposVencimento"))
            {
                return true;
            }
            return false;
        }
    }
}
