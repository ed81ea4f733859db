/*
 * Holds the e-mail template record (subject and body) as a CSLA editable object built on
 * HistoricoBusinessBase. The factories go through DataPortal to DataPortal_ methods that each open
 * a connection on Database.MELMELINConnection and call SivWin_ModelosEmail_* procedures. Open
 * failures are wrapped in DatabaseConnectionException, and SqlExceptions pass through
 * CheckDataBaseRules. Get takes no key, so the fetch procedure alone decides which row comes back.
 * The Try* methods wrap each factory and Save, returning a Mensagem instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;
using PrincipalLibrary.Historicos;

namespace SIV.Library.ModelosEmail
{
    [Serializable()]
    public class ModeloEmail : HistoricoBusinessBase<ModeloEmail>
    {
        #region Business Methods

        private Guid _id = Guid.NewGuid();
        private string _assunto = string.Empty;
        private string _corpoEmail = string.Empty;

        /// <summary>
        /// Marked as primary key but not identity, matching the Guid generated in memory.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public string Assunto
        {
            get
            {
                return _assunto;
            }
            set
            {
                if (value == null) value = string.Empty;
                // Values are trimmed before comparison, so "  Boas-vindas  " is stored as
                // "Boas-vindas", and a whitespace-only subject becomes empty and fails
                // StringRequired.
                value = value.Trim();   
                if (!_assunto.Equals(value))
                {
                    _assunto = value;
                    PropertyHasChanged("Assunto");
                }
            }
        }

        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        public string CorpoEmail
        {
            get
            {
                return _corpoEmail;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_corpoEmail.Equals(value))
                {
                    _corpoEmail = value;
                    PropertyHasChanged("CorpoEmail");
                }
            }
        }


        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
		{
			
        }

        private void AddCommonRules()
        {
            // Assunto is required and at most 255 characters; CorpoEmail is required with no
            // length cap.
            ValidationRules.AddRule(CommonRules.StringRequired, "Assunto");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Assunto", 255));
			ValidationRules.AddRule(CommonRules.StringRequired, "CorpoEmail");
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Each check asks the current CSLA principal for one fixed role name; the factory methods
        /// shown here do not apply these checks.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("SivWin_ModelosEmailGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("SivWin_ModelosEmailAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("SivWin_ModelosEmailUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("SivWin_ModelosEmailDelete");
        }


        #endregion

        #region Factory Methods

        public static ModeloEmail New()
        {
            return DataPortal.Create<ModeloEmail>();
        }

        public static ModeloEmail Get()
        {
            // The parameterless Criteria carries no Id, and ExecuteFetch adds no parameters to the
            // procedure.
            return DataPortal.Fetch<ModeloEmail>(new Criteria());
        }

        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        protected ModeloEmail()
        {
            /* require use of factory methods */
        }

        #endregion

        #region Serializable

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
                /* used for uncriteriaed queries */
            }
        }

        #endregion

        #region Data Access

        [RunLocal()]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ModelosEmail_Get";
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, the object keeps its generated Guid and empty
                    // fields. The rule check then marks Assunto and CorpoEmail as broken, and Get
                    // returns that object rather than throwing.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }

                    FetchObject(dr);

                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Shared by ExecuteFetch and GetChild; it does not call Read itself, so the reader must
        /// already point at the row.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _assunto = dr.GetString("Assunto");
                _corpoEmail = dr.GetString("CorpoEmail");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            // Rules are re-run because the direct field writes above bypass PropertyHasChanged.
            ValidationRules.CheckRules();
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
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ModelosEmail_Add";
                AddInsertParameters(cm);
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

        private void AddInsertParameters(SqlCommand cm)
        {
            // @Id carries the Guid generated in memory, so the insert needs no output parameter.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Assunto", _assunto);
            cm.Parameters.AddWithValue("@CorpoEmail", _corpoEmail);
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
                // The update procedure runs only for a dirty object; UpdateChildren runs either
                // way.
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
                cm.CommandText = "SivWin_ModelosEmail_Update";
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
            cm.Parameters.AddWithValue("@Assunto", _assunto);
            cm.Parameters.AddWithValue("@CorpoEmail", _corpoEmail);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ModelosEmail_Delete";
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

        #region Child Factory Methods

        /// <summary>
        /// Builds an instance from the row a parent's reader already points at, without the
        /// DataPortal. MarkOld flags it as existing and unchanged, so a later save updates it
        /// instead of inserting it.
        /// </summary>
        internal static ModeloEmail GetChild(SafeDataReader dr)
        {
            ModeloEmail child = new ModeloEmail();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Skips the delete when the object is unchanged or was never saved. After the row is
        /// removed, MarkNew flags the object as not being in the database.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!IsDirty)
                return;

            if (IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }

        #endregion

        public override ModeloEmail Save()
        {
            return base.Save();
        }


        /// <summary>
        /// Error 50000, which SQL Server gives to RAISERROR with a message text, becomes a
        /// DatabaseValidationException carrying the procedure's own message; any other error is
        /// rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            throw ex;
        }

        #region Métodos Estáticos

        /// <summary>
        /// Returns an empty Mensagem on success. On an exception, businessObject stays null and
        /// ExceptionHandlerBlock fills the message. If verificarHasData is true and HasData is
        /// false, businessObject is still set, but the message reports RegistroNaoEncontrado with
        /// the type name "ModeloEmail".
        /// </summary>
        public static Mensagem TryGet(out ModeloEmail businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }
            return mensagem;
        }

        public static Mensagem TryGet(out ModeloEmail businessObject)
        {
             // Defaults to checking HasData.
             return TryGet(out businessObject, true);
        }

        public static Mensagem TryNew(out ModeloEmail businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TrySave(ref ModeloEmail businessObject)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                // The throw inside the try routes a null argument into the catch below, which
                // returns ArgumentoNulo formatted with the stack trace.
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // An invalid object is not sent; the message lists the broken rules from
                // BrokenRulesCollection.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                businessObject.ApplyEdit();
                // Save returns the saved object, which may be a different instance, so the ref
                // parameter is replaced. If Save throws, the caller keeps the old reference and
                // the handler fills the message.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }
            return mensagem;
        }
        #endregion
    }
}
