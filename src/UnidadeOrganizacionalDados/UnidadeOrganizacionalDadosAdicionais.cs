using System;
using System.Text;
using OtimizaCoreSF;
using PrincipalLibrary.Historicos;
using Csla;
using Csla.Validation;
using Otimiza;
using System.Data.SqlClient;
using Csla.Data;

namespace SIV.Library.UnidadeOrganizacionalDados
{
    /// <summary>
    /// Business Object namespace: UnidadeOrganizacional\WinForms\Bos
    /// Business Object name     : UnidadeOrganizacionalDadosAdicionais
    /// Banco de Dados           : SivWin
    /// Tabela                   : UnidadesOrganizacionais_DadosAdicionais
    /// Descrição                : Objeto responsável por realizar as operações em UnidadesOrganizacionais_DadosAdicionais.
    /// Parent Class             : BusinessBase
    /// </summary>
    /// 
    [Serializable()]
    public class UnidadeOrganizacionalDadosAdicionais : HistoricoBusinessBase<UnidadeOrganizacionalDadosAdicionais>
    {

        #region Declaração de Variáveis

        // Chave Primária
        private Guid _idUnidadeOrganizacional = Guid.NewGuid();

        /// <summary>
        /// Both codes default to zero until they are set or fetched.
        /// </summary>
        private Int32 _inmetroCodigo = new Int32();
        private Int32 _dravolinCodigo = new Int32();
        private String _carimbo = string.Empty;
        private String _numeroAnoPortaria = string.Empty;
        /// <summary>
        /// A new object's portaria validity date starts at the current time; true makes an empty
        /// date count as the minimum value.
        /// </summary>
        private SmartDate _dataValidadePortaria = new SmartDate(InternalDateTime.Now, true);

        #endregion

        #region Propriedades

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid IdUnidadeOrganizacional
        {
            get { return _idUnidadeOrganizacional; }
            set
            {
                if (!_idUnidadeOrganizacional.Equals(value))
                {
                    _idUnidadeOrganizacional = value;
                    PropertyHasChanged("IdUnidadeOrganizacional");
                }
            }
        }

        public int InmetroCodigo
        {
            get { return _inmetroCodigo; }
            set
            {
                if (!_inmetroCodigo.Equals(value))
                {
                    _inmetroCodigo = value;
                    PropertyHasChanged("InmetroCodigo");
                }
            }
        }

        public int DravolinCodigo
        {
            get { return _dravolinCodigo; }
            set
            {
                if (!_dravolinCodigo.Equals(value))
                {
                    _dravolinCodigo = value;
                    PropertyHasChanged("DravolinCodigo");
                }
            }
        }

        public string Carimbo
        {
            get { return _carimbo; }
            set
            {
                // Null is stored as an empty string and the value is trimmed, so " X " and "X" are
                // the same value and cause no change.
                if (value == null)
                {
                    value = string.Empty;
                }
                else
                {
                    value = value.Trim();
                }

                if (!_carimbo.Equals(value))
                {
                    _carimbo = value;
                    PropertyHasChanged("Carimbo");
                }
            }
        }

        public string NumeroAnoPortaria
        {
            get { return _numeroAnoPortaria; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                else
                {
                    value = value.Trim();
                }

                if (!_numeroAnoPortaria.Equals(value))
                {
                    _numeroAnoPortaria = value;
                    PropertyHasChanged("NumeroAnoPortaria");
                }
            }
        }

        public DateTime DataValidadePortaria
        {
            get { return _dataValidadePortaria.Date; }
            set
            {
                // Only the date value is compared, so setting the same DateTime again does not
                // mark the object dirty.
                if (!_dataValidadePortaria.Date.Equals(value))
                {
                    _dataValidadePortaria.Date = value;
                    PropertyHasChanged("DataValidadePortaria");
                }
            }
        }


        #endregion

        #region Overrides

