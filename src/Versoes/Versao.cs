using System;
using System.Data;
using System.Data.SqlClient;
using System.Resources;

using Csla;
using Csla.Data;
using Csla.Validation;

using OtimizaCsla;
using OtimizaCore = OtimizaCoreSF;

namespace SIV.Library.Versoes
{
    [Serializable()]
    public class Versao : 
        
        BusinessBase<Versao>
    {

        #region Membros da Classe

        private Guid _id = Guid.NewGuid();
        [System.ComponentModel.DataObjectField(true, true)]
        public Guid Id
        {
            get { return _id; }
        }

        private String _versaoAplicacao = string.Empty;
        public String VersaoAplicacao
        {
            get { return _versaoAplicacao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_versaoAplicacao.Equals(value))
                {
                    _versaoAplicacao = value;
                    
                    PropertyHasChanged("VersaoAplicacao");
                }
            }
        }

        private SmartDate _atualizadoDataHora = new SmartDate(true);
        public System.DateTime AtualizadoDataHora
        {
            get { return _atualizadoDataHora.Date; }
            set
            {
                if (!_atualizadoDataHora.Date.Equals(value))
                {
                    _atualizadoDataHora = new SmartDate(value);
                    
                    PropertyHasChanged("AtualizadoDataHora");
                }
            }
        }
        public string AtualizadoDataHoraString
        {
            get { return _atualizadoDataHora.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_atualizadoDataHora.Equals(value))
                {
                    _atualizadoDataHora.Text = value;
                    
                    PropertyHasChanged("AtualizadoDataHoraString");
                }
            }
        }

        private String _atualizadoNomeMaquina = string.Empty;
        public String AtualizadoNomeMaquina
        {
            get { return _atualizadoNomeMaquina; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_atualizadoNomeMaquina.Equals(value))
                {
                    _atualizadoNomeMaquina = value;
                    
                    PropertyHasChanged("AtualizadoNomeMaquina");
                }
            }
        }

        private string _linkDownloadAplicacao = string.Empty;
        public string LinkDownloadAplicacao
        {
            get { return _linkDownloadAplicacao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_linkDownloadAplicacao.Equals(value))
                {
                    _linkDownloadAplicacao = value;

                    PropertyHasChanged("LinkDownloadAplicacao");
                }
            }
        }

        #endregion

        #region Conversões da class

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Regras de Negócios

        #region Regras de Validação de Campos

        private void AddCustomRules()
        {
            // adiciona as regras de negócios customizadas...
        }

        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VersaoAplicacao", 15));

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("AtualizadoNomeMaquina", 255));
        }

        protected override void AddBusinessRules()
        {
            // Adiciona as regras de negócios comuns da classe
            AddCommonRules();

            // Adiciona as outras regras de negócios da classe
            AddCustomRules();
        }
        #endregion

        #endregion

        #region Criação do Objeto

        /// <summary>
        /// Construtor.
        /// </summary>
        protected Versao()
        { /* Require use of factory methods */ }


        #endregion

        #region Métodos da Classe

        /// <summary>
        /// Cria um novo objeto.
        /// </summary>
        /// <returns>Um novo objeto Versao.</returns>
        public static Versao New()
        {
            return DataPortal.Create<Versao>();
        }

        /// <summary>
        /// Obtém um objeto existente a partir de seu identificador.
        /// </summary>
        /// <returns>Um objeto Versao existente com base no identificador informado.</returns>
        public static Versao Get(Guid id)
        {
            return DataPortal.Fetch<Versao>(new Criteria(id));
        }

        /// <summary>
        /// Exclui um objeto existente a partir de seu identificador.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Executa regras de DataPortal, tais como novas propriedades e inicialização.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            // carregue as propriedades inicializando os valores padrões de chave e lookup...

            // verifique todas as regras de negócio
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Busca os dados na base.
        /// </summary>
        /// <param name="criteria">Conjunto de parâmetros de busca que farão parte da cláusula WHERE do SELECT principal da busca na base.</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
             using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex)
                {
                   throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }

        }

        /// <summary>
        /// Executa o comando de busca dos dados.
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        /// <param name="criteria">Conjunto de parâmetros de busca que farão parte da cláusula WHERE do SELECT principal da busca na base.</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetVersao";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    if (dr.Read())
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                    {
                        // indica que os dados não foram carregados e avisa as regras de negócio
                        ValidationRules.CheckRules();
                    }
                }
            } // fin using command
        }

        /// <summary>
        /// Copia o conteúdo do registro do banco de dados para este objeto de negócio.
        /// </summary>
        /// <param name="dr">Data Reader conectado no registro do banco de dados.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _versaoAplicacao = dr.GetString("VersaoAplicacao");
                _atualizadoDataHora = dr.GetSmartDate("AtualizadoDataHora", _atualizadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _atualizadoNomeMaquina = dr.GetString("AtualizadoNomeMaquina");
                _linkDownloadAplicacao = dr.GetString("LinkDownloadAplicacao");

                // Nota: Certifique-se que quaisquer campos binários (dados de imagem, por exemplo)
                // estão sendo carregados na propriedade encapsulada da classe

            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            // verifica todas as regras de negócio
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Carrega as coleções filhas com relação a esta instância de objeto de negócio.
        /// </summary>
        /// <param name="dr">Data Reader conectado no registro do banco de dados.</param>
        private void FetchChildren(SafeDataReader dr)
        {
            // carregue os objetos ChildData que estão em Composição
        }
        #region Insert

        /// <summary>
        /// Insere os dados da instância do objeto na base de dados.
        /// </summary>
        protected override void DataPortal_Insert()
        {

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex)
                {
                   throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa o comando de inserção de informações na base de dados.
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddVersao";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException sqlEx)
                {
                    CheckDataBaseRules(sqlEx);

                }
                
                this._id = (Guid)cm.Parameters["@Id"].Value;
            } // fin using command
        }

        /// <summary>
        /// Adiciona os parâmetros correspondentes aos do Stored Procedure da base de dados.
        /// </summary>
        /// <param name="cm">SqlCommand que possui os parâmentros a serem carregados na execução no banco de dados.</param>
        private void AddInsertParameters(SqlCommand cm)
        {

            if (_versaoAplicacao.Length > 0) cm.Parameters.AddWithValue("@VersaoAplicacao", _versaoAplicacao);
            else  cm.Parameters.Add("@VersaoAplicacao", SqlDbType.VarChar, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@AtualizadoDataHora", _atualizadoDataHora.DBValue);
            if (_atualizadoNomeMaquina.Length > 0) cm.Parameters.AddWithValue("@AtualizadoNomeMaquina", _atualizadoNomeMaquina);
            else  cm.Parameters.Add("@AtualizadoNomeMaquina", SqlDbType.VarChar, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@Id", _id);

            cm.Parameters.AddWithValue("@LinkDownloadAplicacao", _linkDownloadAplicacao);
        }
        #endregion
        #region Update

        /// <summary>
        /// Atualiza o registro na base de dados.
        /// </summary>
        protected override void DataPortal_Update()
        {

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex)
                {
                  throw new DatabaseConnectionException(cn, ex);
                }

                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa o comando de atualização na base de dados.
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateVersao";

                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException sqlEx)
                {
                    CheckDataBaseRules(sqlEx);
                }
            } // fin using command
        }

        /// <summary>
        /// Adiciona os parâmetros correspondentes aos do Stored Procedure da base de dados.
        /// </summary>
        /// <param name="cm">SqlCommand que possui os parâmentros a serem carregados na execução no banco de dados.</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            if (_versaoAplicacao.Length > 0) cm.Parameters.AddWithValue("@VersaoAplicacao", _versaoAplicacao);
            else  cm.Parameters.Add("@VersaoAplicacao", SqlDbType.VarChar, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@AtualizadoDataHora", _atualizadoDataHora.DBValue);
            if (_atualizadoNomeMaquina.Length > 0) cm.Parameters.AddWithValue("@AtualizadoNomeMaquina", _atualizadoNomeMaquina);
            else  cm.Parameters.Add("@AtualizadoNomeMaquina", SqlDbType.VarChar, -1).Value = DBNull.Value;

            cm.Parameters.AddWithValue("@LinkDownloadAplicacao", _linkDownloadAplicacao);
        }

        /// <summary>
        /// Atualiza as coleções filhas com relação a esta instância de objeto de negócio.
        /// </summary>
        /// <param name="cn">Conexão com a base de dados</param>
        private void UpdateChildren(SqlConnection cn)
        {
            // atualizar todos os objetos ChildData na coleção Composição
        }
        #endregion

        #region Self Delete

        /// <summary>
        /// Exclui um objeto filho pertencente a uma coleção pai quando esta instância foi removida da coleção pai.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Exclui o registro respectivo da base com base no identificador único da instância do objeto de negócio.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
             using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex)
                {
                   throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Executa o comando de exclusão no registro da base.
        /// </summary>
        /// <param name="cn">Conexão com a base de dados</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteVersao";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException sqlEx)
                {
                    CheckDataBaseRules(sqlEx);
                }

            } // fin using command
        }

        #endregion
        #region Child Data

        /// <summary>
        /// Cria um objeto filho baseado num objeto novo.
        /// </summary>
        internal static Versao NewChild()
        {
            return Versao.New();
        }

        /// <summary>
        /// Cria um objeto filho baseado num objeto existente na base de dados.
        /// </summary>
        internal static Versao GetChild(SafeDataReader dr)
        {
            Versao child = new Versao();
            child.FetchObject(dr);
            child.MarkOld();

            return child;
        }

        /// <summary>
        /// Insere o objeto filho baseado na instância atual de negócio, quando este for um novo objeto.
        /// </summary>
        internal void InsertChild(SqlConnection cn)
        {
            ExecuteInsert(cn);
            this.MarkOld();
        }

        /// <summary>
        /// Atualiza o objeto filho baseado na instância atual de negócio, quando este existe na base.
        /// </summary>
        internal void UpdateChild(SqlConnection cn)
        {
            ExecuteUpdate(cn);
            this.MarkOld();
        }

        /// <summary>
        /// Exclui o objeto filho baseado na instância atual de negócio.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty) return;

            if (base.IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }


        #endregion
        #region Save

        /// <summary>
        /// Salva os dados da instância do objeto nas respectivas fontes de dados (SGBD)
        /// </summary>
        /// <returns>Instância atual do objeto de negócio</returns>
        public override Versao Save()
        {
            return base.Save();
        }


        #endregion

        #endregion


        #region Validação do SaveCommand

        /// <summary>
        /// Levanta exceções correspondentes a possível violação de regras testadas por triggers na base de dados.
        /// </summary>
        /// <param name="ex">Controlador das exceções levantadas na tentativa de acessar ao SGBD</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("PK_"))
            {
                throw new DatabaseValidationException(string.Format("A chave primária '{0}' já existe no sistema.", _id.ToString()));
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

        /// <summary>
        /// Salva os dados da instância do objeto na base de dados com os devidos controles de exceções
        /// </summary>
        /// <param name="businessObject">Objeto a ser salvo na base de dados</param>
        /// <returns>Mensagem com o resultado da operação</returns>
        public static OtimizaCore.Mensagem TrySave(ref Versao businessObject)
        {
            OtimizaCore.Mensagem message = new OtimizaCore.Mensagem();

            #region Argumento Nulo

            try
            {
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }

            catch (Exception ex)
            {
                message = new OtimizaCore.Mensagem(String.Format(OtimizaCore.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));

                return message;
            }

            #endregion
            #region Objeto Invalido

            try
            {
                if (!businessObject.IsValid)
                    throw new SaveObjectException(OtimizaCore.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString());
            }


            catch (SaveObjectException ex)
            {
                message = new OtimizaCore.Mensagem(String.Format(ex.Message, ex.StackTrace));

                return message;
            }

            #endregion
            #region Save

            try
            {
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                OtimizaCore.ExceptionHandlerBlock.CatchSaveBlock(ex, ref message);
            }

            #endregion

            return message;
        }

        #endregion

        #region Critérios de Busca

        /// <summary>
        /// Critério de busca pelo identificador único do registro.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// Identificador único do registro na base de dados.
            /// </summary>
            public Guid Id;

            /// <summary>
            /// Construtor do critério.
            /// </summary>
            /// <param name="id">Identificador único do registro na base de dados.</param>
            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        #endregion

    }
} //fim do namespace
