/*
 * Business object for one payment-method record (Id, Nome, Situacao, RegistroId) that loads,
 * inserts, updates and deletes itself through stored procedures called via the CSLA data portal.
 * The static factories go through DataPortal.Create and DataPortal.Fetch, which invoke the
 * matching DataPortal_* methods, and Save hands off to Insert, Update or DeleteSelf depending on
 * the object's state. Each data method opens its own connection and wraps a failed open in
 * DatabaseConnectionException. SQL errors from the write commands go through CheckDataBaseRules,
 * which turns the known cases into DatabaseValidationException. Nome validation runs after create
 * and after fetch, and the static Can* methods check the current user's roles.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Csla;
using Csla.Data;
using OtimizaCsla;
using PrincipalLibrary.Historicos;
using System.Data.SqlClient;
using Csla.Validation;
using Database = PrincipalLibrary.Database;
using System.Data;

namespace SIV.Library.Recebimentos.FormasPagamento
{
    [Serializable()]
    public class FormasPagamento : HistoricoBusinessBase<FormasPagamento>
    {

        #region Business Properties

        [DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }
        public string Nome
        {
            get { return _nome; }
            // Null becomes empty and surrounding spaces are trimmed before the comparison, so "
            // Pix " is stored as "Pix", and only an actual change marks the object dirty and
            // reruns the Nome rules.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        public bool Situacao
        {
            get { return _situacao; }
            set
            {
                if (!_situacao.Equals(value))
                {
                    _situacao = value;

                }
                PropertyHasChanged("Situacao");
            }
        }

        public Guid RegistroId
        {
            get
            {
                return _registroId;
            }
        }

        #endregion

        private int _id;
        private string _nome = string.Empty;
        private bool _situacao = true;

        /// <summary>
        /// Each new instance gets a fresh GUID; it is sent on insert, replaced by the stored value
        /// on fetch, and serves as the object's identity through GetIdValue.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();

        public FormasPagamento()
        { }

        #region Factory Methods

        public static FormasPagamento NewFormaPagamento()
        {
            return DataPortal.Create<FormasPagamento>();
        }
        public static FormasPagamento GetFormaPagamento(int id)
        {
            return DataPortal.Fetch<FormasPagamento>(new Criteria(id));
        }

        #endregion

        #region Business and Validation Rules

        /// <summary>
        /// Nome must be non-empty and at most 20 characters; because the setter trims, the limit
        /// applies to the trimmed text.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 20));
        }


        protected override void AddBusinessRules()
        {
            AddCommonRules();
        }


        #endregion

        #region Authorization Rules

        /// <summary>
        /// Each Can* method only reports whether the current user holds the named role; callers
        /// decide whether to proceed.
        /// </summary>
        public static bool CanGetObject()
        {
            if (ApplicationContext.User.IsInRole("Financeiro_TipoDocumentosGet")) return true;
            return false;

        }

        public static bool CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("Financeiro_TipoDocumentosAdd")) return true;
            return false;
        }

        public static bool CanUpdateObject()
        {
            if (ApplicationContext.User.IsInRole("Financeiro_TipoDocumentosUpdate")) return true;
            return false;
        }

        public static bool CanDeleteObject()
        {
            if (ApplicationContext.User.IsInRole("Financeiro_TipoDocumentosDelete")) return true;
            return false;
        }

        #endregion
        #region Data Access

        /// <summary>
        /// Carries the key through the data portal for both fetch and delete.
        /// </summary>
        private class Criteria
        {
            public int Id;
            public Criteria(int id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// Checking the rules right after creation marks the empty Nome as broken, so a new object
        /// is invalid until a name is set.
        /// </summary>
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// A failed open surfaces as DatabaseConnectionException rather than a raw exception, and
        /// the using block closes the connection once the read finishes.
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
                cm.CommandText = "GetFormaPagamento";
                cm.Parameters.AddWithValue("Id", criteria.Id);
                // Rules are checked after loading so that the broken-rule state reflects the
                // stored values instead of the defaults.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {

                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren();
                }
            }
        }

        private void FetchChildren()
        {
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read; an Id with no matching row raises RowNotFoundException
            // instead of leaving the object with its defaults.
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }

            // A missing column or a value of the wrong type is wrapped in DataReaderException.
            try
            {
                _id = dr.GetInt32("Id");
                _nome = dr.GetString("Nome");
                _situacao = dr.GetBoolean("Situacao");
                _registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddFormaPagamento";
                AddInsertParameters(cm);

                try
                {
                    // On SqlException, CheckDataBaseRules throws in every branch, so the @NewId
                    // read below runs only after a successful insert.
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

                // The cast requires the procedure to set @NewId to a non-null int.
                _id = (int)cm.Parameters["@NewId"].Value;
            }

        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("Nome", _nome);
            cm.Parameters.AddWithValue("Situacao", _situacao);
            cm.Parameters.AddWithValue("RegistroId", _registroId);

            // The generated key comes back through this output parameter.
            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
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

                // An unchanged object skips the update command, while UpdateChildren runs either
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateFormaPagamento";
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

        /// <summary>
        /// RegistroId is not sent on update, so the row GUID written at insert is left as it is.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
        }

        private void UpdateChildren(SqlConnection cn)
        {

        }

        /// <summary>
        /// Deletes by the current _id, reusing the same path as a criteria-based delete.
        /// </summary>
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteFormaPagamento";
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

        #region Web Services

        /// <summary>
        /// Delegates to the base Save, which chooses insert, update or delete from the object's
        /// new, dirty and deleted flags.
        /// </summary>
        public override FormasPagamento Save()
        {
            try
            {
                return base.Save();
            }
            catch (DataPortalException ex)
            {
                throw ex;
            }
        }

        #endregion

        /// <summary>
        /// Identity is the row GUID rather than Id, so two unsaved objects, both with Id 0, are
        /// still told apart.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }

        /// <summary>
        /// Error number 50000 maps to the edited-by-another-user message, a message naming
        /// PK_TabelaDocumentosTipos maps to the generic key message carrying the current _id, and
        /// anything else is rethrown, so every path throws.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            if (ex.Message.Contains("PK_TabelaDocumentosTipos"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.PK_MensagemGenerica, _id.ToString()));
            }
            throw ex;
        }


    }
}