        /// <summary>
        ///   Returns the properties id value
        /// </summary>
        /// <returns>The Id Value</returns>
        protected override object GetIdValue()
        {
            return _idUnidadeOrganizacional;
        }

        #endregion

        #region Regras de Validação

        /// <summary>
        /// Adiciona regras personalizadas de negócio. Aqui deverão ser acrescentadas
        /// linhas de códigos do tipo "ValidationRules.AddRule", para que as regras sejam
        /// validadas quando utilizadas.
        /// </summary>
        private void AddCustomRules()
        {
        }
        private void AddCommonRules()
        {
            // The limit is checked on the trimmed value, since the setter trims before storing.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroAnoPortaria", 50));
        }

        /// <summary>
        /// Adiciona regras de negócio.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Construtor(es)

        /// <summary>
        /// Inicia uma nova instância da classe <see cref="UnidadeOrganizacionalDadosAdicionais"/>.
        /// </summary>
        protected UnidadeOrganizacionalDadosAdicionais()
        {
            //Force para utilização do método New().
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Cria um novo objeto. Deve ser usado quando nova instância deste tipo de objeto for requerida pela interface do usuário.
        /// </summary>
        /// <returns>O objeto criado.</returns>
        public static UnidadeOrganizacionalDadosAdicionais New()
        {
            return DataPortal.Create<UnidadeOrganizacionalDadosAdicionais>();
        }

        /// <summary>
        /// Recupera um objeto usando a sua chave primária como critério de busca.
        /// </summary>
        /// <param name="idUnidadeOrganizacional">Id da UnidadeOrganizacional.</param>
        /// <returns>O objeto preenchido com os dados recuperados.</returns>
        public static UnidadeOrganizacionalDadosAdicionais Get(Guid idUnidadeOrganizacional)
        {
            return DataPortal.Fetch<UnidadeOrganizacionalDadosAdicionais>(new Criteria(idUnidadeOrganizacional));
        }

        /// <summary>
        /// Exclui um objeto do banco de dados com base em sua chave primária.
        /// </summary>
        /// <param name="idUnidadeOrganizacional">Id da UnidadeOrganizacional.</param>
        public static void Delete(Guid idUnidadeOrganizacional)
        {
            DataPortal.Delete(new Criteria(idUnidadeOrganizacional));
        }

        #endregion

        #region Critério para acesso ao banco de dados

        /// <summary>
        /// Esta classe representa as informações que serão utilizadas como
        /// critério para a busca de um registro no banco de dados.
        /// Esta classe disponibiliza os construtores utilizados para definir
        /// o critério de pesquisa de um objeto.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /* declaração de variáveis */
            public Guid IdUnidadeOrganizacional;

            /// <summary>
            /// Inicializa uma nova instância da classe <see cref="Criteria"/>.
            /// </summary>
            /// <param name="idUnidadeOrganizacional">Id da UnidadeOrganizacional.</param>
            public Criteria(Guid idUnidadeOrganizacional)
            {
                this.IdUnidadeOrganizacional = idUnidadeOrganizacional;
            }
        }

        #endregion

        #region Data Access - Create, Fetch, Update and Delete

        /// <summary>
        /// Cria um novo objeto, inicializando-o com valores padrão, quando houver.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            // Runs the rules at once so a new object shows its broken rules before any edit.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Carrega um objeto com base no critério.
        /// </summary>
        /// <param name="criteria">Critério de busca do objeto.</param>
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
        /// Carrega um objeto do banco de dados a partir do criterio.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados.</param>
        /// <param name="criteria">Critério de busca.</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_UnidadesOrganizacionais_DadosAdicionais_Get";

