/*
 * Represents one editable record with a Guid key, Codigo and Nome, with CSLA validation, role
 * checks and persistence through the SivWin_TabelaMarcaModeloSerpro_* stored procedures. Clients
 * call the static factories or their Try* wrappers. These go through the data portal, which runs
 * the matching DataPortal_* method; each of those opens its own connection and hands it to an
 * Execute* helper that runs one procedure. The Id is generated when the object is constructed and
 * sent on insert, so a new object already has its key before saving. SQL errors from insert,
 * update and delete pass through CheckDataBaseRules. The Try* methods report exceptions in a
 * returned Mensagem instead of throwing them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla;
using Csla.Core;
using Csla.Validation;
using Csla.Data;
using OtimizaCoreSF;

namespace SIV.Library.SERPRO.Tabelas.MarcasModelosSerpro
{
    [Serializable()]
    public class MarcaModeloSerpro : BusinessBase<MarcaModeloSerpro>
    {
        #region Regras de Negócio e Validação

		#region Propriedades de Negócio

		#region Id
		/// <summary>
		/// Flags Id as the primary key for data-binding designers. It has no setter; its value
		/// comes from construction or from a fetched row.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        #endregion

        #region Codigo
        public string Codigo 
        {
            get { return _codigo; }
            // Null becomes empty and surrounding spaces are removed before the comparison. So
            // assigning "  A1 " when Codigo is already "A1" changes nothing and leaves the object
            // clean. Only a real change calls PropertyHasChanged, which marks the object dirty and
            // rechecks the Codigo rules.
            set
            {
                if (value == null)
                    value = String.Empty;

                value = value.Trim();
                if (!_codigo.Equals(value))
                {
                    _codigo = value;
                    PropertyHasChanged("Codigo");
                }
            }
        }
        #endregion

        #region Nome
        public string Nome 
        {
            get { return _nome; }
            // Uses the same normalization as Codigo: null becomes empty and the value is trimmed.
            // Only a different value marks the object dirty and rechecks the Nome rules.
            set
            {
                if (value == null)
                    value = String.Empty;

                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }
        #endregion

        #region GetIdValue
        /// <summary>
        /// CSLA uses this value for equality and hashing, so two instances with the same Id compare
        /// as equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

		#endregion

		#region Customização de Regras de Validação

		/// <summary>
        /// Método para incluir regras de negócios complexas.
        /// </summary>
        private void AddCustomRules()
        {
        }
        #endregion
 
		#region Inclusão das Regras de Validação

		/// <summary>
        /// Método que contem as regras de negócios e validação
        /// </summary>
        private void AddCommonRules()
        {
			// A value made only of spaces is trimmed to empty by the setter, so it fails
			// StringRequired. Codigo's limit of 10 characters and Nome's limit of 255 apply after
			// trimming.
			ValidationRules.AddRule(CommonRules.StringRequired, "Codigo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Codigo", 10));
			ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 255));
        }
        /// <summary>
        /// Inclusão das regras de negócios e validação.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The common rules are added before the custom ones; the custom method adds none.
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Autorizações

        /// <summary>
        /// Verifica se o usuário atual tem autorização para recuperar este objeto.
        /// </summary>
        /// <returns>true se o usuário pode recuperar, falso se não pode.</returns>
        public static bool CanGetObject()
        {
            // Each Can* check asks the current CSLA user principal for a fixed role name. This
            // class never calls these checks itself.
            return ApplicationContext.User.IsInRole("MarcaModeloSerproGet");
        }

        /// <summary>
        /// Verifica se o usuário atual tem autorização para inserir este objeto.
        /// </summary>
        /// <returns>true se o usuário pode inserir, falso se não pode</returns>
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("MarcaModeloSerproAdd");
        }

        /// <summary>
        /// Verifica se o usuário atual tem autorização para editar este objeto.
        /// </summary>
        /// <returns>true se o usuário pode editar, falso se não pode</returns>
        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("MarcaModeloSerproUpdate");
        }

        /// <summary>
        /// Verifica se o usuário atual tem autorização para apagar este objeto.
        /// </summary>
        /// <returns>true se o usuário pode apagar, falso se não pode</returns>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("MarcaModeloSerproDelete");
        }

        #endregion

        #region Construtor Protegido

        /// <summary>
        /// Construtor protected
        /// </summary>
        protected MarcaModeloSerpro() { }

        #endregion
 
        #endregion

		#region Declaração de Variáveis

		/// <summary>
		/// A fresh Guid per construction gives each new object its own key before it is ever saved;
		/// a fetch overwrites it with the stored Id.
		/// </summary>
		private Guid _id = Guid.NewGuid();
		private string _codigo = string.Empty;
		private string _nome = string.Empty;
		#endregion

		#region Métodos Factory

        /// <summary>
        /// Cria um novo objeto.
        /// </summary>
        public static MarcaModeloSerpro New()
        {
            // The data portal constructs the object and runs DataPortal_Create. The result is new,
            // with a generated Id and empty Codigo and Nome, so it starts out invalid.
            return DataPortal.Create<MarcaModeloSerpro>();
        }

        /// <summary>
        /// Recupera uma cópia do objeto.
        /// </summary>
        /// <param name="id">Valor da chave primária do objeto a
        /// ser recuperado.</param>
        public static MarcaModeloSerpro Get(Guid id)
        {
            // The data portal passes this Id, wrapped in Criteria, to DataPortal_Fetch.
            return DataPortal.Fetch<MarcaModeloSerpro>(new Criteria(id));
        }

        /// <summary>
        /// Exclui um objeto existente.
        /// </summary>
        /// <param name="id">Valor da chave primária do objeto
        /// a ser excluído.</param>
        public static void Delete(Guid id)
        {
            // Runs DataPortal_Delete with this Id without loading the object first.
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Exclui todos os objetos existentes.
        /// </summary>
        public static void DeleteAll()
        {
            DataPortal.Delete(new Criteria(Guid.Empty));
        }
		
		#endregion

		#region Portal de Acesso a Dados (Server-Side)

		#region DataPortal_Create
		
        /// <summary>
        /// RunLocal keeps creation on the client, since it needs no database access.
        /// </summary>
        [RunLocal()]
		protected override void DataPortal_Create()
        {
			// Checking the rules at once marks the empty required fields as broken, so IsValid
			// stays false until both Codigo and Nome are filled.
			ValidationRules.CheckRules();
        }
		#endregion

		#region DataPortal_Fetch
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

				// The using block closes the connection once ExecuteFetch returns or throws.
				ExecuteFetch(cn, criteria);
            }
        }

		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaMarcaModeloSerpro_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, no fields are loaded. The object keeps its
                    // generated Id and empty strings, and only the rules are rechecked, which then
                    // report Codigo and Nome as broken.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }

                    // Fields are read from the reader's current row, then FetchChildren runs; it
                    // has no body.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

		private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Any reader failure, such as a missing column, is rethrown as
                // DataReaderException.
                _id = dr.GetGuid("Id");
                _codigo = dr.GetString("Codigo");
                _nome = dr.GetString("Nome");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Rules are rechecked after loading, so broken rules reflect the stored values; for
            // example, a stored Nome longer than 255 characters shows up as broken.
            ValidationRules.CheckRules();
        }

		private void FetchChildren(SafeDataReader dr)
        {
        }
		#endregion

		#region DataPortal_Insert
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

                // UpdateChildren runs after the parent row is inserted, on the same open
                // connection; it has no body.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            } 
        }
		
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SivWin_TabelaMarcaModeloSerpro_Add";
				AddInsertParameters(cm);

                try
                {
                    // Any SqlException is passed to CheckDataBaseRules, which always throws, so a
                    // failed insert never returns normally.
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
			// @Id carries the Guid generated at construction, so the key is chosen on the client
			// side.
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Codigo", _codigo);
			cm.Parameters.AddWithValue("@Nome", _nome);
		}
		#endregion

		#region DataPortal_Update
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

				// An unchanged object skips the update procedure, but UpdateChildren still runs.
				if (this.IsDirty)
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
				cm.CommandText = "SivWin_TabelaMarcaModeloSerpro_Update";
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
		#endregion

		#region DataPortal_DeleteSelf
		protected override void DataPortal_DeleteSelf()
        {
			// Saving an object marked for deletion reuses the criteria-based delete, passing this
			// object's own Id.
			DataPortal_Delete(new Criteria(_id));
        }
		#endregion

		#region DataPortal_Delete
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
				cm.CommandText = "SivWin_TabelaMarcaModeloSerpro_Delete";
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

		#region GetChild
		/// <summary>
		/// Builds an object from a reader row that the caller has already positioned. MarkOld flags
		/// it as existing and clean, so saving it later runs an update rather than an insert.
		/// </summary>
		internal static MarcaModeloSerpro GetChild(SafeDataReader dr)
        {
            MarcaModeloSerpro child = new MarcaModeloSerpro();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }
		#endregion

		#region DeleteChild

		internal void DeleteChild(SqlConnection cn)
        {
            // Only an object that is dirty and not new runs the delete, on the caller's
            // connection. MarkNew then flags it as new again, so a later save would insert it.
            if (!this.IsDirty)
            {
                return;
            }

            if (this.IsNew)
            {
                return;
            }

            this.ExecuteDelete(cn, new Criteria(this._id));
            MarkNew();
        }
		#endregion

		#endregion

		#region ExceptionHandler

		#region Save

        public override MarcaModeloSerpro Save()
        {
            // Defers entirely to the base Save. That runs DataPortal_Insert, DataPortal_Update or
            // DataPortal_DeleteSelf depending on whether the object is new, dirty or marked for
            // deletion.
            return base.Save();
        }
		#endregion

        private void CheckDataBaseRules(SqlException ex)
        {
            // A violation of FK_TabelaMarcasModelosSerpro_CaracteristicasSerpro is detected by
            // that name appearing in the message text. It is turned into a validation error with
            // the predefined message.
            if (ex.Message.Contains("FK_TabelaMarcasModelosSerpro_CaracteristicasSerpro"))
            {
                throw new DatabaseValidationException(MensagemRestricao.FK_TabelaMarcasModelosSerpro_CaracteristicasSerpro);
            }
            else if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            // Any other SQL error is rethrown.
            throw ex;
        }

        /// <summary>    
        /// Método Get com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryGet(Guid id, out MarcaModeloSerpro businessObject, bool verificarHasData)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = MarcaModeloSerpro.Get(id);
            }
            catch (Exception ex)
            {
                // On failure the handler fills ret and businessObject stays null.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
                return ret;
            }

            // When verificarHasData is set and HasData is false, a not-found message naming the
            // type is returned. The fetched object is still handed back in businessObject, not
            // null.
            if (verificarHasData && !businessObject.HasData)
            {
                ret = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return ret;
            }

            return ret;
        }

        /// <summary>    
        /// Método Get com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryGet(Guid id, out MarcaModeloSerpro businessObject)
        {
            // The two-argument form always asks for the HasData check.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>    
        /// Método New com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryNew(out MarcaModeloSerpro businessObject)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = MarcaModeloSerpro.New();
            }
            catch (Exception ex)
            {
                // On failure the handler fills ret and businessObject stays null.
                ExceptionHandlerBlock.CatchNewBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>    
        /// Método Delete com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem ret = new Mensagem();
            try
            {
                MarcaModeloSerpro.Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>    
        /// Método DeleteAll com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryDeleteAll()
        {
            Mensagem ret = new Mensagem();
            try
            {
                MarcaModeloSerpro.DeleteAll();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>    
        /// Método Save com tratamento de exceções.    
        /// </summary>
        public static Mensagem TrySave(ref MarcaModeloSerpro businessObject)
        {
            Mensagem ret = new Mensagem();
            try
            {
                // A null argument is not thrown to the caller; it is reported as a message
                // containing the exception's stack trace.
                if (businessObject == null)
                    throw new System.ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                ret = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return ret;
            }

            try
            {
                // Broken rules stop the save before any database call and are returned as text in
                // the message.
                if (!businessObject.IsValid)
                {
                    ret = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return ret;
                }

                // ApplyEdit commits any open edit level before saving. Save's result replaces the
                // caller's reference. If Save throws, the handler fills ret and the reference is
                // left unchanged.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref ret);
            }
            return ret;
        }        
		#endregion 

        #region Critérios
        /// <summary>
        /// Serializable because the criteria crosses the data portal. Id is the only value that
        /// fetch and delete use.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                this.Id = id;
            }
        }
        #endregion
    }
}
