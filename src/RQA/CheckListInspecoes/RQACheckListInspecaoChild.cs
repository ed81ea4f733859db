/*
 * Represents one checklist item of an inspection as an editable CSLA child object. It is loaded,
 * inserted, updated and deleted through SQL Server stored procedures, each over its own
 * connection. The factory methods go through the DataPortal to the private DataPortal_* methods;
 * each of these opens a connection and passes it to an Execute* helper. Stored-procedure errors
 * with number 50000 become DatabaseValidationException. Besides CSLA's own dirty tracking, the
 * item keeps a separate RegistroAlterado flag that the Reprovado and DescricaoAdicional setters
 * raise and that fetching or building save parameters clears. The Try* wrappers turn exceptions
 * into a Mensagem instead of throwing.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Validation;

using PrincipalLibrary;
using PrincipalLibrary.Historicos;
using System.ComponentModel;

using OtimizaCsla;
using PrincipalLibrary.Propriedades;
using Csla.Data;

using OtimizaCoreSF;

namespace SIV.Library.RQA.CheckListInspecoes
{
    /// <summary>
    /// Classe responsável por armazenar as informações contidas na classe Item da coleção Info.
    /// </summary>
    [Serializable]
    public class RQACheckListInspecaoChild : HistoricoBusinessBase<RQACheckListInspecaoChild>
    {
        #region Propriedades internas

        /// <summary>
        /// New items get a fresh Guid here; FetchObject overwrites it with the stored Id.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Guid _rqa_ProjetoCheckListId = Guid.Empty;
        private int _inspecaoId;
        /// <summary>
        /// Condicao holds "R" when the item is reproved and "A" otherwise; new items, and fetched
        /// rows whose stored value is empty, start as "A".
        /// </summary>
        private string _condicao = "A";
        private string _descricaoAdicional = string.Empty;
        private string _codigo = string.Empty;
        private int _ordem;
        private string _descricao = string.Empty;
        /// <summary>
        /// Raised only by the Reprovado and DescricaoAdicional setters when the value really
        /// changes, and cleared by FetchObject and by AddInsertParameters/AddUpdateParameters; the
        /// list's ListaEditada reads it through RegistroAlterado.
        /// </summary>
        private bool _registroAlterado;

        #endregion

        #region Propriedades

        /// <summary>
        /// Id do registro
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public bool RegistroAlterado
        {
            get { return _registroAlterado; }
        }

        /// <summary>
        /// Counts the dot-separated segments of Codigo, so "1.2.3" gives 3 and "4" gives 1; an
        /// empty Codigo also gives 1, because Split returns one empty element.
        /// </summary>
        public int Nivel
        {
            get 
            { 
                string[] partesCodigo = _codigo.Split('.');
                return partesCodigo.Length; 
            }
        }

        /// <summary>
        /// Maps the boolean onto Condicao: true writes "R" and false writes "A", and any stored
        /// Condicao other than "R" reads as not reproved.
        /// </summary>
        public bool Reprovado
        {
            get { return Condicao.Equals("R"); }
            set
            {
                string novaCondicao = (value) ? "R" : "A";
                // Assigning the value the item already has leaves both the field and the change
                // flag untouched.
                if (!Condicao.Equals(novaCondicao))
                {
                    _condicao = novaCondicao;
                    _registroAlterado = true;
                }
            }
        }

        public Guid RQA_ProjetoCheckListId
        {
            get { return _rqa_ProjetoCheckListId; }
        }

        public string Condicao
        {
            get { return _condicao; }
        }

        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
            set
            {
                // Null is stored as an empty string, and surrounding spaces are trimmed before
                // comparing, so assigning " obs " over "obs" counts as no change.
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();
                
                if (DescricaoAdicional.Equals(value)) return;
                _descricaoAdicional = value;
                _registroAlterado = true;
            }
        }

        public int InspecaoId
        {
            get { return _inspecaoId; }
        }

        public string Codigo
        {
            get { return _codigo; }
        }

        public int Ordem
        {
            get { return _ordem; }
        }

        public string Descricao
        {
            get { return _descricao; }
        }

        /// <summary>
        /// Valor da chave primária (Id) usado quando for necessário selecionar 
        /// este item em uma combo ou grid
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validação

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Condicao must be non-empty and at most 3 characters; DescricaoAdicional may hold up
            // to 255 characters.
            ValidationRules.AddRule(CommonRules.StringRequired, "Condicao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Condicao", 3));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DescricaoAdicional", 255));
        }

        /// <summary>
        /// Adiciona as regras de validação dos campos do objeto
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Inicializa uma nova instância da classe RQACheckListInspecaoChild
        /// </summary>
        protected RQACheckListInspecaoChild()
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// New and Get both send a CreateCriteria, so the DataPortal picks DataPortal_Create or
        /// DataPortal_Fetch by the operation called, not by the criteria type.
        /// </summary>
        public static RQACheckListInspecaoChild New(int inspecaoId)
        {
            return DataPortal.Create<RQACheckListInspecaoChild>(new CreateCriteria(inspecaoId));
        }

        public static RQACheckListInspecaoChild Get(int inspecaoId)
        {
            return DataPortal.Fetch<RQACheckListInspecaoChild>(new CreateCriteria(inspecaoId));
        }

        /// <summary>
        /// Deletes by Id without loading the object, through DataPortal_Delete(Criteria).
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        /// <summary>
        /// Criteria carries the row Id for deletes; CreateCriteria carries the inspection number
        /// used by create and fetch.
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

        [Serializable]
        protected class CreateCriteria
        {
            public int InspecaoId;

            public CreateCriteria(int inspecaoId)
            {
                InspecaoId = inspecaoId;
            }
        }

        #region DataAccess

        /// <summary>
        /// RunLocal makes the DataPortal run creation on the calling side; no database is touched,
        /// only the inspection number is recorded and the rules are evaluated once.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            _inspecaoId = criteria.InspecaoId;
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(CreateCriteria criteria)
        {
            // A failure to open is rethrown as DatabaseConnectionException, which wraps the
            // connection and the original exception; the using block closes the connection after
            // the fetch.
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

        private void ExecuteFetch(SqlConnection cn, CreateCriteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;

                cm.CommandText = "RQA_CheckListInspecao_GetList";
                cm.Parameters.AddWithValue("@InspecaoId", criteria.InspecaoId);

                // When ReadData returns false the object keeps its default values and only the
                // validation rules are checked; otherwise FetchObject fills the fields from the
                // reader.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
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

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Any read failure is rethrown as DataReaderException, and the rules are checked
                // only after all fields are loaded.
                _id = dr.GetGuid("Id");
                _rqa_ProjetoCheckListId = dr.GetGuid("RQA_ProjetoCheckListId");
                _inspecaoId = dr.GetInt32("InspecaoId");
                _condicao = dr.GetString("Condicao");
                // SafeDataReader returns an empty string for a NULL column, so a NULL or empty
                // Condicao falls back to "A".
                if(string.IsNullOrEmpty(_condicao))
                {
                    _condicao = "A";
                }
                _descricaoAdicional = dr.GetString("DescricaoAdicional");
                _codigo = dr.GetString("Codigo");
                _ordem = dr.GetInt32("Ordem");
                _descricao = dr.GetString("Descricao");
                // A freshly loaded row has no pending edits made through the setters.
                _registroAlterado = false;
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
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
                cm.CommandType = CommandType.StoredProcedure;

                cm.CommandText = "RQA_CheckListInspecao_Add";
                // @InspecaoId is added only for the insert; the update procedure gets just the
                // parameters from AddUpdateParameters.
                AddInsertParameters(cm);
                cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException dbException)
                {
                    // CheckDataBaseRules always throws, so a failed insert never returns normally.
                    CheckDataBaseRules(dbException);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
			
			cm.Parameters.AddWithValue("@RQA_ProjetoCheckListId", _rqa_ProjetoCheckListId);
			cm.Parameters.AddWithValue("@Condicao", _condicao);
			cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            // The change flag is cleared while the parameters are built, before the command
            // executes.
            _registroAlterado = false;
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
                // The update procedure runs only when CSLA's IsDirty is true; UpdateChildren runs
                // either way on the same connection.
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

                cm.CommandText = "RQA_CheckListInspecao_Update";
                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException dbException)
                {
                    CheckDataBaseRules(dbException);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
			
			cm.Parameters.AddWithValue("@RQA_ProjetoCheckListId", _rqa_ProjetoCheckListId);
			cm.Parameters.AddWithValue("@Condicao", _condicao);
			cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            _registroAlterado = false;
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Deleting a loaded object reuses the path of the static Delete, keyed by its own Id.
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

                cm.CommandText = "RQA_CheckListInspecao_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException dbException)
                {
                    CheckDataBaseRules(dbException);
                }
            }
        }

        /// <summary>
        /// Used by the list to build one item per reader row without a DataPortal round trip;
        /// MarkOld makes a later save take the update path instead of the insert path.
        /// </summary>
        internal static RQACheckListInspecaoChild GetChild(SafeDataReader dr)
        {
            RQACheckListInspecaoChild child = new RQACheckListInspecaoChild();
            child.FetchObject(dr);

            // marca o objeto como nao sendo nem novo nem alterado
            child.MarkOld();
            child.StoreFields();

            return child;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Nothing is deleted for an item that is unchanged or was never stored.
            if (!IsDirty) return;

            if (IsNew) return;

            // The row is removed on the caller's open connection. Afterwards the object counts as
            // new, so a later save would insert it again.
            ExecuteDelete(cn, new Criteria(_id));
            // desmarca o objeto como estando deletado
            MarkNew();
            NotifyDeleted();
            StoreFields();
        }

        public override RQACheckListInspecaoChild Save()
        {
            return base.Save();
        }

        #endregion

        #region DatabaseRules

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server reports error number 50000 for RAISERROR with a message text, so those
            // messages become DatabaseValidationException; any other SqlException is rethrown.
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

        #region Factory Methods Logging

        /// <summary>
        /// Tenta recuperar um objeto de negócio lidando com os erros conhecidos
        /// </summary>
        /// <param name="businessObject">Objeto de Negócio</param>
        /// <param name="verificarHasData">Determina se será verfificado o HasData do objeto de negócio</param>
        public static Mensagem TryGet(int inspecaoId, out RQACheckListInspecaoChild businessObject, bool verificarHasData)
        {
            // On success the default Mensagem is returned. On failure businessObject is either
            // null (after an exception) or a loaded object without data (with a not-found
            // message).
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(inspecaoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            // With verificarHasData the call also fails when HasData is false, even though no
            // exception was thrown.
            if (verificarHasData && !businessObject.HasData)
            {
                msg = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return msg;
            }

            return msg;
        }

        /// <summary>
        /// Tenta recuperar um objeto de negócio lidando com os erros conhecidos
        /// </summary>
        /// <param name="businessObject">Objeto de Negócio</param>
        public static Mensagem TryGet(int inspecaoId, out RQACheckListInspecaoChild businessObject)
        {
            // This overload always checks HasData.
            return TryGet(inspecaoId, out businessObject, true);
        }

        /// <summary>
        /// Tenta criar um novo objeto de negócio lidando com os erros conhecidos
        /// </summary>
        public static Mensagem TryNew(int inspecaoId, out RQACheckListInspecaoChild businessObject)
        {
            // On failure businessObject stays null and the message comes from CatchNewBlock.
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = New(inspecaoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Tenta deletar um registro usando seu identificador único lidando com os erros conhecidos
        /// </summary>
        /// <param name="id">Identificador único do registro a ser deletado</param>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem msg = new Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Tenta salvar o objeto de negócio lidando com os erros conhecidos
        /// </summary>
        /// <param name="businessObject">Objeto de Negócio</param>
        public static Mensagem TrySave(ref RQACheckListInspecaoChild businessObject)
        {
            Mensagem msg = new Mensagem();

            try
            {
                // A null argument is reported through a message that holds the stack trace, rather
                // than thrown to the caller.
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }

            try
            {
                // An invalid object is not saved; the message lists its broken rules.
                if (!businessObject.IsValid)
                {
                    msg = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return msg;
                }
                // ApplyEdit commits any pending edit level before saving. The result of Save
                // replaces the caller's reference, because CSLA returns a new instance after
                // saving.
                businessObject.ApplyEdit();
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