                cm.Parameters.AddWithValue("@IdUnidadeOrganizacional", criteria.IdUnidadeOrganizacional);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When no row is found, the defaults are kept, including a new random id
                    // rather than the requested one; the rules are still run so IsValid is up to
                    // date.
                    if (!base.ReadData(dr))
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
        /// Atribui a lá as propriedades do objeto com base no dados lido do banco de dados.
        /// </summary>
        /// <param name="dr">Fonte de dados do objeto.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _idUnidadeOrganizacional = dr.GetGuid("IdUnidadeOrganizacional");
                _inmetroCodigo = dr.GetInt32("InmetroCodigo");
                _dravolinCodigo = dr.GetInt32("DravolinCodigo");
                _carimbo = dr.GetString("Carimbo");
                _numeroAnoPortaria = dr.GetString("NumeroAnoPortaria");
                _dataValidadePortaria = dr.GetSmartDate("DataValidadePortaria", _dataValidadePortaria.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Outside the try, so a validation problem is not wrapped as DataReaderException.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Atribui os filhos ao objeto com base nos dados lidos do banco de dados.
        /// </summary>
        /// <param name="dr">Fonte de dados do objeto.</param>
        private void FetchChildren(SafeDataReader dr)
        {
            /* FIM: Preenchimento dos filhos. */
        }

        /// <summary>
        /// Insere um novo objeto no banco de dados.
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
        /// Insere os dados do objeto no banco de dados.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados.</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_UnidadesOrganizacionais_DadosAdicionais_Add";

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
        /// Método para Adicionar os parâmetros logo após a sintaxe do SQL de Insert.
        /// </summary>
        /// <param name="cm">SqlCommand.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@IdUnidadeOrganizacional", _idUnidadeOrganizacional);
            cm.Parameters.AddWithValue("@InmetroCodigo", _inmetroCodigo);
            cm.Parameters.AddWithValue("@DravolinCodigo", _dravolinCodigo);
            cm.Parameters.AddWithValue("@Carimbo", _carimbo);
            cm.Parameters.AddWithValue("@NumeroAnoPortaria", _numeroAnoPortaria);
            cm.Parameters.AddWithValue("@DataValidadePortaria", _dataValidadePortaria.DBValue);
        }

        /// <summary>
        /// Atualiza um objeto no banco de dados.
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
                // Skips the update procedure when nothing has changed, but the connection is still
                // opened.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Atualiza os dados do objeto no banco de dados.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados.</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_UnidadesOrganizacionais_DadosAdicionais_Update";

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
        /// Método para Adicionar os parâmetros logo após a sintaxe do SQL de Update.
        /// </summary>
        /// <param name="cm">SqlCommand.</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@IdUnidadeOrganizacional", _idUnidadeOrganizacional);
            cm.Parameters.AddWithValue("@InmetroCodigo", _inmetroCodigo);
            cm.Parameters.AddWithValue("@DravolinCodigo", _dravolinCodigo);
            cm.Parameters.AddWithValue("@Carimbo", _carimbo);
            cm.Parameters.AddWithValue("@NumeroAnoPortaria", _numeroAnoPortaria);
            cm.Parameters.AddWithValue("@DataValidadePortaria", _dataValidadePortaria.DBValue);
        }

        /// <summary>
        /// Atualiza os filhos no banco de dados.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados.</param>
        private void UpdateChildren(SqlConnection cn)
        {
            /* FIM: Atualização dos objetos filhos. */
        }

