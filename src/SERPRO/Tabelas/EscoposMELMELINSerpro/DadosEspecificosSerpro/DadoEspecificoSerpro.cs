#region Using Diretivas

using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;
using System;
using System.ComponentModel;
using System.Data.SqlClient;

#endregion Using Diretivas

namespace SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro.DadosEspecificosSerpro
{
    /// <summary>
    /// Business object type representing DadoEspecificoSerpro.
    /// (generated).
    /// </summary>
    [Serializable()]
    public class DadoEspecificoSerpro : BusinessBase<DadoEspecificoSerpro>
    {
        #region Business Methods

        private Guid _id = Guid.NewGuid();

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private long _codigo;

        public long Codigo
        {
            get { return _codigo; }
            set
            {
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
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        private string _descricao = string.Empty;

        public string Descricao
        {
            get { return _descricao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion Business Methods

        #region Validation Rules

        /// <summary>
        /// Adds the custom validation rules.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Adds the common validation rules.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Nome", 255));

            ValidationRules.AddRule(CommonRules.StringMaxLength,
              new CommonRules.MaxLengthRuleArgs("Descricao", 255));
        }

        /// <summary>
        /// Adds the object validation rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion Validation Rules

        #region Authorization Rules

        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("DadosAdicionaisGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("DadosAdicionaisAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("DadosAdicionaisUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("DadosAdicionaisDelete");
        }

        #endregion Authorization Rules

        #region Construtor

        /// <summary>
        /// Construtor protegido força a utilização de metodos Factory
        /// </summary>
        protected DadoEspecificoSerpro()
        {
            /* Force use of Factory Methods */
        }

        #endregion Construtor

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="DadoEspecificoSerpro"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="DadoEspecificoSerpro"/> object.</returns>
        public static DadoEspecificoSerpro New()
        {
            return Csla.DataPortal.Create<DadoEspecificoSerpro>();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="DadoEspecificoSerpro"/> object, based on given parameters.
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns>A reference to the fetched <see cref="DadoEspecificoSerpro"/> object.</returns>
        public static DadoEspecificoSerpro Get(Guid id)
        {
            return DataPortal.Fetch<DadoEspecificoSerpro>(new Criteria(id));
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="DadoEspecificoSerpro"/> object, based on given parameters.
        /// </summary>
        /// <param name="id">Id</param>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion Factory Methods

        #region DataPortal hooks

        /// <summary>
        /// Chamado pelo construtor Factory New().
        /// Usado para inicializar novas instâncias da classe DadoEspecificoSerpro.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Chamado pelo método factory Get().
        /// Carrega um objeto DadoEspecificoSerpro a partir do Banco de dados.
        /// </summary>
        /// <param name="criteria">Critério de filtro.</param>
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
        /// Método auxiliar da execução do Fetch para suportar as chamadas remotas.
        /// Método declarado para isolar a execução do Fetch após a abertura da Conexão.
        /// </summary>
        /// <param name="cn">Conexão a ser utilizada na execução do Fetch.</param>
        /// <param name="criteria">Chave primaria para recuperar os dados do Banco de dados</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaDadoEspecificoSerpro_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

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

        /// <summary>
        /// Chamado ao recuperar as informações do banco de dados.
        /// Método usado para carregar os valores dos campos da classe.
        /// </summary>
        /// <param name="dr">Datareader que contem as informações do Banco de dados.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                //Carrega o ID
                _id = dr.GetGuid("Id");
                _codigo = dr.GetInt64("Codigo");
                _nome = dr.GetString("Nome");
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Chamado ao recuperar as informações do banco de dados.
        /// Método usado para carregar lsitas de valores a partir do banco de dados.
        /// </summary>
        /// <param name="dr">Datareader que contem as informações do Banco de dados.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Chamado pelo método factory Save().
        /// Persiste um objeto DadoEspecificoSerpro no banco de dados.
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

        /// <summary>
        /// Método auxiliar da execução das modificações no banco de dados.
        /// Método declarado para isolar a execução do Insert após a abertura da Conexão.
        /// </summary>
        /// <param name="cn">Conexão a ser utilizada na execução da modificação.</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaDadoEspecificoSerpro_Add";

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
        /// Método auxiliar da execução das modificações no banco de dados.
        /// Modifica os valores dos parametros Sql que são usamos para insetir os valores dentro do banco de dados.
        /// </summary>
        /// <param name="cm">Comando Sql a ser utilizado para recuperar os valores dos parametros.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Nome", _nome);

            if (_descricao.Length > 0)
            {
                cm.Parameters.AddWithValue("@Descricao", _descricao);
            }
            else
            {
                cm.Parameters.Add("@Descricao", System.Data.SqlDbType.VarChar, -1).Value = DBNull.Value;
            }
           
        }

        /// <summary>
        /// Chamado pelo método factory Save().
        /// Parcialmente atualiza um objeto DadoEspecificoSerpro no banco de dados.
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

                if (this.IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Método auxiliar da execução das modificações no banco de dados.
        /// Método declarado para isolar a execução do Update após a abertura da Conexão.
        /// </summary>
        /// <param name="cn">Conexão a ser utilizada na execução da modificação.</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaDadoEspecificoSerpro_Update";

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
        /// Método auxiliar da execução das modificações no banco de dados.
        /// Modifica os valores dos parametros Sql que são usamos para atualizar os valores dentro do banco de dados.
        /// </summary>
        /// <param name="cm">Comando Sql a ser utilizado para recuperar os valores dos parametros.</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Nome", _nome);

            if (_descricao.Length > 0)
            {
                cm.Parameters.AddWithValue("@Descricao", _descricao);
            }
            else
            {
                cm.Parameters.Add("@Descricao", System.Data.SqlDbType.VarChar, -1).Value = DBNull.Value;
            }
        }

        /// <summary>
        /// Método auxiliar da execução das modificações no banco de dados.
        /// Modifica os valores das listas de valores associadas.
        /// </summary>
        /// <param name="cn">Conexão a ser utilizada na execução da modificação.</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Executa o Delete dentro do banco de dados.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Chamado pelo método factory Save().
        /// Remove um objeto DadoEspecificoSerpro no banco de dados.
        /// </summary>
        /// <param name="criteria">Chave primaria que servirá como filtro de exclusão.</param>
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
        /// Método auxiliar da execução das modificações no banco de dados.
        /// Método declarado para isolar a execução do Delete após a abertura da Conexão.
        /// </summary>
        /// <param name="cn">Conexão a ser utilizada na execução da modificação.</param>
        /// <param name="criteria">Chave primaria que servirá como filtro de exclusão.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaDadoEspecificoSerpro_Delete";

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

        #endregion DataPortal hooks

        #region Criteria

        /// <summary>
        /// Objeto Critiero que será utilizado nos metodos de busca do DataPortal.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            /// <summary>
            /// Construtor da classe.
            /// </summary>
            /// <param name="id">id do registro a ser recuperado</param>
            public Criteria(Guid id)
            {
                this.Id = id;
            }
        }

        #endregion Criteria

        #region Common Methods

        internal static DadoEspecificoSerpro GetChild(SafeDataReader dr)
        {
            DadoEspecificoSerpro ItemChild = new DadoEspecificoSerpro();
            ItemChild.FetchObject(dr);
            ItemChild.MarkOld();
            return ItemChild;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty)
                return;
            if (this.IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));
            this.MarkNew();
        }

        /// <summary>
        /// Faz override do método Save padrão, com o intuito de retornar o objeto do tipo descendente;
        /// </summary>
        /// <returns></returns>
        public override DadoEspecificoSerpro Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Handles all cases of SQlException.
        /// See http://msdn.microsoft.com/en-us/library/cc645611.aspx for a detailed explanation.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
  
                if (ex.Message.Contains("FK_TabelaDadosEspecificosSerpro_DadosEspecificosSerpro"))
                {
                    throw new DatabaseValidationException(MensagemRestricao.FK_TabelaDadosEspecificosSerpro_DadosEspecificosSerpro);
                }
                else if (ex.Number == 50000)
                {
                    throw new DatabaseValidationException(ex.Message);
                }
                else
                {
                    throw ex;
                }
           
        }

        #endregion Common Methods

        #region Try

        /// <summary>
        /// Traduz os erros relacionados à regras de negócio.
        /// Retorna objetos culture sensitive.
        /// </summary>
        public static Mensagem TryGet(Guid id,
                                      out DadoEspecificoSerpro businessObject,
                                      bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref mensagem);
                return mensagem;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }

            return mensagem;
        }

        /// <summary>
        /// Traduz os erros relacionados à regras de negócio.
        /// Retorna objetos culture sensitive.
        /// </summary>
        public static Mensagem TryGet(Guid id,
                                      out DadoEspecificoSerpro businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Traduz os erros relacionados à regras de negócio.
        /// Retorna objetos culture sensitive.
        /// </summary>
        public static Mensagem TryNew(out DadoEspecificoSerpro businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = New();
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchNewBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                Delete(id);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TrySave(ref DadoEspecificoSerpro businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception exception)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, exception.StackTrace));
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
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchSaveBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        #endregion Try
    }
}
