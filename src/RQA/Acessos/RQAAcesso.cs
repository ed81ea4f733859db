/*
 * Editable business object for one access record, and a lookup list of active access names, both
 * loaded and saved through CSLA's DataPortal against stored procedures on the MELMELINConnection
 * database. RQAAcesso's static factories route New, Get and Delete to the DataPortal_ methods.
 * Each of those opens a connection, runs an Execute step and passes SQL errors to
 * CheckDataBaseRules, which rethrows them as readable validation exceptions. Field values flow
 * from a SafeDataReader into private fields in FetchObject and back out as stored-procedure
 * parameters on insert and update. The Try* helpers wrap the same factories and turn exceptions
 * into an OtimizaCoreSF.Mensagem instead of throwing. RQAAcessosListValue reads Id/Nome pairs,
 * optionally preceded by a caller-supplied first entry.
 */
#region Diretivas de Compilação

#region Geração
//
// Documento gerado pela ferramenta CsFactory. 
//

#endregion 

#endregion

#region Diretivas de Compilação

#pragma warning disable 0219 //Atribuído, mas valor nunca utilizado
#pragma warning disable 0169 //Campo privado definido, mas nunca utilizado
#pragma warning disable 1573 //Uso da tag param para auto-documentação.

#endregion

#region Namespaces

using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using PrincipalLibrary.Historicos;

#endregion

namespace SIV.Library.RQA.Acessos
{
    #region RQAAcesso

    /// <summary>
    /// Representa o objeto de negócio RQAAcesso.
    /// </summary>
    /// <remarks>
    /// Herda de <see cref="HistoricoBusinessBase{RQAAcesso}"/>.<br />
    /// Comentário de construção: RQARQA_Acessos
    /// </remarks>
    [Serializable()]
    public class RQAAcesso : HistoricoBusinessBase<RQAAcesso>
    {
        #region Atributos

		/// <summary>
		/// FetchObject writes these backing fields directly and never calls the setters, so loading
		/// from the database does not mark the object changed.
		/// </summary>
		private int _id = default(int);
		private int _prioridade = default(int);
		private int _grupo = default(int);
		private string _local = string.Empty;
		private string _endereco = string.Empty;
		private string _nome = string.Empty;
		/// <summary>
		/// New objects start active; the read-only view item starts false because it is only ever
		/// filled from a row.
		/// </summary>
		private bool _situacao = true;
		/// <summary>
		/// Each instance generates a fresh Guid, so a new object already has a distinct identity
		/// value before it is saved; a fetch overwrites it with the stored one.
		/// </summary>
		private Guid _registroId = Guid.NewGuid();

        #endregion

        #region Propriedades

