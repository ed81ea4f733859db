/*
 * Editable CSLA business object for one body-type record (Id, Codigo, Nome), stored through the
 * stored procedures SivWin_TabelaTipoCarroceriaSerpro_Get, _Add, _Update and _Delete. The static
 * factories call the data portal, which runs the matching DataPortal_ method; each of these opens
 * its own connection and delegates to an Execute method. An SqlException from a write goes to
 * CheckDataBaseRules, which turns a known foreign-key violation or error number 50000 into
 * DatabaseValidationException and rethrows anything else. The property setters trim their input
 * and turn null into empty, and the validation rules require Codigo and Nome with length limits.
 * The Try methods wrap the factories and Save so that failures come back as a Mensagem.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using OtimizaCoreSF;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIV.Library.SERPRO.Tabelas.TiposCarroceriasSerpro
{
    /// <summary>
    /// Classe que representa um objeto TipoCarroceriaSerpro.
    /// </summary>
    [global::System.Serializable()] 
    public class TipoCarroceriaSerpro : BusinessBase<TipoCarroceriaSerpro>
    {
        #region Variáveis, Propriedades e Métodos da Classe

        /// <summary>
        /// A new object gets a fresh Guid at construction, so it already has its key before the
        /// insert; FetchObject overwrites it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        [global::System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _codigo = string.Empty;
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                // Null becomes empty and the value is trimmed before comparing, so setting "  AB "
                // when Codigo is already "AB" neither marks the object dirty nor rechecks rules.
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_codigo.Equals(value))
                {
                    _codigo = value;
                    PropertyHasChanged("Codigo");
                }
            }
        }

        private string _nome = string.Empty;
        public string Nome 
        {
            get { return _nome; }
            set
            {
                // Same normalization as Codigo: only a real change calls PropertyHasChanged.
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        /// <summary>
        /// CSLA uses this value as the object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Regras de Negócio e Validação

        private void AddCustomRules()
        {        
            //nada aqui
        }

        private void AddCommonRules()
        {
            // Codigo must be non-empty and at most 10 characters; the check runs on the trimmed
            // value, because the setter trims first.
            ValidationRules.AddRule(CommonRules.StringRequired, "Codigo");
            ValidationRules.AddRule(
                CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Codigo", 10));

            // Nome must be non-empty and at most 255 characters.
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(
                CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Nome", 255));
        }

        protected override void AddBusinessRules()
        {
            // Common rules are registered first, then custom ones; AddCustomRules adds nothing.
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        public static bool CanGetObject()
        {
            // Permission checks read roles from Csla.ApplicationContext.User; each operation has
            // its own role name.
            return Csla.ApplicationContext.User.IsInRole("TipoCarroceriaSerproGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("TipoCarroceriaSerproAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("TipoCarroceriaSerproUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("TipoCarroceriaSerproDelete");
        }

        /// <summary>
        /// Protected so instances come from the factories; GetChild also calls it directly.
        /// </summary>
        protected TipoCarroceriaSerpro()
        {
            //Previne a criação de novas instâncias.
        }

        /// <summary>
        /// Cria um novo objeto.
        /// </summary>
        public static TipoCarroceriaSerpro New()
        {
            // DataPortal.Create leads to DataPortal_Create, which is marked RunLocal.
            return DataPortal.Create<TipoCarroceriaSerpro>();
        }

        /// <summary>
        /// Carrega um objeto.
        /// </summary>
        public static TipoCarroceriaSerpro Get(Guid id)
        {
            // Criteria carries the id to DataPortal_Fetch and then to the @Id parameter of the Get
            // procedure.
            return DataPortal.Fetch<TipoCarroceriaSerpro>(new Criteria(id));
        }

        /// <summary>
        /// Deleta um objeto.
        /// </summary>
        public static void Delete(Guid id)
        {
            // DataPortal.Delete with Criteria is handled by DataPortal_Delete.
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Deleta todos os registros.
        /// </summary>
        public static void DeleteAll()
        {
            // Uses the same delete path as Delete, with Guid.Empty as the id.
            DataPortal.Delete(new Criteria(Guid.Empty));
        }

        [Csla.RunLocal]
        protected override void DataPortal_Create()
        {            
            // Runs on the calling side with no database call; CheckRules flags the empty Codigo
            // and Nome at once, so IsValid stays false until both are set.
            ValidationRules.CheckRules();
        }

        #endregion

        #region CSLA .NET Data Portal  
 
        /// <summary>
        /// Carrega os campos com os dados da consulta.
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
                    // Only failures to open are wrapped; errors inside ExecuteFetch propagate as
                    // they are.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Carrega os campos com os dados da consulta.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaTipoCarroceriaSerpro_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {                    
                    // Fields are loaded only when ReadData reports a row; otherwise the object
                    // keeps its fresh Guid and empty strings, and only the rules are checked.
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

        /// <summary>
        /// Carrega os campos com os dados passado no dr.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Carrega os dados da classe
            try
            {
                // Any reader error while loading a field is wrapped in DataReaderException.
                _id = dr.GetGuid("Id");
                _codigo = dr.GetString("Codigo");
                _nome = dr.GetString("Nome");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Rules are rechecked after loading, so broken rules reflect the stored values.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
            //nada aqui
        }

        /// <summary>
        /// Insere o objeto no banco de dados.
        /// </summary>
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
                // The insert runs before UpdateChildren, and both share one open connection;
                // UpdateChildren does nothing.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Insere o objeto no banco de dados.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaTipoCarroceriaSerpro_Add";
                // Parameter names must match those the Add procedure declares.
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules ends in a throw on every path, so a failed insert always
                    // surfaces as an exception.
                    CheckDataBaseRules(ex);
                }
            }
        }
        
        /// <summary>
        /// Adiciona os parâmetros do objeto ao comando.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Nome", _nome);
        }

        /// <summary>
        /// Atualiza o objeto no banco de dados.
        /// </summary>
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
                // The update procedure runs only when the object is dirty, but UpdateChildren runs
                // either way.
                if (base.IsDirty)
                { 
                    ExecuteUpdate(cn); 
                }
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Atualiza o objeto no banco de dados.
        /// </summary>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {                
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaTipoCarroceriaSerpro_Update";
                // It sends the same three parameters as the insert, keyed by @Id.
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
        /// Adiciona os parâmetros do objeto ao comando.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Nome", _nome); 
        }
        
        /// <summary>
        /// Atualiza os objetos filhos.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
            //nada aqui
        }
        
        /// <summary>
        /// Deleta o objeto no banco de dados.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // CSLA calls this when saving an object marked for deletion; it reuses the
            // criteria-based delete with the object's own Id.
            DataPortal_Delete(new Criteria(_id));
        }
        
        /// <summary>
        /// Deleta o objeto no banco de dados.
        /// </summary>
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

        /// <summary>
        /// Deleta o objeto no banco de dados.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {                                
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaTipoCarroceriaSerpro_Delete";
                // The row to delete is chosen only by @Id.
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Same error mapping as insert and update, so a foreign-key violation on
                    // delete becomes a DatabaseValidationException.
                    CheckDataBaseRules(ex);
                }                
            }
        }

        #endregion

        #region Métodos Auxiliares

        /// <summary>
        /// Método responsável por criar esse objeto
        /// a partir de um datareader. Esse método
        /// deve ser chamado apenas por CSLA.
        /// </summary>
        internal static TipoCarroceriaSerpro GetChild(SafeDataReader dr)
        {
            // Builds an object from a reader row; the constructor's fresh Guid is replaced by
            // FetchObject.
            TipoCarroceriaSerpro tipoCarroceriaSerpro = new TipoCarroceriaSerpro();
            tipoCarroceriaSerpro.FetchObject(dr);
            // MarkOld flags the object as already stored, so a later save runs the update
            // procedure instead of the insert.
            tipoCarroceriaSerpro.MarkOld();
            return tipoCarroceriaSerpro;
        }

        /// <summary>
        /// Deleta o objeto no banco de dados.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            // Returns early when the object is not dirty or is new, so only changed, stored
            // objects reach the delete procedure.
            if (!this.IsDirty) { return; }
            if (this.IsNew) { return; }
            
            ExecuteDelete(cn, new Criteria(_id));
            // After the delete, MarkNew flags the object as not stored, so a later save would
            // insert it again.
            MarkNew();
        }
        
        #endregion

        #region Save Override

        /// <summary>
        /// Salva o tipoCarroceriaSerpro no banco de dados.
        /// </summary>
        public override TipoCarroceriaSerpro Save()
        {
            // Delegates to base.Save, which runs the data portal and returns the object it hands
            // back.
            return base.Save();
        }

        /// <summary>
        /// Valida regras do banco de dados e gera uma exceção
        /// caso alguma tenha sido quebrada.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Relacionamentos
            if (ex.Message.Contains("FK_TabelaTipoCarroceriasSerpro_CaracteristicasSerpro"))
            {
                // Matched by the constraint name inside the message text; the user-facing message
                // comes from MensagemRestricao.
                throw new DatabaseValidationException(MensagemRestricao.FK_TabelaTipoCarroceriasSerpro_CaracteristicasSerpro);
            }

            // Regras de negócio
            if (ex.Number == 50000) // Exceções personalizadas
            {
                // SQL Server reports RAISERROR with a message string as error 50000, so that
                // message text is passed on as a validation error.
                throw new DatabaseValidationException(ex.Message);
            }

            // Outras que não foram tratadas
            throw ex;
        }

        #endregion

        #region Métodos Try

        /// <summary>
        /// Tenta acessar o banco de dados com o ID indicado.
        /// </summary>
        public static Mensagem TryGet(Guid id, out TipoCarroceriaSerpro businessObject, bool verificarHasData)
        {
            // The out value stays null when the fetch throws, and CatchGetBlock fills the returned
            // Mensagem.
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = TipoCarroceriaSerpro.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
                return resultado;
            }

            // With the check on, a fetch that found no data returns a RegistroNaoEncontrado
            // message naming the type, although businessObject is still assigned.
            if (verificarHasData && !businessObject.HasData)
            {
                resultado = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado,
                    businessObject.GetType().Name));
                return resultado;
            }

            return resultado;
        }

        public static Mensagem TryGet(Guid id, out TipoCarroceriaSerpro businessObject)
        {
            // This overload always checks HasData.
            return TryGet(id, out businessObject, true);
        }
        
        public static Mensagem TryNew(out TipoCarroceriaSerpro businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                // Creation errors go through CatchNewBlock; businessObject stays null on failure.
                businessObject = TipoCarroceriaSerpro.New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref resultado);
            }
            return resultado;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem resultado = new Mensagem();

            try
            {
                TipoCarroceriaSerpro.Delete(id);
            }
            catch (Exception ex)
            {
                // Delete errors, including a mapped DatabaseValidationException, are turned into
                // the Mensagem by CatchDeleteBlock.
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref resultado);
            }
            return resultado;
        }

        public static Mensagem TryDeleteAll()
        {
            Mensagem resultado = new Mensagem();

            try
            {
                // Same handling as TryDelete, with the Guid.Empty criterion.
                TipoCarroceriaSerpro.DeleteAll();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref resultado);
            }
            return resultado;
        }

        public static Mensagem TrySave(ref TipoCarroceriaSerpro businessObject)
        {
            Mensagem resultado = new Mensagem();

            try
            {
                // The throw is caught at once, so the message built from
                // MensagemDefeitoSF.ArgumentoNulo can include the stack trace.
                if (businessObject == null) { throw new ArgumentNullException("businessObject"); }
            }
            catch (Exception ex)
            {
                resultado = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return resultado;
            }

            try
            {
                // An invalid object is never sent to the database; the message lists the broken
                // rules, and the caller's reference is unchanged.
                if (!businessObject.IsValid)
                {
                    resultado = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido,
                        businessObject.BrokenRulesCollection.ToString()));
                    return resultado;
                }

                // ApplyEdit commits any open edit level before saving. The reference is then
                // replaced with the object Save returns, and it keeps the old object when Save
                // throws.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref resultado);
            }

            return resultado;
        }

        #endregion

        #region Critérios

        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// The only value a delete or fetch needs; DeleteAll sends Guid.Empty here.
            /// </summary>
            public Guid Id;

            public Criteria(Guid id)
            {
                this.Id = id;
            }
        }

        #endregion
    }
}
