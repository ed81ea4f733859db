/*
 * Editable business object for one species row (Id, Codigo, Nome), saved and loaded through the
 * CSLA data portal with stored procedures on the connection string in Database. The static
 * factories wrap a Guid in Criteria and hand it to DataPortal, which routes to the matching
 * DataPortal_ method. Each of those methods opens its own SqlConnection, wraps a failed open in
 * DatabaseConnectionException and runs one procedure. SQL errors from insert, update and delete go
 * through CheckDataBaseRules, which always throws. The Try* methods wrap the factories and Save
 * and return a Mensagem instead of letting exceptions escape.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.SERPRO.Tabelas.EspeciesSerpro
{
    /// <summary>
    /// SERPRO - Tabela de Espécies.
    /// </summary>
    [Serializable]
    public class EspecieSerpro : BusinessBase<EspecieSerpro>
    {
        #region Business Methods

        /// <summary>
        /// Each instance gets a fresh Guid, so a new object has its key before it is inserted. A
        /// fetch overwrites it with the stored Id.
        /// </summary>
        Guid _id = Guid.NewGuid();
        string _codigo = string.Empty;
        string _nome = string.Empty;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public string Codigo
        {
            get { return _codigo; }
            set
            {
                // Null becomes empty and surrounding spaces are trimmed. So after "AB" is set,
                // assigning " AB " again is no change and neither marks the object dirty nor
                // reruns its rules.
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_codigo.Equals(value))
                {
                    _codigo = value;
                    PropertyHasChanged("Codigo");
                }
            }
        }

        public string Nome
        {
            get { return _nome; }
            set
            {
                // Same normalisation as Codigo: null becomes empty, the text is trimmed, and
                // change notification fires only when the trimmed text differs.
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        /// <summary>
        /// CSLA takes the object's identity from the Guid key.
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
            // Codigo must be non-empty and at most 10 characters, and Nome non-empty and at most
            // 255. Because the setters trim, a value of only spaces breaks the required rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "Codigo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Codigo", 10));
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 255));
        }

        /// <summary>
        /// Adiciona regras e validações.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The common required and length rules are registered first, then whatever
            // AddCustomRules adds.
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Each Can* method checks the current CSLA principal for a role named after the operation.
        /// The factories below do not consult them, so authorisation is up to the caller.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EspecieSerproGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EspecieSerproAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EspecieSerproUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EspecieSerproDelete");
        }

        #endregion


        #region Factory Methods


        /// <summary>
        /// Usado pelo Programador para instanciar um novo objeto EspecieSerpro.
        /// </summary>
        protected EspecieSerpro()
        {
        }

        /// <summary>
        /// Usado pelo Programador para instanciar um novo objeto EspecieSerpro.
        /// </summary>
        /// <returns>Novo objeto com campos inicializados em relação a regra de negócios do mesmo.</returns>
        public static EspecieSerpro New()
        {
            // DataPortal.Create runs DataPortal_Create, which is marked RunLocal, so it executes
            // in the calling process with no database access. The object comes back with its rules
            // already checked, which makes an empty instance invalid from the start.
            return DataPortal.Create<EspecieSerpro>();
        }

        /// <summary>
        /// Usado pelo Programador para recuperar um objeto EspecieSerpro.
        /// </summary>
        /// <param name="id">Chave de pesquisa.</param>
        /// <returns>Objeto recuperado a partir da chave ID passada como parâmetro.</returns>
        /// <remarks>
        /// Somente uma propriedade de um objeto pode ser o campo chave. Se campos compostos
        /// forem necessários a chave será formada a partir de todos as propriedade(não só concatenados).
        /// </remarks>
        public static EspecieSerpro Get(Guid id)
        {
            // Routes to the private DataPortal_Fetch. When nothing matches the Id, the caller
            // still gets an object rather than null, holding its own generated Guid and empty
            // fields.
            return DataPortal.Fetch<EspecieSerpro>(new Criteria(id));
        }

        /// <summary>
        /// Exclui um objeto EspecieSerpro.
        /// </summary>
        /// <param name="id">Chave de pesquisa.</param>
        public static void Delete(Guid id)
        {
            // Routes to the private DataPortal_Delete(Criteria) with the given key.
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Exclui todos objetos do tipo EspecieSerpro.
        /// </summary>
        public static void DeleteAll()
        {
            // Differs from Delete only by sending Guid.Empty as @Id to the same delete procedure,
            // so deleting every row depends on how that procedure treats Guid.Empty.
            DataPortal.Delete(new Criteria(Guid.Empty));
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Instancia um novo elemento do tipo EspecieSerpro
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            // Checking rules here makes a fresh object report its broken required rules at once,
            // so IsValid stays false until Codigo and Nome are set.
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failed open is rethrown as DatabaseConnectionException carrying the
                    // connection, which keeps connection errors apart from query errors. The same
                    // pattern repeats in every data access method below.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                // The Get procedure receives the Criteria key as @Id, and its result is read
                // through SafeDataReader.
                cm.CommandText = "SivWin_TabelaEspecieSerpro_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData reports no row, the fields keep their constructed values,
                    // rules are checked so the empty object shows as invalid, and loading is
                    // skipped.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    // FetchObject reads only the reader's current row.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Columns are read by name and must exist in the procedure's result. Any read
                // failure is wrapped in DataReaderException.
                _id = dr.GetGuid("Id");
                _codigo = dr.GetString("Codigo");
                _nome = dr.GetString("Nome");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Rules run after loading, so stored values that break the required or length rules
            // show up as broken rules instead of being rejected.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {

        }

        /// <summary>
        /// CSLA calls this from Save for a new object. The insert and UpdateChildren share one open
        /// connection.
        /// </summary>
        protected override void DataPortal_Insert()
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
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaEspecieSerpro_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so a SqlException from the
                    // procedure always reaches the caller, either translated or as it was.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // The Guid generated on the client is sent as @Id, so the inserted row keeps the key
            // the object already had.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Nome", _nome);
        }

        /// <summary>
        /// CSLA calls this from Save for an existing object that is not marked for deletion.
        /// </summary>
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
                // The update procedure runs only when something changed. UpdateChildren runs
                // either way.
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaEspecieSerpro_Update";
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
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Nome", _nome);
        }

        private void UpdateChildren(SqlConnection cn)
        {

        }

        /// <summary>
        /// A Save on an object marked for deletion reuses the criteria path, passing the object's
        /// own Id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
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
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                // One delete procedure serves Delete, DeleteAll, DeleteSelf and DeleteChild. They
                // differ only in the @Id they send.
                cm.CommandText = "SivWin_TabelaEspecieSerpro_Delete";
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
        /// Builds an instance from the row the calling collection has positioned the reader on. The
        /// constructor's Guid is replaced by the row's Id, and MarkOld makes a later save update
        /// the row rather than insert it.
        /// </summary>
        internal static EspecieSerpro GetChild(SafeDataReader dr)
        {
            EspecieSerpro child = new EspecieSerpro();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Deletes this row on a connection the caller has already opened, and does nothing unless
        /// the object is dirty and not new. Afterwards it is marked new, so saving it again would
        /// insert it.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty) return;
            if (this.IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));
            this.MarkNew();
        }

        #endregion

        public override EspecieSerpro Save()
        {

            return base.Save();
        }

        #region Execption

        private void CheckDataBaseRules(SqlException ex)
        {

            // A SQL message naming this foreign-key constraint is replaced by the prepared text in
            // MensagemRestricao. This check comes before the error-number check, so it takes
            // priority.
            if (ex.Message.Contains("FK_TabelaEspeciesSerpro_CaracteristicasSerpro"))
            {
                throw new DatabaseValidationException(MensagemRestricao.FK_TabelaEspeciesSerpro_CaracteristicasSerpro);
            }

            // Errors numbered 50000 keep their server message but are raised as
            // DatabaseValidationException. Every other SqlException is rethrown as it was.
            if (ex.Number == 50000) throw new DatabaseValidationException(ex.Message);

            throw ex;
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Serializable so it can cross the data portal. Its single Guid is the key, and DeleteAll
        /// sends Guid.Empty.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        #endregion

        #region Static TryGet, TryNew, TryDelete and TrySave Methods

        /// <summary>
        /// Cria um nova instancia tratando os erros e devolvendo uma mensagem
        /// com seu resultado, evitando erros deletérios à aplicação.
        /// </summary>
        public static Mensagem TryGet(Guid id, out EspecieSerpro businessObject, bool verificarHasData)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = EspecieSerpro.Get(id);
            }
            catch (Exception ex)
            {
                // On any exception, businessObject stays null and msg is handed to CatchGetBlock
                // before returning.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            // A fetch that found nothing still returns an object. With verificarHasData, that case
            // yields a RegistroNaoEncontrado message naming the type, while businessObject is left
            // set, so callers must check the message and not only null.
            if (verificarHasData && !businessObject.HasData)
            {
                msg = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return msg;
            }

            return msg;
        }

        public static Mensagem TryGet(Guid id, out EspecieSerpro businessObject)
        {
            // The short form always checks HasData.
            return TryGet(id, out businessObject, true);
        }

        public static Mensagem TryNew(out EspecieSerpro businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = EspecieSerpro.New();
            }
            catch (Exception ex)
            {
                // On failure businessObject stays null and msg goes to CatchNewBlock.
                ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
            }

            return msg;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem msg = new Mensagem();

            try
            {
                EspecieSerpro.Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
            }

            return msg;
        }

        public static Mensagem TryDeleteAll()
        {
            Mensagem msg = new Mensagem();

            try
            {
                EspecieSerpro.DeleteAll();
            }
            catch (Exception ex)
            {
                // DeleteAll failures go through the same CatchDeleteBlock as single deletes.
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
            }

            return msg;
        }

        public static Mensagem TrySave(ref EspecieSerpro businessObject)
        {

            Mensagem msg = new Mensagem();

            try
            {
                // A null argument comes back as a Mensagem built from the exception's stack trace
                // instead of escaping as an exception.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }

            try
            {
                // Invalid objects are never sent to the database. The message carries the text of
                // the broken rules collection.
                if (!businessObject.IsValid)
                {
                    msg = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return msg;
                }

                // ApplyEdit commits open BeginEdit levels first, because CSLA refuses to save a
                // root object that is still being edited.
                businessObject.ApplyEdit();
                // Save returns the object that came back from the data portal, so the ref
                // parameter is replaced. If Save throws, the caller keeps the original reference
                // and msg goes to CatchSaveBlock.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
            }

            return msg;
        }


        #endregion
    }
}