        [DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        public string Local
        {
            get { return _local; }
            // All three string setters normalise the same way: null becomes empty and surrounding
            // spaces are removed before comparing. Assigning "  Sala " when the field already
            // holds "Sala" therefore raises no change and leaves IsDirty untouched.
            set
            {
                if (value == null) value = String.Empty;
                value = value.Trim();
                if (!_local.Equals(value))
                {
                    _local = value;
                    PropertyHasChanged("Local");
                }
            }
        }

        public string Endereco
        {
            get { return _endereco; }
            set
            {
                if (value == null) value = String.Empty;
                value = value.Trim();
                if (!_endereco.Equals(value))
                {
                    _endereco = value;
                    PropertyHasChanged("Endereco");
                }
            }
        }

        public string Nome
        {
            get { return _nome; }
            set
            {
                if (value == null) value = String.Empty;
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        public int Prioridade
        {
            get { return _prioridade; }
            // The value-type setters compare first, so assigning the current value again does not
            // mark the object dirty or re-run its rules.
            set
            {
                if (!_prioridade.Equals(value))
                {
                    _prioridade = value;
                    PropertyHasChanged("Prioridade");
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
                    PropertyHasChanged("Situacao");
                }
            }
        }

        public int Grupo
        {
            get { return _grupo; }
            set
            {
                if (!_grupo.Equals(value))
                {
                    _grupo = value;
                    PropertyHasChanged("Grupo");
                }
            }
        }

        /// <summary>
        /// Unlike Id, RegistroId is settable, and changing it also changes the identity value that
        /// GetIdValue reports.
        /// </summary>
        public Guid RegistroId
        {
            get { return _registroId; }
            set
            {
                if (!_registroId.Equals(value))
                {
                    _registroId = value;
                    PropertyHasChanged("RegistroId");
                }
            }
        }

		/// <summary>
		/// Returns the Guid rather than the database Id as the object's identity, so two unsaved
		/// objects that both have Id 0 still stay distinct.
		/// </summary>
		protected override object GetIdValue()
		{
			return _registroId;
		}

        #endregion

        #region Regras de Negócio

        /// <summary>
        /// Hook called after the common rules; any rule added here is registered alongside them.
        /// </summary>
        private void AddCustomRules()
        {
        }

		private void AddCommonRules()
        {
            // Prioridade and Grupo must be at least 1. An object just created, with both still 0
            // and empty strings, therefore starts with five broken rules: two minimums and three
            // required strings. Lengths are capped at 50, 255 and 50 characters.
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("Prioridade", 1));
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("Grupo", 1));
            ValidationRules.AddRule(CommonRules.StringRequired, "Local");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Local", 50));
            ValidationRules.AddRule(CommonRules.StringRequired, "Endereco");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Endereco", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 50));
        }

        /// <summary>
        /// CSLA calls this to register the validation rules; the common rules are added before the
        /// custom ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
			AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Verifica se o usuário tem permissão de leitura de RQAAcesso.
        /// </summary>
        /// <returns>
        /// true se o usuário tem permissão de leitura, false se o usuário não tem permissão de leitura.
        /// </returns>
        public static bool CanGetObject()
        {
            // Each permission check asks the current CSLA principal for a role named after the
            // class and the operation. No method in this file calls these checks.
            return Csla.ApplicationContext.User.IsInRole("RQAAcessoGet");
        }

        /// <summary>
        /// Verifica se o usuário tem permissão de inserção de RQAAcesso.
        /// </summary>
        /// <returns>
        /// true se o usuário tem permissão de inserção, false
        /// se o usuário não tem permissão de inserção.
        /// </returns>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAAcessoAdd");
        }

        /// <summary>
        /// Verifica se o usuário tem permissão de atualização de RQAAcesso.
        /// </summary>
        /// <returns>
        ///   <c>true</c> se o usuário tem permissão de atualização, false se o usuário não tem permissão de atualização.
        /// </returns>
        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAAcessoUpdate");
        }