        /// <summary>
        /// Exclui um objeto do banco de dados.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_idUnidadeOrganizacional));
        }

        /// <summary>
        /// Exclui um obejto do banco de dados, baseado no filtro de criteria.
        /// </summary>
        /// <param name="criteria">Critério de busca do objeto.</param>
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
        /// Exclui as informações do objeto do banco de dados.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados.</param>
        /// <param name="criteria">Critério do objeto a ser excluído.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_UnidadesOrganizacionais_DadosAdicionais_Delete";

                cm.Parameters.AddWithValue("@IdUnidadeOrganizacional", criteria.IdUnidadeOrganizacional);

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
        /// Carrega um filho de um data reader
        /// </summary>
        internal static UnidadeOrganizacionalDadosAdicionais GetChild(SafeDataReader dr)
        {
            UnidadeOrganizacionalDadosAdicionais child = new UnidadeOrganizacionalDadosAdicionais();
            child.FetchObject(dr);
            // Marks the child as loaded from the database, so a later save updates the row instead
            // of inserting it.
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Deleta um objeto filho
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            // Deletes only when the object is dirty and not new; afterwards MarkNew makes a later
            // save insert the row again.
            if (!this.IsDirty)
                return;
            if (IsNew)
                return;
            ExecuteDelete(cn, new Criteria(_idUnidadeOrganizacional));
            MarkNew();
        }

        #endregion

        #region Save and Delete Overrides

        /// <summary>
        /// Sava o objeto no banco de dados.
        /// </summary>
        /// <returns>Objeto salvo.</returns>
        public override UnidadeOrganizacionalDadosAdicionais Save()
        {
            return base.Save();
        }

        #endregion

        /// <summary>
        /// Verifica as regras de erro do banco de dados e emite um cabeçalho de mensagem a ser exibido.
        /// </summary>
        /// <param name="ex">Exceção a ser avaliada.</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Error 50000 is the number SQL Server gives messages raised from a procedure without
            // an id, so this turns procedure-reported rule errors into validation exceptions.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;
            }
        }

        #region Acesso ao Banco de Dados

        /// <summary>
        /// Recupera um registro no Banco de Dados usando o id do registro como parâmetro.
        /// </summary>
        /// <param name="idUnidadeOrganizacional">Campo que contém o id da tabela que será localizado.</param>
        /// <param name="businessObject">Objeto recuperado.</param>
        /// <param name="verificarHasData">Indica se a ausência do registro deve ser tratada como erro.</param>
        /// <returns>Retorna uma mensagem de erro.</returns>
        public static Mensagem TryGet(Guid idUnidadeOrganizacional, out UnidadeOrganizacionalDadosAdicionais businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = UnidadeOrganizacionalDadosAdicionais.Get(idUnidadeOrganizacional);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            // When verificarHasData is false, a missing row returns success along with a default
            // object.
            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(string.Format(
                    MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }

            return mensagem;
        }

        public static Mensagem TryGet(Guid idUnidadeOrganizacional, out UnidadeOrganizacionalDadosAdicionais businessObject)
        {
            // This overload treats a missing row as an error.
            return TryGet(idUnidadeOrganizacional, out businessObject, true);
        }

        /// <summary>
        /// Este metodo cria um novo objeto.
        /// Neste método não precisamos dos parametros.
        /// </summary>
        /// <returns>Retorna uma instância do objeto.</returns>
        public static Mensagem TryNew(out UnidadeOrganizacionalDadosAdicionais businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = UnidadeOrganizacionalDadosAdicionais.New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Este metodo exclui um objeto.
        /// Este metodo utiliza o ID do campo primary key para excluir o campo correto.
        /// </summary>
        /// <param name="idUnidadeOrganizacional">Esta variavel é o id de um determinado registro que será excluido.</param>
        /// <returns>Retorna uma mensagem de erro.</returns>
        public static Mensagem TryDelete(Guid idUnidadeOrganizacional)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                UnidadeOrganizacionalDadosAdicionais.Delete(idUnidadeOrganizacional);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Este metodo aplica as regras e salva o objeto no banco de dados.
        /// </summary>
        /// <param name="businessObject">Objeto que será salvo.</param>
        /// <returns>Retorna uma mensagem de erro.</returns>
        public static Mensagem TrySave(ref UnidadeOrganizacionalDadosAdicionais businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                // A null argument is reported through the message, using the stack trace text,
                // instead of being thrown.
                mensagem = new Mensagem(string.Format(
                    MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(
                        MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }
                businessObject.ApplyEdit();
                // Save returns a new instance, so the caller's reference is replaced through ref;
                // the old object should not be used afterwards.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

    }
}
