using System;
using OtimizaCsla;
using PrincipalLibrary.Historicos;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using OtimizaCoreSF;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIV.Library.RQA.ClientesSoldarel
{
    /// <summary>
    /// Esta é a classe-base do negócio. Esta classe está preparada para guardar objetos para serem usados em funções de maneira reflexiva.
    /// </summary>
    /// <remarks>
    /// Sem enumeradores.
    /// </remarks>
    [Serializable]
    public class RQAClienteSoldarel : HistoricoBusinessBase<RQAClienteSoldarel>
    {
        #region Attributes and Properties

        private string _nomeIdentificacaoRapida = String.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public string NomeIdentificacaoRapida
        {
            get { return _nomeIdentificacaoRapida; }
        }

        private string _nome = String.Empty;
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

        private bool _ativo;
        public bool Ativo
        {
            get { return _ativo; }
            set
            {
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        private Guid _registroId = Guid.NewGuid();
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

        #endregion //Attributes and Properties

        #region Business Methods

        /// <summary>
        /// Returns a Guid value containing the identity value of the <see cref="RQAClienteSoldarel" /> object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }

        #region Validation Rules

        /// <summary>
        /// Rules to be added when other rules are added in this class.
        /// </summary>
        private void AddCustomRules()
        {
        }


        /// <summary>
        /// Validation rules common to all Business objetcs.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeIdentificacaoRapida");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeIdentificacaoRapida", 20));

            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 255));
        }
        #endregion //Validation Rules

        /// <summary>
        /// Override this method to allow for system and user
        /// defined BusinessRule additions.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Specifies if the user has access to get BOs of this type.
        /// </summary>
        /// <returns>True if the user can get BOs of this type.</returns>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAClienteSoldarelGet");
        }

        /// <summary>
        /// Specifies if the user has access to create new BOs of this type.
        /// </summary>
        /// <returns>True if the user can create BOs of this type.</returns>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAClienteSoldarelAdd");
        }

        /// <summary>
        /// Specifies if the user has access to change BOs of this type.
        /// </summary>
        /// <returns>True if the user can change BOs of this type.</returns>
        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAClienteSoldarelUpdate");
        }

        /// <summary>
        /// Specifies if the user has access to remove BOs of this type.
        /// </summary>
        /// <returns>True if the user can remove BOs of this type.</returns>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAClienteSoldarelDelete");
        }

        #endregion // Business Methods

        #region Factory Methods

        /// <summary>
        /// A protected constructor to prevent direct creation of the object.
        /// </summary>
        protected RQAClienteSoldarel() { }

        /// <summary>
        /// Create a new object of the type <see cref="RQAClienteSoldarel" />.
        /// </summary>
        /// <returns>A new object of the type <see cref="RQAClienteSoldarel" />.</returns>
        public static RQAClienteSoldarel New(string nomeIdentificacaoRapida)
        {
            return DataPortal.Create<RQAClienteSoldarel>(new Criteria(nomeIdentificacaoRapida));
        }

        /// <summary>
        /// Create an object of the type <see cref="RQAClienteSoldarel" />, that already exists in data base.
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">The identifier parameters.</param>
        /// <returns>An object of the type <see cref="RQAClienteSoldarel" />.</returns>
        public static RQAClienteSoldarel Get(string nomeIdentificacaoRapida)
        {
            return DataPortal.Fetch<RQAClienteSoldarel>(new Criteria(nomeIdentificacaoRapida));
        }

        /// <summary>
        /// Executes a 'Delete from table' tsql instruction in the database of th object. After that, this object will be null.
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">The identifier</param>
        public static void Delete(string nomeIdentificacaoRapida)
        {
            DataPortal.Delete(new Criteria(nomeIdentificacaoRapida));
        }

        /// <summary>
        /// Called when a new object is created.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(Criteria criteria)
        {
            this._nomeIdentificacaoRapida = criteria.NomeIdentificacaoRapida;

            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Called by Csla framework when an object is retrieved. Don't call this method.
        /// </summary>
        /// <param name="criteria">The criteria of the fetch method.</param>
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

        /// <summary>
        /// Load values in the properties of the object. 
        /// </summary>
        /// <param name="cn">A <see cref="SqlConnection" /> to use.</param>
        /// <param name="criteria">A <see cref="Criteria" /> to fetch the object.</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_ClientesSoldarel_Get";
                cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", criteria.NomeIdentificacaoRapida);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    if(!base.ReadData(dr)) 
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
        /// Load properties that are based in columns of the table of the database.
        /// </summary>
        /// <param name="dr">A <see cref="SafeDataReader" /> to being used</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                _nome = dr.GetString("Nome");
                _ativo = dr.GetBoolean("Ativo");
                _registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Load properties and list properties (in memory) that are based in childrens of the table of the database.
        /// </summary>
        /// <param name="dr">A <see cref="SafeDataReader" /> to being used.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion //Factory Methods

        #region Data Access - Insert
        /// <summary> This method is called 
        /// when a new object is being saved.
        /// </summary>
        /// <remarks>
        /// It can be overloaded to provide <see cref="RQAClienteSoldarel" /> insertion behavior.
        /// </remarks>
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

        /// <summary>
        /// Add all properties that are going to be added to the database.
        /// </summary>
        /// <param name="cn">A SqlConnection.</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_ClientesSoldarel_Add";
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

        /// <summary>
        /// Add the properties that will be parameters of the procedure in the database who will execute the AddInsert.
        /// </summary>
        /// <param name="cm">A SqlCommand to add the parameters.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", _nomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
             
        }
        #endregion //Data Access - Insert

        #region Data Access - Update

        /// <summary>
        /// Called by Csla framework when the object is changed and need to update the database.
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

                //Caso o objeto tenha sido alterado irá persisti-lo ao banco de dados
                if (this.IsDirty) { ExecuteUpdate(cn); }

                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Update in database all the properties that had changed.
        /// </summary>
        /// <param name="cn">A <see cref="SqlConnection" /> to use</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_ClientesSoldarel_Update";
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
        /// Add the properties that will be parameters of the procedure in the database who will execute the AddUpdate.
        /// </summary>
        /// <param name="cm">A <see cref="SqlCommand" /> to use</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", _nomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);

        }

        #endregion //Data Access - Update

        #region Childs - Update

        /// <summary>
        /// Update the object with the children too.
        /// </summary>
        /// <param name="cn">A <see cref="SqlConnection" /> to use</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion //Childs - Update

        #region Data Access - Delete

        /// <summary>
        /// Executes a Delete of the object in the data base.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_nomeIdentificacaoRapida));
        }
        #endregion //Data Access - Delete

        #region Data Access DataPortal_Delete Method

        /// <summary>
        /// Executes a DataPortal_Delete command in the database.
        /// </summary>
        /// <param name="criteria">The primary key parameters of the object</param>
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


        /// <summary>
        /// Executes the delete statement in the database.
        /// </summary>
        /// <param name="cn">A SqlConnection.</param>
        /// <param name="criteria">Primary Key parameters.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_ClientesSoldarel_Delete";
                cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", criteria.NomeIdentificacaoRapida);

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
        #endregion //Data Access DataPortal_Delete Method

        #region Data Access Common Methods

        /// <summary>
        /// Loads this object directly from a <see cref="SafeDataReader" />.
        /// </summary>
        /// <param name="dr">SafeDataReader to load from.</param>
        internal static RQAClienteSoldarel GetChild(SafeDataReader dr)
        {
            RQAClienteSoldarel newObj = new RQAClienteSoldarel();
            newObj.FetchObject(dr);
            newObj.MarkOld();
            return newObj;
        }

        /// <summary>
        /// Deletes the object directly from the database using an existing <see cref="SqlConnection" />.
        /// </summary>
        /// <param name="cn">Connection to use.</param>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty)
                return;

            if (this.IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_nomeIdentificacaoRapida));

            this.MarkNew();
        }
        #endregion //Data Access Common Methods

        #region Save object

        /// <summary>
        /// Saves the object to the database.
        /// </summary>
        public override RQAClienteSoldarel Save()
        {
            return base.Save();
        }

        #endregion //Save object

        #region Tratamento de Regra de Banco de Dados

        /// <summary>
        /// Verifica se uma exceção é de uma regra de banco de dados, caso sim, transforma em uma ruleexception para serem tratadas no client or server-side.
        /// </summary>
        /// <param name="ex">No parameter needed</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
                throw new Csla.DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        #endregion //Tratamento de Regra de Banco de Dados

        #region TryGet

        /// <summary>
        /// Tenta obter o objeto com os critérios informado, e não retorna uma exceção caso algo de errado ocorra.
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">The identifier parameters.</param>
        /// <param name="businessObject">Objeto obtido no banco de dados.</param>
        /// <param name="verificarHasData">Verifica se o objeto é informado como novo e retorna uma mensagem caso não exista dados no banco.</param>
        /// <returns>Mensagem que será gerada e pode se tornar uma exceção caso seja um erro crítico.</returns>
        public static Mensagem TryGet(string nomeIdentificacaoRapida, out RQAClienteSoldarel businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = RQAClienteSoldarel.Get(nomeIdentificacaoRapida);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }

            return mensagem;
        }

        /// <summary>
        /// Tenta obter o objeto com os critérios informado, e não retorna uma exceção caso algo de errado ocorra.
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">The identifier parameters.</param>
        /// <param name="businessObject">Objeto obtido no banco de dados.</param>
        /// <returns>Mensagem que será gerada e pode se tornar uma exceção caso seja um erro crítico.</returns>
        public static Mensagem TryGet(string nomeIdentificacaoRapida, out RQAClienteSoldarel businessObject)
        {
            return TryGet(nomeIdentificacaoRapida, out businessObject, true);
        }

        #endregion //TryGet

        #region TryNew

        /// <summary>
        /// Tenta criar um objeto, e não retorna uma exceção caso algo de errado ocorra.
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">The identifier parameters.</param>
        /// <param name="businessObject">Objeto obtido no banco de dados.</param>
        /// <returns>Mensagem que será gerada e pode se tornar uma exceção caso seja um erro crítico.</returns>
        public static Mensagem TryNew(string nomeIdentificacaoRapida, out RQAClienteSoldarel businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RQAClienteSoldarel.New(nomeIdentificacaoRapida);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion //TryNew

        #region TryDelete

        /// <summary>
        /// Tenta apagar o objeto do banco de dados, e não retorna uma exceção caso algo de errado ocorra.
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">The identifier parameters.</param>
        /// <returns>Mensagem que será gerada e pode se tornar uma exceção caso seja um erro crítico.</returns>
        public static Mensagem TryDelete(string nomeIdentificacaoRapida)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                RQAClienteSoldarel.Delete(nomeIdentificacaoRapida);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion //TryDelete

        #region TrySave

        /// <summary>
        /// Tenta salvar o objeto no banco de dados, e não retorna uma exceção caso algo de errado ocorra.
        /// </summary>
        /// <param name="businessObject">The business object that will be saved.</param>
        /// <returns>Mensagem que será gerada e pode se tornar uma exceção caso seja um erro crítico.</returns>
        public static Mensagem TrySave(ref RQAClienteSoldarel businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                if (businessObject == null)
                {
                    throw new System.ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion //TrySave

        #region Criteria
        /// <summary>
        /// Criteria.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            /// <summary>
            /// The identifier of the object.
            /// </summary>
            public string NomeIdentificacaoRapida;

            /// <summary>
            /// Initializes a new instance of the <see cref="Criteria"/> class.
            /// </summary>
            /// <param name="nomeIdentificacaoRapida">The identifier.</param>
            public Criteria(string nomeIdentificacaoRapida)
            {
                this.NomeIdentificacaoRapida = nomeIdentificacaoRapida;
            }
        }
        #endregion //Criteria
    }
}
