/*
 * An editable record that links a checklist item to an inspection, with a condition code and
 * optional extra text. It is created, loaded, saved and deleted through CSLA's DataPortal, using
 * stored procedures on the MELMELIN connection. Creating an object runs only locally and sets the
 * inspection id. Fetch, insert, update and delete each open their own connection and then call an
 * Execute helper. The Try methods wrap each factory call and return a Mensagem instead of
 * throwing, so callers check the message rather than catching exceptions. A parent list can also
 * build the object from its own reader through GetChild and remove it through DeleteChild.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIV.Library.RQA.CheckListInspecoes
{
    /// <summary>
    /// RQACheckListInspecao (editable root object).<br />
    /// This is a generated <see cref="PrincipalLibrary.Historicos.HistoricoBusinessBase{T}"/> base class.<br />
    /// </summary>
    [Serializable()]
    public class RQACheckListInspecao : PrincipalLibrary.Historicos.HistoricoBusinessBase<RQACheckListInspecao>
    {
        private Guid _id = Guid.NewGuid();
        private Guid _rqa_ProjetoCheckListId = Guid.Empty;
        /// <summary>
        /// There is no setter, so this value comes only from CreateCriteria in DataPortal_Create or
        /// from the reader in FetchObject.
        /// </summary>
        private int _inspecaoId; //não pode ser inicializado no construtor por causa do NEW(), usado na criação do objeto.
        private string _condicao = string.Empty;
        private string _descricaoAdicional = string.Empty;

        #region Properties

        /// <summary>
        /// Marks Id as the primary key for data-binding tools. It is read-only, so it can change
        /// only through construction or fetch.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public int InspecaoId
        {
            get
            {
                return _inspecaoId;
            }
        }

        public Guid RQA_ProjetoCheckListId
        {
            get
            {
                return _rqa_ProjetoCheckListId;
            }
            set
            {
                // Raises PropertyHasChanged only when the value really differs, so assigning the
                // same Guid again does not mark the object dirty.
                if (!_rqa_ProjetoCheckListId.Equals(value))
                {
                    _rqa_ProjetoCheckListId = value;
                    PropertyHasChanged("RQA_ProjetoCheckListId");
                }
            }
        }

        public string Condicao
        {
            get
            {
                return _condicao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // Null becomes empty, and the text is then trimmed before comparing. For example,
                // "  ab " is stored as "ab". Assigning " ab" afterwards trims to the same value
                // and does not mark the object dirty.
                value = value.Trim();
                if (!_condicao.Equals(value))
                {
                    _condicao = value;
                    PropertyHasChanged("Condicao");
                }
            }
        }

        public string DescricaoAdicional
        {
            get
            {

                return _descricaoAdicional;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // Uses the same null-to-empty and trim rule as Condicao, so leading and trailing
                // spaces never reach the 255-character length check.
                value = value.Trim();
                if (!_descricaoAdicional.Equals(value))
                {
                    _descricaoAdicional = value;
                    PropertyHasChanged("DescricaoAdicional");
                }
            }
        }

        /// <summary>
        /// Obtém o valor da chave primária do objeto
        /// </summary>
        protected override object GetIdValue()
        {
            // CSLA uses this value for object identity and equality, so two instances with the
            // same Guid are treated as the same object.
            return _id;
        }

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Condicao must be non-empty after trimming and at most 3 characters. For example,
            // "ABCD" breaks the rule and "" breaks the required rule. TrySave then refuses to
            // save.
            ValidationRules.AddRule(CommonRules.StringRequired, "Condicao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Condicao", 3));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DescricaoAdicional", 255));
        }

        protected override void AddBusinessRules()
        {
            // Common rules are registered before custom ones, and the custom set is currently
            // empty.
            AddCommonRules();
            AddCustomRules();
        }

        public static bool CanGetObject()
        {
            // Each permission check asks the current CSLA principal for a role named after this
            // class and the operation. None of these checks is called by the data access methods
            // here.
            return ApplicationContext.User.IsInRole("RQACheckListInspecaoGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("RQACheckListInspecaoAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("RQACheckListInspecaoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("RQACheckListInspecaoDelete");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Construtor privado
        /// </summary>
        protected RQACheckListInspecao()
        { 
            /* privar construtor para utilizar factory methods */ 
        }

        /// <summary>
        /// Criar um novo objeto
        /// </summary>
        public static RQACheckListInspecao New(int inspecaoId)
        {
            // CreateCriteria carries the inspection id to DataPortal_Create, because the protected
            // constructor takes no arguments.
            return DataPortal.Create<RQACheckListInspecao>(new CreateCriteria(inspecaoId));
        }

        /// <summary>
        /// Carrega um objeto por meio da sua chave primária.
        /// </summary>
        public static RQACheckListInspecao Get(Guid id)
        {
            return DataPortal.Fetch<RQACheckListInspecao>(new Criteria(id));
        }

        /// <summary>
        /// Exclui um objeto
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Data Access Methods

        /// <summary>
        /// Método Create do DataPortal.
        /// Método interno utilizado pelo New()
        /// Inicializa os membros da classe com valores padrão
        /// </summary>
        /// <param name="criteria">Objeto tipo Criteria</param>
        [RunLocal()]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            // Because of RunLocal this runs on the client without touching the database.
            // CheckRules runs right away, so a new object with an empty Condicao starts out
            // invalid.
            _inspecaoId = criteria.InspecaoId;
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
                // The connection is opened first and wrapped in DatabaseConnectionException on
                // failure, so a connection problem is reported apart from query errors.
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_CheckListInspecao_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Fields are filled only when ReadData returns true. Otherwise the object
                    // keeps its constructor defaults, including a freshly generated Id, and TryGet
                    // reports this through HasData.
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                    {
                        ValidationRules.CheckRules();
                    }
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _rqa_ProjetoCheckListId = dr.GetGuid("RQA_ProjetoCheckListId");
                // The SafeDataReader getters are used for every column, and any read failure is
                // rethrown as DataReaderException.
                _inspecaoId = dr.GetInt32("InspecaoId");
                _condicao = dr.GetString("Condicao");
                _descricaoAdicional = dr.GetString("DescricaoAdicional");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Rules are checked again after loading, so stored data that breaks them, such as a
            // 4-character Condicao, makes the loaded object invalid.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
            /* não é necessário */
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
                // UpdateChildren is empty, but it is still called after the insert on the same
                // connection.
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_CheckListInspecao_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // SQL errors are passed to CheckDataBaseRules, which turns business errors
                    // raised by the procedure into DatabaseValidationException.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // The parameter names must match the RQA_CheckListInspecao_Add procedure. The Id
            // generated in memory is sent along, so the database does not assign the key.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@RQA_ProjetoCheckListId", _rqa_ProjetoCheckListId);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@Condicao", _condicao);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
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
                // The update procedure runs only when the object is dirty, so saving an unchanged
                // fetched object still opens a connection but sends no UPDATE.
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
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // The parameter set is the same as for insert, including InspecaoId, so the update
            // procedure receives every field.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@RQA_ProjetoCheckListId", _rqa_ProjetoCheckListId);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@Condicao", _condicao);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
        }

        private void UpdateChildren(SqlConnection cn)
        {
            /* não é necessário */
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by this object's own key through the same path as the static Delete.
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
                // Both the static Delete and DeleteChild reach the delete procedure through this
                // single command.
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

        internal static RQACheckListInspecao GetChild(SafeDataReader dr)
        {
            // Builds the object directly, without the DataPortal, from a reader that the caller
            // has already positioned on a row. MarkOld makes a later save go through update
            // instead of insert.
            RQACheckListInspecao child = new RQACheckListInspecao();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // The delete runs only for an object that is both dirty and not new. In any other
            // state the method returns without touching the database.
            if (!IsDirty)
            {
                return;
            }
            if (IsNew)
            {
                return;
            }
            ExecuteDelete(cn, new Criteria(_id));
            // After the row is deleted the object is marked new, so saving it again would go
            // through insert.
            MarkNew();
        }

        #endregion

        #region Overrides Públicos

        public override RQACheckListInspecao Save()
        {
            // Only forwards to the base Save, returning this class's type. The result is a
            // different instance that callers must use from then on.
            return base.Save();
        }

        #endregion

        #region Exception Handlers

        private void CheckDataBaseRules(SqlException ex)
        {
            // Number 50000 is SQL Server's error number for an ad hoc RAISERROR message, which the
            // procedures use for business errors. Other SqlExceptions are rethrown unchanged.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            throw ex;
        }

        #endregion

        #region Critérios

        /// <summary>
        /// The criteria classes are serializable so they can cross the DataPortal when it runs
        /// remotely.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;
            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        [Serializable()]
        protected class CreateCriteria
        {
            public int InspecaoId;

            public CreateCriteria(int inspecaoId)
            {
                InspecaoId = inspecaoId;
            }
        }

        #endregion

        #region Tratamento de falhas ao executar banco de dados

        /// <summary>
        /// Tenta retornar o objeto especificado pelo ID.
        /// </summary>
        /// <param name="id">ID do objeto a ser buscado</param>
        /// <param name="businessObject">Objeto recuperado após a execução do método.</param>
        /// <param name="verificarHasData">Indica se devem ser verificados os dados do objeto retornado</param>
        public static Mensagem TryGet(Guid id, out RQACheckListInspecao businessObject, bool verificarHasData)
        {
            Mensagem msg = new Mensagem();
            // Stays null when Get throws, and the message from CatchGetBlock is returned instead.
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            if (verificarHasData)
            {
                // When Get succeeded but found no row, the object is still handed out through the
                // out parameter, together with a "record not found" message that names the type.
                if (!businessObject.HasData)
                {
                    msg = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado,
                        businessObject.GetType().Name));
                    return msg;
                }
            }

            return msg;
        }

        /// <summary>
        /// Tenta retornar o objeto especificado pelo ID.
        /// </summary>
        /// <param name="id">ID do objeto a ser buscado</param>
        /// <param name="businessObject">Objeto recuperado após a execução do método.</param>
        public static Mensagem TryGet(Guid id, out RQACheckListInspecao businessObject)
        {
            // This overload always checks HasData, so a missing id gives an error message and not
            // an empty success.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Tenta execultar o método New 
        /// </summary>
        /// <param name="inspecaoId">Id da Inspeção - Chave Estrangeira</param>
        /// <param name="businessObject">Objeto novo</param>
        public static new Mensagem TryNew(int inspecaoId, out RQACheckListInspecao businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = New(inspecaoId);
            }
            catch (Exception ex)
            {
                // When New fails, businessObject is left null and the message is filled in by
                // CatchNewBlock.
                ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta excluir um objeto existente.
        /// </summary>
        /// <param name="id">ID do objeto a ser excluído.</param>
        public static new Mensagem TryDelete(Guid id)
        {
            Mensagem msg = new Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                // Delete failures, including DatabaseValidationException raised from a procedure
                // error, reach the caller only through the returned message.
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta Salvar (incluir/alterar) o objeto que recebe como parâmetro.
        /// </summary>
        /// <param name="businessObject">Objeto a ser salvo.</param>
        /// <returns>Mensagem de confirmação ou erro.</returns>
        public static new Mensagem TrySave(ref RQACheckListInspecao businessObject)
        {
            Mensagem msg = new Mensagem();

            try
            {
                // The null check is placed inside a try so that it produces a Mensagem holding the
                // stack trace, instead of letting the exception escape.
                if (businessObject == null) { throw new ArgumentNullException("businessObject"); }
            }
            catch (Exception ex)
            {
                msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }

            try
            {
                // An invalid object is never sent to the database. The message lists the broken
                // rules, for example an empty or too-long Condicao.
                if (!businessObject.IsValid)
                {
                    msg = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido,
                        businessObject.BrokenRulesCollection.ToString()));
                    return msg;
                }

                // ApplyEdit ends any pending edit level before Save. The ref parameter is then
                // replaced with the instance Save returns. If Save throws, the caller keeps the
                // earlier reference.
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
