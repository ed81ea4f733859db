using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.CombustiveisSerpro {
    /// <summary>
    /// Combustivel é um singleton de leitura/gravação (read-write).<br/>
    /// Esse é um business object gerado por CSLA.NET Object Generator.
    /// </summary>
    [Serializable]
    public partial class CombustivelSerpro : BusinessBase<CombustivelSerpro> {
        #region Property

        /// <summary>
        ///  Id
        /// </summary>
        /// <value>É do tipo Guid (globally-unique identifier).</value>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id {
            get {
                return this._id;
            }
        }


        /// <summary>
        /// Codigo
        /// </summary>
        /// <value>Codigo do combustível que trafega em XML. Exemplo: "AA" para combustivel "A" etc.</value>
        public string Codigo {
            get {
                return _codigo;
            }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                value = value.Trim();
                if (_codigo.Equals(value) == false) {
                    _codigo = value;
                    PropertyHasChanged("Codigo");
                }
            }
        }



        /// <summary>
        /// Nome
        /// </summary>
        /// <value>Nome da tabela de combustível, como por exemplo "ÁLCOOL", "ÓLEO DIESEL" etc...</value>
        public string Nome {
            get {
                return _nome;
            }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                value = value.Trim();
                if (_nome.Equals(value) == false) {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }



        protected override object GetIdValue() {
            return _id;
        }

        #endregion

        #region Validation Rules

        private void AddCustomRules() {
            // foco para regras customizadas
        }

        private void AddCommonRules() {

            ValidationRules.AddRule(CommonRules.StringRequired, "Codigo");

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Codigo", 10));

            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 255));


        }

        protected override void AddBusinessRules() {

            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Determina se o usuário que está logado no sistema tem acesso a trazer os dados.
        /// </summary>
        public static bool CanGetObject() {
            return ApplicationContext.User.IsInRole("CombustivelSerproGet");
        }

        /// <summary>
        /// Determina se o usuário que está logado no sistema tem acesso a gravar os dados.
        /// </summary>
        public static bool CanAddObject() {
            return ApplicationContext.User.IsInRole("CombustivelSerproAdd");
        }

        /// <summary>
        /// Determina se o usuário que está logado no sistema tem acesso a alterar os dados.
        /// </summary>
        public static bool CanUpdateObject() {
            return ApplicationContext.User.IsInRole("CombustivelSerproUpdate");
        }

        /// <summary>
        /// Determina se o usuário que está logado no sistema tem acesso a deletar os dados.
        /// </summary>
        public static bool CanDeleteObject() {
            return ApplicationContext.User.IsInRole("CombustivelSerproDelete");
        }

        #endregion

        #region Variáveis Locais

        private Guid _id = Guid.NewGuid();
        private string _codigo = string.Empty;
        private string _nome = string.Empty;

        #endregion

        #region Construtor Private/Protected

        /// <summary>
        /// Construtor protected para impedir que seja instanciado esse objeto sem o base.
        /// </summary>
        protected CombustivelSerpro() { /* require use of factory method */ }

        #endregion

        #region Factory Methods




        /// <summary>
        /// Cria um novo objeto do tipo <see cref="Combustivel"/>.
        /// </summary>
        /// <returns>Um novo objeto <see cref="Combustivel"/> que foi criado.</returns>
        public static CombustivelSerpro New() {
            return DataPortal.Create<CombustivelSerpro>();
        }



        /// <summary>
        /// Informado o id, chama o DataPortal para retornar o objeto preenchido.<br/>
        /// Caso o objeto não seja encontrado, retorna uma exceção do tipo <see cref="DataPortalException"/>.
        /// </summary>
        /// <param name="id">Id do objeto a ser recuperado</param>
        /// <returns>Um objeto do tipo <see cref="Combustivel"/> preenchido <see cref="DataPortal"/>.</returns>
        public static CombustivelSerpro Get(Guid id) {
            return DataPortal.Fetch<CombustivelSerpro>(new Criteria(id));
        }



        /// <summary>
        /// Deleta <see cref="Combustivel"/> a partir do Id informado
        /// </summary>
        /// <param name="id">Valor do Id que será deletado</param>
        public static void Delete(Guid id) {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Deleta <see cref="Combustivel"/>
        /// </summary>
        public static void DeleteAll() {
            DataPortal.Delete(new Criteria(Guid.Empty));
        }

        /// <summary>
        /// Inicializa um objeto novo localmente e verifica as regras de validação.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create() {
            ValidationRules.CheckRules();
        }
        #endregion

        #region Acesso ao Data Portal

        /// <summary>
        /// Chama stored procedure para executar operação de consulta na tabela de Combustivel
        /// </summary>
        /// <remarks>
        /// Seu código deve ser colocado nos métodos DataPortal_* (DataPortal_Create, 
        /// DataPortal_Fetch, DataPortal_Update, DataPortal_Insert, o DataPortal_Delete
        /// e é raiz no processo dentro de Data Access.
        /// </remarks>
        private void DataPortal_Fetch(Criteria criteria) {

            // Recupera a string de conexão
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection)) {
                try {
                    cn.Open();

                } catch (Exception ex) {
                    // encapsula a exceção de sql
                    throw new DatabaseConnectionException(cn, ex);
                }




                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria) {

            using (SqlCommand cm = cn.CreateCommand()) {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaCombustivelSerpro_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);




                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader())) {
                    if (!ReadData(dr)) {
                        ValidationRules.CheckRules();
                        return;
                    }

                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }
        /// <summary>
        /// Carrega um objeto <see cref="Combustivel"/> do banco de dados de acordo com o
        /// DataReader passado como parametro.
        /// </summary>
        /// <param name="dr">DataReader que carrega as informações do banco de dados</param>
        private void FetchObject(SafeDataReader dr) {
            try {
                _id = dr.GetGuid("Id");
                _codigo = dr.GetString("Codigo");
                _nome = dr.GetString("Nome");





            } catch (Exception ex) {
                throw new DataReaderException(ex);
            }
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr) { }




        /// <summary>
        /// Executa stored procedure para executar operação de inserir na tabela de Combustivel
        /// </summary>
        protected override void DataPortal_Insert() {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn) {
            using (SqlCommand cm = cn.CreateCommand()) {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaCombustivelSerpro_Add";

                AddInsertParameters(cm);

                try {
                    cm.ExecuteNonQuery();
                } catch (SqlException ex) {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm) {
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@Codigo", this._codigo);
            cm.Parameters.AddWithValue("@Nome", this._nome);
        }



        /// <summary>
        /// Executa stored procedure para executar operação de atualizar na tabela de Combustivel
        /// </summary>
        protected override void DataPortal_Update() {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn, ex);
                }
     
                if (IsDirty) {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn) {
            using (SqlCommand cm = cn.CreateCommand()) {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaCombustivelSerpro_Update";

                AddUpdateParameters(cm);

                try {
                    cm.ExecuteNonQuery();

                } catch (SqlException ex) {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm) {
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@Codigo", this._codigo);
            cm.Parameters.AddWithValue("@Nome", this._nome);
        }

        private void UpdateChildren(SqlConnection cn) { }




        /// <summary>
        /// Chama o método que executa a stored procedure que executa
        /// a operação de deletar na tabela de Combustivel.
        /// </summary>
        protected override void DataPortal_DeleteSelf() {
            DataPortal_Delete(new Criteria(this._id));
        }

        private void DataPortal_Delete(Criteria criteria) {

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn, ex);
                }
          
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria) {
            using (SqlCommand cm = cn.CreateCommand()) {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaCombustivelSerpro_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try {
                    cm.ExecuteNonQuery();
                } catch (SqlException ex) {
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion

        #region Métodos "internal"

        /// <summary>
        /// Retorna um objeto <see cref="CombustivelSerpro"/>, preenchido com os dados do DataReader (Data Access)
        /// </summary>
        /// <param name="dr">DataReader (Data Access) de onde será carregado o objeto.</param>
        /// <returns>Retorna um objeto <see cref="CombustivelSerpro"/>, preenchido com os dados do DataReader (Data Access)</returns>
        internal static CombustivelSerpro GetChild(SafeDataReader dr) {
            CombustivelSerpro child = new CombustivelSerpro();
            child.FetchObject(dr);
            child.MarkOld();

            return child;
        }

        /// <summary>
        /// Deleta o objeto <see cref="CombustivelSerpro"/> filho
        /// </summary>
        /// <param name="cn">Connection (DataAccess)</param>
        internal void DeleteChild(SqlConnection cn) {
            if (!this.IsDirty) {
                return;
            }

            if (this.IsNew) {
                return;
            }

            ExecuteDelete(cn, new Criteria(this._id));
            this.MarkNew();
        }
        #endregion


        #region Métodos da Classe Partial

        /// <summary>
        /// Salva o objeto <see cref="CombustivelSerpro"/> e retorna uma instância nova e atualizada.
        /// </summary>
        /// <returns>Uma instância atualizada contendo os valores alterados.</returns>
        public override CombustivelSerpro Save() {
            return base.Save();
        }

        #endregion

        #region Métodos Adicionais
        /// <summary>
        /// Trata as exceções específicas para Stored Procedures
        /// </summary>
        /// <param name="ex"></param>
        private void CheckDataBaseRules(SqlException ex) {
            if (ex.Message.Contains("FK_TabelaCombustiveisSerpro_CaracteristicasSerpro")) {
                throw new DatabaseValidationException(MensagemRestricao.FK_TabelaCombustiveisSerpro_CaracteristicasSerpro);
            } else if (ex.Number == 50000) {
                // Se não encontrar a violação de integridade, então retorna o texto que vem do SQL
                throw new DatabaseValidationException(ex.Message);
            } else {
                // Se a exceção não for identificada como violação de FK ou mensagem criada into, retorna a exceção
                throw ex;
            }
        }
        #endregion

        #region Classe Critério

        //// Classe utilizada para passar parametros para a consulta
        [Serializable]
        protected class Criteria {
            public Guid Id;

            /// <summary>
            /// Criteria
            /// </summary>
            /// <param name="id">Id</param>
            public Criteria(Guid id) {
                this.Id = id;
            }
        }

        #endregion
    }
}