        /// <summary>
        /// Verifica se o usuário tem permissão de remoção de RQAAcesso.
        /// </summary>
        /// <returns>
        ///   <c>true</c> se o usuário tem permissão de remoção, false se o usuário não tem permissão de remoção.
        /// </returns>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAAcessoDelete");
        }
		#endregion

        #region Construtores

        /// <summary>
        /// Construtor padrão de RQAAcesso, temporariamente declarado como <see langword="protected"/>, para impedir o uso do operador <see langword="new"/> (<b>New</b> em Visual Basic).
        /// </summary>
        /// <remarks>
        /// O objeto pode ser criado com uso do factory method estático <see cref="RQAAcesso.New()">New</see>.
        /// </remarks>
		protected RQAAcesso()
        { /* Require use of factory method */ }
		#endregion

        #region Factory Methods

        /// <summary>
        /// Cria um novo objeto RQAAcesso.
        /// </summary>
        /// <returns>O novo objeto RQAAcesso criado.</returns>
        public static RQAAcesso New()
        {
            // Runs DataPortal_Create, which only checks rules, so the returned object is new and
            // already carries its broken rules.
            return Csla.DataPortal.Create<RQAAcesso>();
        }

        /// <summary>
        /// Carrega um objeto RQAAcesso.
        /// </summary>
        /// <param name="id">O parâmetro id é do tipo int.</param>
        /// <returns>Uma referência para o objeto recuperado.</returns>
        public static RQAAcesso Get(int id)
        {
            // Goes through DataPortal_Fetch with the id wrapped in Criteria. An id with no row
            // still returns an object with default values instead of throwing.
            return Csla.DataPortal.Fetch<RQAAcesso>(new Criteria(id));
        }

        /// <summary>
        /// Apaga o objeto RQAAcesso.
        /// </summary>
        /// <param name="id">O parâmetro id é do tipo int.</param>
        public static void Delete(int id)
        {
            // Deletes by id without loading the object first; errors from the stored procedure
            // surface through CheckDataBaseRules.
            Csla.DataPortal.Delete(new Criteria(id));
        }

        #endregion 

        #region Data Access Portal
		/// <summary>
		/// RunLocal keeps creation on the calling side, since it needs no database access.
		/// </summary>
		[Csla.RunLocal]
        protected override void DataPortal_Create()
        {
			// Checking rules here is what makes a brand-new object report IsValid false until
			// Prioridade, Grupo, Local, Endereco and Nome are filled.
			ValidationRules.CheckRules();
        }

		/// <summary>
        /// Recupera um objeto do repositório de dados.
        /// </summary>
        /// <param name="criteria">
        /// O parâmetro criteria indica o objeto que deve ser recuperado.
        /// </param>
        private void DataPortal_Fetch(Criteria criteria)
        {
			// Open failures are wrapped so that a connection problem can be told apart from a
			// query or mapping error. The using block closes the connection after ExecuteFetch
			// returns or throws.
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
				this.ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {

                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_Acesso_Get";
				
				cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
					// When ReadData reports no row, no fields are loaded and the object keeps its
					// defaults. Rules are still checked, so the returned empty object shows as
					// invalid instead of looking complete.
					if (!ReadData(dr))
                    {
						ValidationRules.CheckRules();
                        return;
                    }
					
					// FetchObject runs before FetchChildren, and both read from the same reader.
					FetchObject(dr);
					FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
				// Columns are read by name, so their order in the result set does not matter.
				// SafeDataReader yields an empty string or zero for NULL columns. Any read
				// failure, such as a missing column, is rethrown as DataReaderException.
				this._id = dr.GetInt32("Id");
                this._local = dr.GetString("Local");
                this._endereco = dr.GetString("Endereco");
                this._nome = dr.GetString("Nome");
                this._prioridade = dr.GetInt32("Prioridade");
                this._situacao = dr.GetBoolean("Situacao");
                this._grupo = dr.GetInt32("Grupo");
                this._registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
			// Rules run after every load, including rows loaded through GetChild, so stored data
			// that breaks a rule (for example Prioridade 0) is reported by IsValid.
			ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
		#endregion

        #region Insert - Update - Delete methods
        /// <summary>
        /// Save calls this for a new object; the insert and the child update share one open
        /// connection.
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
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_Acesso_Add";
                this.AddInsertParameters(cm);
                try
                {
                	cm.ExecuteNonQuery();
                }
                catch(SqlException ex)
                {
            		// CheckDataBaseRules always throws, so execution reaches the @NewId read only
            		// when the procedure succeeded.
            		CheckDataBaseRules(ex);
            	}
            	// The procedure's output parameter supplies the generated key, after which Id is
            	// non-zero.
            	this._id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Local", _local);
            cm.Parameters.AddWithValue("@Endereco", _endereco);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Prioridade", _prioridade);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
            cm.Parameters.AddWithValue("@Grupo", _grupo);
            // RegistroId is sent on insert, so the stored row keeps the Guid the object was
            // created with.
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            // @NewId is declared as output-only with no value; ExecuteInsert reads it back after
            // the call.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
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
                // An existing object that has not changed skips the update procedure, while
                // UpdateChildren still runs.
                if (base.IsDirty)
                    this.ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }


        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_Acesso_Update";
                this.AddUpdateParameters(cm);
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
            // Update sends Id as the row key together with every field, so the procedure receives
            // the whole state and not only the changed fields.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Local", _local);
            cm.Parameters.AddWithValue("@Endereco", _endereco);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Prioridade", _prioridade);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
            cm.Parameters.AddWithValue("@Grupo", _grupo);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Deleting a loaded object reuses the id-based delete, so the same procedure and error
        /// mapping apply as for the static Delete.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(this._id));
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
                cm.CommandText = "RQA_Acesso_Delete";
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

        #region ChildGet - ChildInsert - ChildUpdate - ChildDelete methods
        /// <summary>
        /// Builds an object from the reader's current row without opening a connection, so the
        /// caller must already have positioned the reader. MarkOld flags the object as existing and
        /// clean, so a later save updates instead of inserting.
        /// </summary>
        internal static RQAAcesso GetChild(SafeDataReader dr)
        {
            RQAAcesso obj = new RQAAcesso();
            obj.FetchObject(dr);
            obj.MarkOld();
            return obj;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Only a changed, already stored object is deleted: an unchanged one returns at the
            // first check, and a new one returns at the second because it has no row. After the
            // delete, MarkNew lets the object be inserted again if it is saved later.
            if (!this.IsDirty)
                return;
			
			if (this.IsNew)
                return;
			
			this.ExecuteDelete(cn, new Criteria(this._id));
			MarkNew();
        }
		#endregion

        #region Save

        /// <summary>
        /// CSLA's Save returns a new instance after the data portal call, so callers must keep the
        /// returned object, as TrySave does through its ref parameter.
        /// </summary>
        public override RQAAcesso Save()
        {
            return base.Save();
        }

        #endregion

        #region DataBase Rules

        /// <summary>
        /// Esse método verifica as exceptions de regras de banco com mensagens especificas do negócio.
        /// </summary>
        /// <param name="ex">exception</param>
        private void CheckDataBaseRules(SqlException ex)
        {
        	// The error text is matched against constraint names in this order, and the first
        	// match decides the message. The three IX names report a duplicate Endereco, Nome or
        	// Prioridade. The foreign key blocks deleting an access that a parameter record still
        	// references.
        	if (ex.Message.Contains("IX_RQA_Acessos_Endereco"))
				throw new DatabaseValidationException(string.Format("O endereço '{0}' já foi informado em outro acesso no sistema.", _endereco.ToString()));
			if (ex.Message.Contains("IX_RQA_Acessos_Nome"))
				throw new DatabaseValidationException(string.Format("O nome '{0}' já foi informado em outro acesso no sistema.", _nome.ToString()));
			if (ex.Message.Contains("IX_RQA_Acessos_Prioridade"))
				throw new DatabaseValidationException(string.Format("A prioridade '{0}' já foi informada em outro acesso no sistema.", _prioridade.ToString()));
			if (ex.Message.Contains("FK_RQA_Parametros_RQA_Acessos"))
				throw new DatabaseValidationException("O Acesso não pode ser excluido pois existe registro de parâmetro vinculado a ele.");
			// SQL Server assigns error number 50000 to errors raised with a plain message text, so
			// such messages reach the caller unchanged.
			if (ex.Number == 50000)
				throw new DatabaseValidationException(ex.Message);

			// Any other SQL error propagates as is, so this method never returns normally.
			throw ex;
        }

		#endregion

        #region Helper methods

        #region TryGet

        /// <summary>
        /// Never throws for a failed load: on an exception, CatchGetBlock fills the message and
        /// businessObject stays null. With verificarHasData set, an object that loaded without
        /// data, as Get gives for an id with no row, produces a not-found message naming the type.
        /// In that case businessObject still refers to the empty object.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(int id, out RQAAcesso businessObject, bool verificarHasData)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();

            businessObject = null;

            try
            {
                businessObject = RQAAcesso.Get(id);
            }
            catch (System.Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
                return result;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                result = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return result;
            }

            return result;
        }

        /// <summary>
        /// Shorthand that always checks for data.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(int id, out RQAAcesso businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        #endregion

        #region TryNew

        /// <summary>
        /// On failure businessObject stays null and the message carries the handled exception.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryNew(out RQAAcesso businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = RQAAcesso.New();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref result);
            }

            return result;
        }

        #endregion

        #region TryDelete

        /// <summary>
        /// Returns an empty message on success; any delete failure, including mapped database-rule
        /// errors, is converted by CatchDeleteBlock.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryDelete(int id)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();

            try
            {
                RQAAcesso.Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref result);
            }

            return result;
        }

        #endregion

        #region TrySave

        /// <summary>
        /// Checks three stages, each of which can return a message: a null argument, broken rules,
        /// then the save itself. An invalid object is never sent to the database, and its message
        /// lists the broken rules. ApplyEdit commits any open edit level before Save. On success
        /// the ref argument is replaced with the instance that Save returned.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TrySave(ref RQAAcesso businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();

            try
            {
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (System.Exception ex)
            {
                result = new OtimizaCoreSF.Mensagem(
                    string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return result;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    result = new OtimizaCoreSF.Mensagem(
                        string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return result;
                }

                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (System.Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref result);
            }
            return result;
        }

        #endregion

        #endregion

        #region Criteria

        /// <summary>
        /// Serializable so the DataPortal can carry the id to the fetch and delete methods across a
        /// process boundary.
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
	}

    #endregion

    #region Class RQAAcessosListValue

    /// <summary>
    /// Representa o objeto de negócio RQAAcessosListValue.
    /// </summary>
    /// <remarks>
    /// Herda de <see cref="NameValueListBase{K, V}"/>.<br />
    /// Comentário de construção: RQARQA_Acessos
    /// </remarks>
    [Serializable()]
    public class RQAAcessosListValue : NameValueListBase<int, string>
    {
        #region Construtores

        /// <summary>
        /// Construtor padrão de RQAAcessosListValue, declarado como <see langword="private"/>, para impedir o uso do operador <see langword="new"/> (<b>New</b> em Visual Basic).
        /// </summary>
        /// <remarks>
        /// O objeto pode ser obtido com uso do factory method estático <see cref="RQAAcessosListValue.Get()">Get</see>.
        /// </remarks>
        private RQAAcessosListValue()
        { /* Require use of factory method */ }

        #endregion

		#region Factory Methods
		
		/// <summary>
        /// Obtém o objeto RQAAcessosListValue.
        /// </summary>
        /// <returns>O objeto RQAAcessosListValue recuperado.</returns>
        public static RQAAcessosListValue Get()
        {
            return Csla.DataPortal.Fetch<RQAAcessosListValue>(new FilterCriteria());
        }

        /// <summary>
        /// These overloads differ only in which FilterCriteria fields they set; the fields left
        /// unset keep the defaults declared there.
        /// </summary>
        public static RQAAcessosListValue Get(string inicial)
        {
            return Csla.DataPortal.Fetch<RQAAcessosListValue>(new FilterCriteria(inicial));
        }

        /// <param name="grupo">O parâmetro grupo é do tipo int.</param>
        public static RQAAcessosListValue Get(string inicial, int grupo)
        {
            return Csla.DataPortal.Fetch<RQAAcessosListValue>(new FilterCriteria(inicial, grupo));
        }

        /// <param name="grupo">O parâmetro grupo é do tipo int.</param>
        public static RQAAcessosListValue Get(int grupo)
        {
            return Csla.DataPortal.Fetch<RQAAcessosListValue>(new FilterCriteria(grupo));
        }
		#endregion // Factory Methods
		
		#region Data Access Portal
		
		/// <summary>
		/// Grupo 0 selects every active access, and any other value filters by group. List-changed
		/// events are suppressed while the list fills, and IsReadOnly is lifted only around the
		/// adds. For example, Get("All", 3) yields (0, "All") followed by (Id, trimmed Nome) for
		/// each active access of group 3.
		/// </summary>
		private void DataPortal_Fetch(FilterCriteria criteria)
        {
			this.RaiseListChangedEvents = false;
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			using (SqlCommand cm = cn.CreateCommand())
            {
				try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
               	}
                cm.CommandType = CommandType.StoredProcedure;
                if (criteria.Grupo == 0)
					cm.CommandText = "RQA_Acessos_GetListAtivos";
				else
				{
					cm.CommandText = "RQA_Acessos_GetListAtivosPorGrupo";
					cm.Parameters.AddWithValue("@Grupo", criteria.Grupo);
				}
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    IsReadOnly = false;
					// The optional first entry uses key 0. Get() and Get(int) leave Inicial empty
					// and so get no such entry.
					if (criteria.Inicial != string.Empty)
                		this.Add(new NameValuePair(0, criteria.Inicial.Trim()));
               		while (dr.Read())
               		{
                		this.Add(new NameValuePair(dr.GetInt32("Id"), dr.GetString("Nome").Trim()));		
            		}
                    IsReadOnly = true;
                }
            }
			this.RaiseListChangedEvents = true;
		}

		# endregion // Data Access Portal

		#region Criteria

		/// <summary>
		/// The defaults mean no extra entry and no group filter; each constructor overrides only
		/// the fields it takes.
		/// </summary>
		[Serializable()]
        private class FilterCriteria
        {
			public int Grupo = 0;
			public string Inicial = string.Empty;

			public FilterCriteria(string inicial)
			{
				Inicial = inicial;
			}

			public FilterCriteria(string inicial, int grupo)
			{
				Inicial = inicial;
				Grupo = grupo;
			}

			public FilterCriteria(int grupo)
			{
				Grupo = grupo;
			}

			public FilterCriteria()
			{
			}
        }

		#endregion // Criteria
	}
    #endregion
}
