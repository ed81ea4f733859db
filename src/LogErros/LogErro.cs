/*
 * Stores error-log records in the database as CSLA editable objects and offers a static entry
 * point that writes one. Instances come only from the factory methods, which go through DataPortal
 * to the DataPortal_ methods. Each of those opens its own SqlConnection on
 * Database.MELMELINConnection, calls a stored procedure, and passes any SqlException to
 * CheckDataBaseRules. RegistrarErro builds, fills and saves a new record, and falls back to
 * LogWindows.Error when any step throws. LimparRegistrosAntigos runs the nested
 * DeletarRegistrosAntigos command to purge rows.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using SIV.Library.Logs;
using SIVWinMensagens;

namespace SIV.Library.LogErros
{
    [Serializable()]
    public class LogErro : BusinessBase<LogErro>
    {
        #region Business Methods

        private int _id;

        private string _usuario = string.Empty;
        private string _maquina = string.Empty;
        /// <summary>
        /// The SmartDate is built with false, so an empty date maps to the maximum date rather than
        /// the minimum. FetchObject reuses this flag through EmptyIsMin, and DBValue uses the empty
        /// state to decide what is sent on save.
        /// </summary>
        private SmartDate _registroDataHora = new SmartDate(false);
        private string _excecao = string.Empty;

        /// <summary>
        /// Marks Id as primary key and identity for data-binding designers; it has no setter
        /// because only data access writes _id.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get
            {
                return _id;
            }
        }

        public string Usuario
        {
            get { return _usuario; }
            // Null is turned into an empty string so Equals and the length rule never see null.
            // PropertyHasChanged runs only on a real change, which marks the object dirty and
            // re-runs the rules for this property.
            set
            {
                if (value == null) value = string.Empty;
                if (!_usuario.Equals(value))
                {
                    _usuario = value;
                    PropertyHasChanged("Usuario");
                }
            }
        }

        public string Maquina
        {
            get { return _maquina; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_maquina.Equals(value))
                {
                    _maquina = value;
                    PropertyHasChanged("Maquina");
                }
            }
        }

        public DateTime RegistroDataHora
        {
            get { return _registroDataHora.Date; }
            set
            {
                // Compares DateTime values, so assigning the same moment again neither raises
                // PropertyHasChanged nor makes the object dirty.
                if (!_registroDataHora.Date.Equals(value))
                {
                    _registroDataHora = new SmartDate(value);
                    PropertyHasChanged("RegistroDataHora");
                }
            }
        }

        public string RegistroDataHoraString
        {
            get { return _registroDataHora.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_registroDataHora.Equals(value))
                {
                    // Setting Text lets SmartDate parse the string; an empty string gives an empty
                    // date, which DBValue later sends as DBNull.
                    _registroDataHora.Text = value;
                    PropertyHasChanged("RegistroDataHoraString");
                }
            }
        }

        public string Excecao
        {
            get { return _excecao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_excecao.Equals(value))
                {
                    _excecao = value;
                    PropertyHasChanged("Excecao");
                }
            }
        }

        /// <summary>
        /// Returned to CSLA as the object's identity; before an insert every new instance reports
        /// zero.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Usuario and Maquina are capped at 50 characters. Excecao has no length rule, so the
            // long text built by RegistrarErro is not checked here.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Usuario", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Maquina", 50));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion


        #region Factory Methods

        /// <summary>
        /// DataPortal.Create ends in DataPortal_Create, which runs locally and only checks rules,
        /// leaving every field at its initial value.
        /// </summary>
        public static LogErro New()
        {
            return DataPortal.Create<LogErro>();
        }

        /// <summary>
        /// An id that matches no row ends in RowNotFoundException, thrown from FetchObject.
        /// </summary>
        public static LogErro Get(int id)
        {
            return DataPortal.Fetch<LogErro>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by id without loading the object, through DataPortal_Delete.
        /// </summary>
        public static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        protected LogErro()
        {
            /* require use of factory methods */
        }

        #endregion

        #region Serializable

        /// <summary>
        /// Carries only the id across the DataPortal; it must stay serializable because the portal
        /// may run the data methods on another machine.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public int Id;

            public Criteria(int id)
            {
                Id = id;
            }
        }
        #endregion

        #region Data Access

        [RunLocal()]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Opens a new connection for each call; errors from Open reach the caller unwrapped.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "LogErro_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                // SafeDataReader turns null columns into empty strings, zero or empty dates
                // instead of throwing.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Rules are checked after loading because FetchObject writes the fields
                    // directly and bypasses PropertyHasChanged.
                    FetchObject(dr);

                    ValidationRules.CheckRules();

                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is used; an empty result raises RowNotFoundException before any
            // field changes.
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }
            try
            {
                _id = dr.GetInt32("Id");
                _usuario = dr.GetString("Usuario");
                _maquina = dr.GetString("Maquina");
                // Passes the current field's EmptyIsMin so a null column becomes the same kind of
                // empty date the field initializer set up.
                _registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin);
                _excecao = dr.GetString("Excecao");
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column or a wrong type, is rethrown wrapped
                // in DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Save chooses this for a new object; the insert and the child update share the one open
        /// connection.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "LogErro_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so when the procedure fails the
                    // @NewId read below is never reached.
                    CheckDataBaseRules(ex);
                }
                // The output parameter holds the identity the procedure produced; the cast to int
                // needs the procedure to have set it.
                _id = (int) cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // Empty strings are sent as DBNull, so a blank Usuario, Maquina or Excecao is stored
            // as NULL, not as ''.
            if (_usuario.Length > 0)
            {
                cm.Parameters.AddWithValue("@Usuario", _usuario);
            }
            else
            {
                cm.Parameters.AddWithValue("@Usuario", DBNull.Value);
            }
            if (_maquina.Length > 0)
            {
                cm.Parameters.AddWithValue("@Maquina", _maquina);
            }
            else
            {
                cm.Parameters.AddWithValue("@Maquina", DBNull.Value);
            }
            // DBValue gives DBNull for an empty date and the DateTime otherwise.
            cm.Parameters.AddWithValue("@RegistroDataHora", _registroDataHora.DBValue);
            if (_excecao.Length > 0)
            {
                cm.Parameters.AddWithValue("@Excecao", _excecao);
            }
            else
            {
                cm.Parameters.AddWithValue("@Excecao", DBNull.Value);
            }
            // @NewId is declared as Output so ExecuteInsert can read the new identity after
            // execution.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
        }

        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                // An unchanged object skips the update procedure, but UpdateChildren still runs.
                if (IsDirty)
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "LogErro_Update";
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
            cm.Parameters.AddWithValue("@Id", _id);
            if (_usuario.Length > 0)
            {
                cm.Parameters.AddWithValue("@Usuario", _usuario);
            }
            else
            {
                cm.Parameters.AddWithValue("@Usuario", DBNull.Value);
            }
            if (_maquina.Length > 0)
            {
                cm.Parameters.AddWithValue("@Maquina", _maquina);
            }
            else
            {
                cm.Parameters.AddWithValue("@Maquina", DBNull.Value);
            }
            cm.Parameters.AddWithValue("@RegistroDataHora", _registroDataHora.DBValue);
            if (_excecao.Length > 0)
            {
                cm.Parameters.AddWithValue("@Excecao", _excecao);
            }
            else
            {
                cm.Parameters.AddWithValue("@Excecao", DBNull.Value);
            }
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Reuses the delete-by-id path with the object's own _id, so a deleted-then-saved
            // object and the static Delete run the same procedure.
            DataPortal_Delete(new Criteria(_id));

        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "LogErro_Delete";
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
        #endregion

        public override LogErro Save()
        {
            return base.Save();
        }

        #region Exceptions Management

        /// <summary>
        /// Maps database errors to messages. Number 50000, which SQL Server gives to RAISERROR with
        /// a message text, becomes MensagemErro.RegistroEditadoPorOutroUsuario. A message naming
        /// PK_LogErro becomes MensagemRestricao.PK_MensagemGenerica filled with _id. Anything else
        /// is rethrown, so every path throws.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            else if (ex.Message.Contains("PK_LogErro"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, _id.ToString()));
            }
            throw ex;
        }

        #endregion

        #region "Métodos Estáticos" 

        /// <summary>
        /// Example: stackTrace "at A.B()" and mensagemErro "Falha" give Excecao "STACKTRACE: at
        /// A.B() - ERRO: Falha". A Usuario or Maquina over 50 characters breaks a rule, so Save
        /// throws and the same text goes to LogWindows.Error instead.
        /// </summary>
        public static void RegistrarErro(string mensagemErro,
                                         string stackTrace,
                                             string usuarioNome,
                                             string nomeMaquina)
        {
            try
            {
                LogErro logErro = LogErro.New();
                logErro.Excecao = "STACKTRACE: " + stackTrace + " - ERRO: " + mensagemErro;
                logErro.Usuario = usuarioNome;
                logErro.Maquina = nomeMaquina;
                logErro.RegistroDataHora = Otimiza.InternalDateTime.Now;
                // ApplyEdit commits any pending edit level before Save sends the object through
                // the DataPortal.
                logErro.ApplyEdit();
                logErro.Save();
            }
            catch (Exception)
            {
                //Caso o recurso de gravar o erro no banco não esteja disponível ou tenha outro problema, vai pelo Event Viewer mesmo..
                LogWindows.Error("Siv Win", string.Format("Máquina: {0} \nUsuário: {1} \n{2}", nomeMaquina, usuarioNome, "STACKTRACE: " + stackTrace + " - ERRO: " + mensagemErro));

            }

        }

        /// <summary>
        /// The procedure takes no parameters, so which rows count as old is decided entirely in the
        /// database.
        /// </summary>
        public static void LimparRegistrosAntigos()
        {
            DataPortal.Execute<DeletarRegistrosAntigos>(new DeletarRegistrosAntigos());
        }
        #endregion


        #region Comands

        /// <summary>
        /// CommandBase object sent through the DataPortal; its DataPortal_Execute runs wherever the
        /// portal is set to run and returns nothing to the caller.
        /// </summary>
        [Serializable()]
        public class DeletarRegistrosAntigos : CommandBase
        {

            public DeletarRegistrosAntigos() { }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandType = System.Data.CommandType.StoredProcedure;
                        cm.CommandText = "LogErro_DeletarRegistrosAntigos";
                        cm.ExecuteNonQuery();
                    }
                }
            }
        }

        #endregion
    }
}
