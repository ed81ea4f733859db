/*
 * An editable CSLA business object for a vehicle type with Id, Codigo and Nome, read and written
 * through stored procedures. The static factories go through DataPortal, which calls
 * DataPortal_Create, Fetch, Insert, Update or Delete; each of these opens its own connection and
 * hands it to an Execute helper. Required and max-length rules are checked on creation and after
 * loading, and SQL errors from writes are turned into validation exceptions by CheckDataBaseRules.
 * Try wrappers return a Mensagem instead of throwing. GetChild and DeleteChild let a parent
 * collection load and delete instances using a reader or connection that it supplies.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;
using Csla.Core;
using Csla.Validation;

using OtimizaCsla;
using OtimizaCoreSF;

namespace SIV.Library.SERPRO.Tabelas.TiposVeiculosSerpro
{
    /// <summary>
    /// Classe de negócios Tipo Veiculo
    /// </summary>
    [Serializable]
    public class TipoVeiculoSerpro : BusinessBase<TipoVeiculoSerpro>
    {
        #region Atributos de Instancia

        /// <summary>
        /// Identificador do tipo de veiculo
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Código do tipo de veiculo
        /// </summary>
        public String Codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                // Null is stored as empty text and surrounding spaces are trimmed, so " AB " and
                // "AB" are the same value. Assigning an equal value skips PropertyHasChanged, so
                // the object is not marked dirty and the rules are not re-run.
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_codigo.Equals(value))
                {
                    _codigo = value;
                    PropertyHasChanged("Codigo");
                }
            }
        }

        /// <summary>
        /// Nome do tipo de veiculo
        /// </summary>
        public String Nome
        {
            get
            {
                return _nome;
            }
            set
            {
                // Same normalisation as Codigo; text longer than 255 characters after trimming is
                // kept as is and breaks the max-length rule.
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }
        #endregion

        #region Atributos de Classe
        /// <summary>
        /// A new instance gets a fresh Guid here, so it already has its key before the insert.
        /// FetchObject overwrites it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private String _codigo = string.Empty;
        private String _nome = string.Empty;
        #endregion

        #region Comportamento do Objeto
        /// <summary>
        /// Gives CSLA the object's identity, which is the Guid key and not Codigo.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Regras do Negocio
        /// <summary>
        /// Adds no rules. AddBusinessRules calls it after the common rules, so any rule placed here
        /// is registered after those.
        /// </summary>
        private void AddCustomRules()
        {

        }

        private void AddCommonRules()
        {
            // Codigo must be non-empty and at most 10 characters, and Nome non-empty and at most
            // 255. Because the setters trim, a value made only of spaces counts as empty.
            ValidationRules.AddRule(CommonRules.StringRequired, "Codigo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Codigo", 10));

            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 255));
        }

        /// <summary>
        /// Registers the rules that every ValidationRules.CheckRules call in this class evaluates.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Autorizacoes
        /// <summary>
        /// Each check tests a named role on the current CSLA user. The factories and Try methods do
        /// not call these checks, so callers must call them before acting.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("TipoVeiculoSerproGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("TipoVeiculoSerproAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("TipoVeiculoSerproUpdate");

        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("TipoVeiculoSerproDelete");
        }
        #endregion

        #region Construtores

        /// <summary>
        /// Non-public, so outside code builds instances through the static factories or GetChild.
        /// </summary>
        protected TipoVeiculoSerpro()
        { }

        public static TipoVeiculoSerpro New()
        {
            // DataPortal.Create runs DataPortal_Create, which is marked RunLocal and so executes
            // on the calling side.
            return DataPortal.Create<TipoVeiculoSerpro>();
        }

        public static TipoVeiculoSerpro Get(Guid id)
        {
            return DataPortal.Fetch<TipoVeiculoSerpro>(new Criteria(id));
        }

        /// <summary>
        /// Goes through DataPortal to the private DataPortal_Delete with a Criteria holding the id.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        public static void DeleteAll()
        {
            DataPortal.Delete(new Criteria(Guid.Empty));
        }
        #endregion

        #region Validacao

        /// <summary>
        /// Aplica as regras de validação quando o objeto é criado.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            // Checking the rules at once marks the blank Codigo and Nome as broken, so a new
            // object stays invalid until both are filled.
            ValidationRules.CheckRules();
        }
        #endregion

        #region Data Access
        /// <summary>
        /// Metodo utilizado para buscar o objeto de acesso a dados
        /// </summary>
        /// <param name="criteria">Parâmetros do filtro</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // A failure to open is wrapped in DatabaseConnectionException together with the
            // connection. The using block closes the connection after ExecuteFetch, even when that
            // throws.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                /*
                 * Open the connection
                 */
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                /*
                 * Fetch
                 */
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Executa o acesso aos dados
        /// </summary>
        /// <param name="cn">Conexão aberta</param>
        /// <param name="criteria">Parâmetros do filtro</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaTipoVeiculoSerpro_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false no fields are loaded: the object keeps its
                    // constructor defaults, only the rules are checked, and no exception is raised
                    // here.
                    if (!ReadData(dr))
                    {
                        /*
                         * Regras de Validacao
                         */
                        ValidationRules.CheckRules();
                    }
                    else
                    {
                        // FetchObject loads the fields from the current row. FetchChildren then
                        // receives the same reader but loads nothing.
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Any failure while reading the three columns, such as a missing column, is rethrown
            // as DataReaderException; SafeDataReader returns an empty string for a NULL text
            // column.
            try
            {
                // Carrega os valores do data reader na instancia do objeto
                _id = dr.GetGuid("Id");
                _codigo = dr.GetString("Codigo");
                _nome = dr.GetString("Nome");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // The rules are checked after loading, so stored values that break a rule make the
            // fetched object invalid without throwing.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Insere um objeto
        /// </summary>
        protected override void DataPortal_Insert()
        {
            // The insert and UpdateChildren share one open connection; UpdateChildren currently
            // does nothing.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                /*
                 * Open the connection
                 */
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                /*
                 * Insert
                 */
                ExecuteInsert(cn);
                /*
                 * Salva os objetos filhos
                 */
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaTipoVeiculoSerpro_Add";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so a failed insert never returns
                    // normally.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Adiciona os parametros do comando de insercao com os valores dos atributos da instancia do objeto
        /// </summary>
        /// <param name="cm">Comando</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            // The parameter names must match the parameters of the Add procedure; the same three
            // values are sent on update.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Nome", _nome);
        }

        /// <summary>
        /// Atualiza o objeto
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                /*
                 * Open the connection
                 */
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // Unlike an insert, the update procedure runs only when the object has pending
                // changes, but the connection is opened either way.
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                /*
                 * Salva os objetos filhos
                 */
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaTipoVeiculoSerpro_Update";
                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Update errors get the same translation as insert errors.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Adiciona os parametros do comando de alteracao com os valores dos atributos da instancia do objeto
        /// </summary>
        /// <param name="cm">Comando</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Nome", _nome);
        }

        /// <summary>
        /// Percorre todos os filhos e salva cada um
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // CSLA calls this when a deleted object is saved; it reuses the criteria path with the
            // object's own id.
            DataPortal_Delete(new TipoVeiculoSerpro.Criteria(_id));
        }

        /// <summary>
        /// This is reached both through DataPortal.Delete and through DataPortal_DeleteSelf, and it
        /// opens its own connection.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                /*
                 * Open the connection
                 */
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                /*
                 * Delete
                 */
                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Executa a operação de delete
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaTipoVeiculoSerpro_Delete";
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

        #region DataAccessInternal

        /// <summary>
        /// Reads the row at which the parent has already positioned the reader. MarkOld flags the
        /// object as stored and unchanged, so a later save updates it instead of inserting it.
        /// </summary>
        internal static TipoVeiculoSerpro GetChild(SafeDataReader dr)
        {
            TipoVeiculoSerpro child = new TipoVeiculoSerpro();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Returns early for clean objects and for objects never stored, since a new object has
            // no row to delete.
            if (!IsDirty) return;
            if (IsNew) return;

            ExecuteDelete(cn, new TipoVeiculoSerpro.Criteria(_id));
            // After the delete the object is flagged as new, so saving it again would insert it.
            MarkNew();
        }

        /// <summary>
        /// Retorna uma instancia salva do objeto 
        /// </summary>
        /// <returns>Objeto da classe</returns>
        public override TipoVeiculoSerpro Save()
        {
            // CSLA may return a different instance from the one saved, so callers must keep the
            // returned reference, as TrySave does through its ref parameter.
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // A foreign-key violation is recognised by its constraint name in the message and
            // reported with a fixed text. Error 50000 is what SQL Server raises for a custom
            // RAISERROR message, and that message is passed on. Anything else is rethrown.
            if (ex.Message.Contains("FK_TabelaTiposVeiculosSerpro_CaracteristicasSerpro_TabelaEscoposTipoVeiculosSerpro"))
            {
                throw new DatabaseValidationException(MensagemRestricao.FK_TabelaTiposVeiculosSerpro_CaracteristicasSerpro_TabelaEscoposTipoVeiculosSerpro);
            }

            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }

            throw ex;
        }
        #endregion

        #region TryMethods

        /// <summary>
        /// On success the returned Mensagem is the empty one built here. On an exception the
        /// handler fills the message and businessObject stays null. With verificarHasData set, an
        /// object whose HasData is false gives a not-found message, yet it is still handed back
        /// through businessObject.
        /// </summary>
        public static Mensagem TryGet(Guid id, out TipoVeiculoSerpro businessObject, bool verificarHasData)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                msg = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return msg;
            }

            return msg;
        }

        /// <summary>Try metodo Get</summary>
        public static Mensagem TryGet(Guid id, out TipoVeiculoSerpro businessObject)
        {
            // This overload always checks HasData.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>Try metodo new</summary>
        public static Mensagem TryNew(out TipoVeiculoSerpro businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = TipoVeiculoSerpro.New();
            }
            catch (Exception ex)
            {
                // On failure businessObject stays null and the handler fills msg.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
            }

            return msg;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem msg = new Mensagem();

            try
            {
                TipoVeiculoSerpro.Delete(id);
            }
            catch (Exception ex)
            {
                // Delete errors, including the validation exceptions from CheckDataBaseRules, end
                // up in the message and are not thrown.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
            }

            return msg;
        }

        public static Mensagem TryDeleteAll()
        {
            Mensagem msg = new Mensagem();

            try
            {
                TipoVeiculoSerpro.DeleteAll();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Valida e salva o objeto.
        /// </summary>
        /// <returns>Mensagem com o resultado da operação.</returns>
        public static Mensagem TrySave(ref TipoVeiculoSerpro businessObject)
        {
            Mensagem msg = new Mensagem();

            try
            {
                // The null check throws and catches locally only to put the stack trace in the
                // message, so a null argument never raises out of TrySave.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                msg = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }

            try
            {
                // An invalid object is not saved, and the message lists its broken rules.
                // ApplyEdit commits any open edit level before Save, and on success the ref
                // argument is replaced by the saved instance.
                if (!businessObject.IsValid)
                {
                    msg = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return msg;
                }
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                // If Save throws, the assignment never happens, so businessObject still holds the
                // instance as it was before the save.
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
            }

            return msg;
        }
        #endregion

        #region Subclasses

        /// <summary>
        /// Classe utilizada como filtro
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// Carries the id through DataPortal to the fetch and delete methods.
            /// </summary>
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }
        #endregion
    }
}
