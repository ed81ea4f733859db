/*
 * Editable CSLA business object for one municipality record: a code, a name and a state
 * abbreviation, stored through stored procedures. The static factories and the Try* wrappers go
 * through DataPortal, which calls the DataPortal_* methods here. Save picks insert, update or
 * delete from the object's new, dirty and deleted flags. Every database path opens its own
 * connection, wraps a failure to open in DatabaseConnectionException, and sends each SqlException
 * from a command through CheckDataBaseRules. GetChild and DeleteChild let a parent collection load
 * and delete items on a connection that the parent already owns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;

namespace SIV.Library.SERPRO.Tabelas.MunicipiosSerpro
{
    /// <summary>
    /// Tabela Município Serpro
    /// </summary>
    [Serializable()]
    public class MunicipioSerpro : BusinessBase<MunicipioSerpro>
    {
        #region Business Methods

        #region Atributos

        /// <summary>
        /// Generated at construction, so a new object has its key before it is inserted; the fetch
        /// paths overwrite it with the stored Id.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private string _codigo = string.Empty;
        private string _municipio = string.Empty;
        private string _uf = string.Empty;

        #endregion

        #region Propriedades
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return _id; }
        }
        public string Codigo
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return _codigo; }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Null becomes empty and other values are trimmed, so "  123 " is stored as "123".
                // Setting the same trimmed value again skips PropertyHasChanged, so the object is
                // not marked dirty.
                if (value == null)
                    value = string.Empty;
                else
                    value = value.Trim();

                if (!_codigo.Equals(value))
                {
                    _codigo = value;
                    // PropertyHasChanged marks the object dirty, reruns this property's rules and
                    // raises change notification. DataPortal_Update runs the update command only
                    // for a dirty object.
                    PropertyHasChanged("Codigo");
                }
            }
        }
        public string Municipio
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return _municipio; }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (value == null)
                    value = string.Empty;
                else
                    value = value.Trim();

                if (!_municipio.Equals(value))
                {
                    _municipio = value;
                    PropertyHasChanged("Municipio");
                }
            }
        }
        public string Uf
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return _uf; }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (value == null)
                    value = string.Empty;
                else
                    value = value.Trim();

                if (!_uf.Equals(value))
                {
                    _uf = value;
                    PropertyHasChanged("Uf");
                }
            }
        }
        #endregion

        #region Controle de Identidade

        /// <summary>
        /// CSLA uses this value as the object's identity, so two instances with the same Guid count
        /// as the same object.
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

        /// <summary>
        /// Codigo must be non-empty and at most 10 characters, and Municipio non-empty and at most
        /// 255. The setters trim first, so a value made only of spaces fails the required rule.
        /// </summary>
        private void AddCommonRules()
        {
            // Codigo
            ValidationRules.AddRule(
                CommonRules.StringRequired,
                "Codigo");
            ValidationRules.AddRule(
                CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Codigo", 10));
            // Municipio
            ValidationRules.AddRule(
                CommonRules.StringRequired,
                "Municipio");
            ValidationRules.AddRule(
                CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Municipio", 255));
        }

        /// <summary>
        /// Common rules register first, then AddCustomRules, which adds nothing.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Autorização
        /// <summary>
        /// Static role checks against the current CSLA principal. No method in this class calls
        /// them, so callers must check them before using the factories.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MunicipioSerproGet");
        }
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MunicipioSerproAdd");
        }
        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MunicipioSerproUpdate");
        }
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MunicipioSerproDelete");
        }
        #endregion

        #region Factory
        /// <summary>
        /// Protected so that instances come from the factories or from GetChild, which set the
        /// state through DataPortal or the fetch helpers.
        /// </summary>
        protected MunicipioSerpro()
        { /* require use of factory methods */ }

        public static MunicipioSerpro New()
        {
            return DataPortal.Create<MunicipioSerpro>();
        }

        /// <summary>
        /// DataPortal.Fetch runs DataPortal_Fetch with a Criteria holding this id.
        /// </summary>
        public static MunicipioSerpro Get(Guid id)
        {
            return DataPortal.Fetch<MunicipioSerpro>(new Criteria(id)); 
        }

        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }
        public static void DeleteAll()
        {
            // Reuses the delete path and sends Guid.Empty as the @Id value of the delete
            // procedure.
            DataPortal.Delete(new Criteria(Guid.Empty));
        }
        #endregion

        #region DataPortal_XYZ

        /// <summary>
        /// RunLocal keeps creation on the client. Checking the rules right away makes a fresh
        /// object report broken rules for the empty Codigo and Municipio, so IsValid stays false
        /// until both are filled.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Reached through Get. A failure to open is rethrown as DatabaseConnectionException
        /// carrying the connection, before any command runs.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                // Estabelece uma conexão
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
                cm.CommandText = "SivWin_TabelaMunicipioSerpro_Get";
                
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, the fields keep their defaults (a fresh Guid
                    // and empty strings), the rules are checked so the object shows as invalid,
                    // and nothing else is read.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }

                    // Objeto
                    FetchObject(dr);

                    // Filhos
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Copies the current reader row straight into the fields without the setters, so nothing
        /// is trimmed or marked dirty. Any reader error becomes DataReaderException. The rules are
        /// checked afterwards, so a loaded row with an empty or over-long value shows as invalid.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _codigo = dr.GetString("Codigo");
                _municipio = dr.GetString("Municipio");
                _uf = dr.GetString("Uf");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            ValidationRules.CheckRules();
        }
        /// <summary>
        /// Sub-classes devem implementar este método para obter dados de classes filhas
        /// </summary>
        /// <param name="dr"></param>
        private void FetchChildren(SafeDataReader dr) { }

        /// <summary>
        /// DataPortal calls this on Save for a new object. The insert runs before UpdateChildren,
        /// on the same open connection.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                // Estabelece uma conexão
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

        /// <summary>
        /// CheckDataBaseRules translates a SqlException from the Add procedure; other exceptions
        /// propagate unchanged.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaMunicipioSerpro_Add";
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
            // Determina o identificadorda classe
            cm.Parameters.AddWithValue("@Id", _id);

            // Adiciona parâmetros que serão passados para o StoreProcedure
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Municipio", _municipio);
            cm.Parameters.AddWithValue("@Uf", _uf);
        }   

        /// <summary>
        /// DataPortal calls this on Save for an object that is not new. The update command runs
        /// only when IsDirty, but UpdateChildren runs either way.
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                // Estabelece uma conexão
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                // Altera atributos de into da classe pai
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaMunicipioSerpro_Update";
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
            // Identificador do objeto
            cm.Parameters.AddWithValue("@Id", _id);

            // Adiciona parâmetros que serão passados para o StoreProcedure
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Municipio", _municipio);
            cm.Parameters.AddWithValue("@Uf", _uf);
       }

        // Sub-classes modificam este método para atualizar seus objetos filhos
        private void UpdateChildren(SqlConnection cn)
        {
            
        }

        /// <summary>
        /// Runs on Save for an object marked for deletion, reusing the criteria-based delete with
        /// the object's own Id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        // Chamado quando o método Delete(id) é chamado
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                // Estabelece uma conexão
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

        /// <summary>
        /// Shared by DataPortal_Delete and DeleteChild; the caller owns the connection and has
        /// already opened it.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaMunicipioSerpro_Delete";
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
        /// Obtém um objeto sem seus filhos
        /// </summary>
        internal static MunicipioSerpro GetChild(SafeDataReader dr)
        {
            // Built directly rather than through DataPortal, so the caller's reader must already
            // sit on a row. MarkOld after loading makes a later save take the update path instead
            // of insert.
            MunicipioSerpro obj = new MunicipioSerpro();
            obj.FetchObject(dr);
            obj.MarkOld();
            return obj;
        }

        /// <summary>
        /// Called by a parent with its own open connection. It returns early for a clean object and
        /// for a new one, which has no stored row. MarkNew after the delete makes a second call
        /// return early as well.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            // verifica se o objeto está marcado como alterado
            if (!this.IsDirty)
                return;

            // Se foi deletado antes da última vez em que a tela foi atualizada, e então reinserida.
            // O objeto estará como deletado e como novo e não deverá ser excluído.
            if (IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));

            // marca o objeto como novo
            MarkNew();
        }
        #endregion

        #region Save

        /// <summary>
        /// Salva o objeto de negócio no banco de dados
        /// </summary>
        public override MunicipioSerpro Save()
        {
            // Passes through to CSLA's Save, which returns the saved instance; callers must
            // replace their reference with it, as TrySave does.
            return base.Save();
        }
        #endregion

        /// <summary>
        /// A message naming FK_TabelaMunicipiosSerpro_Servicos becomes a validation error with a
        /// fixed text. Error number 50000, which SQL Server gives RAISERROR with a message string,
        /// becomes a validation error with the server's text. Anything else is rethrown. Every case
        /// throws, so the command helpers never swallow a SqlException.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("FK_TabelaMunicipiosSerpro_Servicos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_TabelaMunicipiosSerpro_Servicos);

            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);

            throw ex;
        }

        /// <summary>
        /// Critério de pesquisa por identificador
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// The class is serializable so DataPortal can carry it; Guid.Empty is the value
            /// DeleteAll sends.
            /// </summary>
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }
        #endregion

        #region Metodos Públicos

        /// <summary>
        /// CatchGetBlock turns exceptions from Get into a Mensagem, and businessObject stays null.
        /// When verificarHasData is true and the fetched object has no data, the message names the
        /// type as not found, yet businessObject still holds that object.
        /// </summary>
        public static Mensagem TryGet(Guid id, out MunicipioSerpro businessObject, bool verificarHasData)
        {
            Mensagem message = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref message);
                return message;
            }

            if (verificarHasData && (!businessObject.HasData))
            {
                message = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return message;
            }

            return message;
        }

        /// <summary>
        /// This overload always checks HasData.
        /// </summary>
        public static Mensagem TryGet(Guid id, out MunicipioSerpro businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// On failure CatchNewBlock fills the message and businessObject is null.
        /// </summary>
        public static Mensagem TryNew(out MunicipioSerpro businessObject)
        {
            Mensagem message = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = New();
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchNewBlock(e, ref message);
            }

            return message;
        }

        /// <summary>
        /// Delete errors, including those mapped by CheckDataBaseRules, come back inside the
        /// message instead of being thrown.
        /// </summary>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem message = new Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(e, ref message);
            }
            return message;
        }

        public static Mensagem TryDeleteAll()
        {
            Mensagem message = new Mensagem();
            try
            {
                DeleteAll();
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(e, ref message);
            }
            return message;
        }

        /// <summary>
        /// A null argument is thrown and caught at once so the message can carry its stack trace.
        /// An invalid object returns a message listing its broken rules and never touches the
        /// database. Otherwise ApplyEdit commits pending edit levels, and the instance returned by
        /// Save replaces the caller's reference. If Save throws, the reference keeps the original
        /// object.
        /// </summary>
        public static Mensagem TrySave(ref MunicipioSerpro businessObject)
        {
            Mensagem message = new Mensagem();
            try
            {
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception e)
            {
                message = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, e.StackTrace));
                return message;
            }
            try
            {
                if (!businessObject.IsValid)
                {
                    message = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return message;
                }
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchSaveBlock(e, ref message);
            }
            return message;
        }
        #endregion
    }
}
