using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using PrincipalLibrary.Historicos;
using SIV.Library.SisLit.Orgaos.OrgaosAcessos;

namespace SIV.Library.SisLit.Orgaos
{
    /// <summary>
    /// Este é o objeto "Root" (Raiz) responsável por todas as operações relativas aos
    /// ORGÃOS SISLIT.
    /// Para cada tabela principal do banco de dados, deverá existir um objeto de negócios
    /// "Root" (Raiz) como este.
    /// Este objeto de negócio está vinculado a procedimentos armazenados no SQL Server
    /// e também a um form de interface (Windows Forms ou Web Forms).
    /// Este objeto é capaz de inserir, atualizar, remover ("apagar") e listar as informações referentes
    /// ao órgão do SisLit que utilizam acesso a api da ugc.
    /// </summary>
    [Serializable()]
    public class OrgaoSisLit : HistoricoBusinessBase<OrgaoSisLit>
    {
        #region Variáveis de Instância (Campos) e Propriedades

        /// <summary>
        /// Declaração de variáveis privadas.
        /// </summary>
        #region Variáveis de Instância (Campos)

        private string _nomeIdentificacaoRapida = string.Empty;
        private string _nome = string.Empty;
        private bool _ativo;
        private string _loginWebService = string.Empty;
        private string _senhaWebService = string.Empty;
        private bool _senhaWebServiceAlterada;
        private string _diretorioPadraoLaudos = string.Empty;
        private string _diretorioPadraoDocAnexo = string.Empty;
        private string _protocolo = string.Empty;
        private string _servidorDominio = string.Empty;
        private bool _utilizaAcessoUgc;
        private Guid _registroId = Guid.NewGuid();
        private OrgaoAcessoSisLitChildList _orgaoAcessoList = null;

        #endregion

        #region Propriedades

        [DataObjectField(true, false)]
        public string NomeIdentificacaoRapida
        {
            get
            {
                return this._nomeIdentificacaoRapida;
            }
            set
            {
                // The quick identifier is the lookup and delete key, so once the object has been
                // saved or fetched, assignments are silently ignored instead of raising an error.
                if (!this.IsNew) return;

                //1) Descomente este trecho caso o valor não possa estar em branco.
                if (value == null)
                    value = string.Empty;

                //2) E de Trim em todas as propriedades que forem necessárias.
                value = value.Trim();

                //3) Verifica se houve alteração.
                if (!this._nomeIdentificacaoRapida.Equals(value))
                {
                    //4) Atribui o valor à variável de instância.
                    this._nomeIdentificacaoRapida = value;

                    //5) "Avisa" ao Root que este campo foi alterado.
                    PropertyHasChanged("NomeIdentificacaoRapida");
                }
            }
        }
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                //1) Descomente este trecho caso o valor não possa estar em branco.
                if (value == null)
                    value = string.Empty;

                //2) E de Trim em todas as propriedades que forem necessárias.
                value = value.Trim();

                //3) Verifica se houve alteração.
                if (!this._nome.Equals(value))
                {
                    //4) Atribui o valor à variável de instância.
                    this._nome = value;

                    //5) "Avisa" ao Root que este campo foi alterado.
                    PropertyHasChanged("Nome");
                }
            }
        }
        public bool Ativo
        {
            get
            {
                return this._ativo;
            }
            set
            {
                //1) Verifica se houve alteração.
                if (this._ativo != value)
                {
                    //2) Atribui o valor à variável de instância.
                    this._ativo = value;

                    //3) "Avisa" ao Root que este campo foi alterado.
                    PropertyHasChanged("Ativo");
                }
            }
        }
        public string LoginWebService
        {
            get
            {
                return this._loginWebService;
            }
            set
            {
                //1) Descomente este trecho caso o valor não possa estar em branco.
                if (value == null)
                    value = string.Empty;

                //2) E de Trim em todas as propriedades que forem necessárias.
                value = value.Trim();

                //3) Verifica se houve alteração.
                if (!this._loginWebService.Equals(value))
                {
                    //4) Atribui o valor à variável de instância.
                    this._loginWebService = value;

                    //5) "Avisa" ao Root que este campo foi alterado.
                    PropertyHasChanged("LoginWebService");
                }
            }
        }
        /// <summary>
        /// Propriedade usada para realizar as alterações de senha de webservice.
        /// </summary>
        [NotNotifyPropertyChange()]
        public string SenhaWebService
        {
            get
            {
                return this._senhaWebService;
            }
            set
            {
                // Null and surrounding spaces are normalised the same way as the other text
                // fields, so a password made only of spaces is stored as empty.
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                //3) Verifica se houve alteração.
                if (!this._senhaWebService.Equals(value))
                {
                    //4) Atribui o valor à variável de instância.
                    this._senhaWebService = value;
                    
                    //5) "Avisa" ao Root que este campo foi alterado.
                    SenhaWebServiceAlterada = true;
                    PropertyHasChanged("SenhaWebService");
                }
            }
        }
        /// <summary>
        /// Propriedade que controla se a senha de acesso ao webservice foi alterada.
        /// </summary>
        public bool SenhaWebServiceAlterada
        {
            get
            {
                return this._senhaWebServiceAlterada;
            }
            set
            {
                //Verifica se houve alteração.
                if (!this._senhaWebServiceAlterada.Equals(value))
                {
                    this._senhaWebServiceAlterada = value;

                    //5) "Avisa" ao Root que este campo foi alterado.
                    PropertyHasChanged("SenhaWebServiceAlterada");
                }
            }
        }
        public string DiretorioPadraoLaudos
        {
            get
            {
                return this._diretorioPadraoLaudos;
            }
            set
            {
                //1) Descomente este trecho caso o valor não possa estar em branco.
                if (value == null)
                    value = string.Empty;

                //2) E de Trim em todas as propriedades que forem necessárias.
                value = value.Trim();

                //3) Verifica se houve alteração.
                if (!this._diretorioPadraoLaudos.Equals(value))
                {
                    //4) Atribui o valor à variável de instância.
                    this._diretorioPadraoLaudos = value;

                    //5) "Avisa" ao Root que este campo foi alterado.
                    PropertyHasChanged("DiretorioPadraoLaudos");
                }
            }
        }
        public string DiretorioPadraoDocAnexo
        {
            get
            {
                return this._diretorioPadraoDocAnexo;
            }
            set
            {
                //1) Descomente este trecho caso o valor não possa estar em branco.
                if (value == null)
                    value = string.Empty;

                //2) E de Trim em todas as propriedades que forem necessárias.
                value = value.Trim();

                //3) Verifica se houve alteração.
                if (!this._diretorioPadraoDocAnexo.Equals(value))
                {
                    //4) Atribui o valor à variável de instância.
                    this._diretorioPadraoDocAnexo = value;

                    //5) "Avisa" ao Root que este campo foi alterado.
                    PropertyHasChanged("DiretorioPadraoDocAnexo");
                }
            }
        }
        public string Protocolo
        {
            get
            {
                return this._protocolo;
            }
            set
            {
                //1) Descomente este trecho caso o valor não possa estar em branco.
                if (value == null)
                    value = string.Empty;

                //2) E de Trim em todas as propriedades que forem necessárias.
                value = value.Trim();

                //3) Verifica se houve alteração.
                if (!this._protocolo.Equals(value))
                {
                    //4) Atribui o valor à variável de instância.
                    this._protocolo = value;

                    //5) "Avisa" ao Root que este campo foi alterado.
                    PropertyHasChanged("Protocolo");
                }
            }
        }
        public string ServidorDominio
        {
            get
            {
                return this._servidorDominio;
            }
            set
            {
                //1) Descomente este trecho caso o valor não possa estar em branco.
                if (value == null)
                    value = string.Empty;

                //2) E de Trim em todas as propriedades que forem necessárias.
                value = value.Trim();

                //3) Verifica se houve alteração.
                if (!this._servidorDominio.Equals(value))
                {
                    //4) Atribui o valor à variável de instância.
                    this._servidorDominio = value;

                    //5) "Avisa" ao Root que este campo foi alterado.
                    PropertyHasChanged("ServidorDominio");
                }
            }
        }

        /// <summary>
        /// Indica se órgão possui credenciais de acesso a ugc.
        /// </summary>
        public bool UtilizaAcessoUgc
        {
            get
            {
                return this._utilizaAcessoUgc;
            }
            set
            {
                //1) Verifica se houve alteração.
                if (!this._utilizaAcessoUgc.Equals(value))
                {
                    //2) Atribui o valor à variável de instância.
                    this._utilizaAcessoUgc = value;

                    //3) "Avisa" ao Root que este campo foi alterado.
                    PropertyHasChanged("UtilizaAcessoUgc");
                }
            }
        }

        [NotNotifyPropertyChange()]
        public Guid RegistroId
        {
            get
            {
                return this._registroId;
            }
        }

        [NotNotifyPropertyChange()]
        public OrgaoAcessoSisLitChildList OrgaoAcessoList
        {
            get
            {
                return this._orgaoAcessoList;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Devolve o Id da instância atual.
        /// </summary>
        /// <returns>Id da instância atual</returns>
        protected override object GetIdValue()
        {
            return this._registroId;
        }

        #region Regras de Negócio

        /// <summary>
        /// Implementa regras de negócio customizadas.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Adiciona regras de negócio que dependem das variáveis de instância para torna-la válida ou não.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            //Informação Obrigatória, Max Length 50
            ValidationRules.AddRule(
                CommonRules.StringRequired, "NomeIdentificacaoRapida");
            // The limits of 50 and 255 characters are counted after trimming, since the setters
            // trim before storing.
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("NomeIdentificacaoRapida", 50));

            //Informação Obrigatória, Max Length 255
            ValidationRules.AddRule(
                CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Nome", 255));

            ValidationRules.AddInstanceRule(LoginAcessoOrgaoRule, "LoginWebService");
            // Changing UtilizaAcessoUgc re-runs the login rule, because its outcome depends on
            // that flag as well as on the login.
            ValidationRules.AddDependantProperty("LoginWebService", "UtilizaAcessoUgc", true);

            ValidationRules.AddInstanceRule(SenhaAcessoOrgaoRule, "SenhaWebService");
            // Changing UtilizaAcessoUgc re-runs the password rule for the same reason.
            ValidationRules.AddDependantProperty("SenhaWebService", "UtilizaAcessoUgc", true);

            //Informação Obrigatória, Max Length 255
            ValidationRules.AddRule(
                CommonRules.StringRequired, "DiretorioPadraoLaudos");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("DiretorioPadraoLaudos", 255));

            //Informação Obrigatória, Max Length 255
            ValidationRules.AddRule(
                CommonRules.StringRequired, "DiretorioPadraoDocAnexo");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("DiretorioPadraoDocAnexo", 255));
        }

        private void AddCommonRules()
        {
        }

        /// <summary>
        /// Adiciona regras de negócio que dependem ou não das variáveis de instância para torná-la
        /// válida ou não.
        /// </summary>
        protected override void AddBusinessRules()
        {
            this.AddCommonRules();
            this.AddCustomRules();
        }

        /// <summary>
        /// Fails only when UtilizaAcessoUgc is false and the login is empty; with UtilizaAcessoUgc
        /// true an empty login passes.
        /// </summary>
        private bool LoginAcessoOrgaoRule(object target, RuleArgs e)
        {
            if (!_utilizaAcessoUgc && string.IsNullOrEmpty(_loginWebService))
            {
                e.Description = "Informe o login para o acesso ao órgao";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same condition as the login rule, applied to the password: required only while
        /// UtilizaAcessoUgc is false.
        /// </summary>
        private bool SenhaAcessoOrgaoRule(object target, RuleArgs e)
        {
            if (!this._utilizaAcessoUgc && string.IsNullOrEmpty(this._senhaWebService))
            {
                e.Description = "Informe a senha para o acesso ao órgao";
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Regras de autorização para cada método específico.
        /// </summary>
        #region Regras de Autorização/Segurança

        /// <summary>
        /// Regra de autorização para CanGetObject.
        /// </summary>
        public static bool CanGetObject()
        {
            // Each check requires its own role name, so a user may be allowed to read agencies
            // without being allowed to add, update or delete them.
            return ApplicationContext.User.IsInRole("OrgaoSisLitGet");
        }
        /// <summary>
        /// Regra de autorização para CanAddObject.
        /// </summary>
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("OrgaoSisLitAdd");
        }
        /// <summary>
        /// Regra de autorização para CanUpdateObject.
        /// </summary>
        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("OrgaoSisLitUpdate");
        }
        /// <summary>
        /// Regra de autorização para CanDeleteObject.
        /// </summary>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("OrgaoSisLitDelete");
        }

        #endregion

        /// <summary>
        /// Cria método construtor protegido e usado na HERANÇA.
        /// </summary>
        protected OrgaoSisLit()
        {
        }


        #region Métodos de Acesso a Persistência

        #region Método de Criação (New)

        /// <summary>
        /// Cria um novo Objeto de Negócios ("Raiz") no cliente.
        /// </summary>
        public static OrgaoSisLit New()
        {
            return DataPortal.Create<OrgaoSisLit>();
        }

        /// <summary>
        /// Executa as seguintes operações:
        /// 1) Invoca Regras de Negócio;
        /// 2) Cria novos filhos;
        /// Note que esse método é marcado com a tag RunLocal pois
        /// ele só deve ser executado no cliente.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            // Checking rules at creation means the required fields show as broken right away,
            // before the user types anything.
            ValidationRules.CheckRules();

            //Cria filhos aqui
            this._orgaoAcessoList = OrgaoAcessoSisLitChildList.New();
        }

        #endregion

        #region Método de Obtenção (Get)

        /// <summary>
        /// Recupera dados de acordo com a chave primária e invoca as Regras de Negócio.
        /// </summary>
        public static OrgaoSisLit Get(string nomeIdentificacaoRapida)
        {
            return DataPortal.Fetch<OrgaoSisLit>(new Criteria(nomeIdentificacaoRapida));
        }

        /// <summary>
        /// Executa o método ExecuteFetch();
        /// Note que esse método NÃO pode ser marcado com a tag RunLocal
        /// pois ele só deve ser executado no banco de dados.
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
                    // Connection failures are wrapped with the connection so the caller can tell
                    // them apart from failures in the procedures.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_GetOrgao";
                cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", criteria.NomeIdentificacaoRapida);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    FetchChildren(dr);

                    // Rules are checked only after both the fields and the child list are loaded,
                    // so the result reflects the stored values and none of the property setters
                    // run during the fetch.
                    ValidationRules.CheckRules();
                }
            }
        }

        /// <summary>
        /// Preenche as variáveis de instância com os valores recuperados no banco de dados.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // The procedure must return the agency row as its first result set; an empty first set
            // means no agency has that key, and the fetch fails rather than returning a blank
            // object.
            if (!(dr.Read()))
                throw new RowNotFoundException();

            // Any read or cast failure, such as a missing column or an unexpected type, is wrapped
            // so callers see one exception type for a malformed result set.
            try
            {
                this._nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                this._nome = dr.GetString("Nome");
                this._ativo = dr.GetBoolean("Ativo");
                this._loginWebService = dr.GetString("LoginWebService");
                this._senhaWebService = dr.GetString("SenhaWebService");
                this._diretorioPadraoLaudos = dr.GetString("DiretorioPadraoLaudos");
                this._protocolo = dr.GetString("Protocolo");
                this._servidorDominio = dr.GetString("ServidorDominio");
                this._registroId = dr.GetGuid("RegistroId");
                this._diretorioPadraoDocAnexo = dr.GetString("DiretorioPadraoDocAnexo");
                this._utilizaAcessoUgc = dr.GetBoolean("UtilizaAcessoUgc");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Moves to the second result set, so the procedure must return the access rows after the
        /// agency row, in that order, and the child list reads them from there.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
            //Filhos com 1 para muitos...
            dr.NextResult();
            this._orgaoAcessoList = OrgaoAcessoSisLitChildList.Get(dr);
        }

        #endregion

        #region Método de Incluir, Atualizar e Remover (Update, Insert e DeleteSelf)

        /// <summary>
        /// Insere as informações no banco de dados e atualiza os filhos.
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
                // Children are saved after the agency row on the same open connection, so the
                // access rows can refer to an agency that already exists.
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_AddOrgao";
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
            cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", this._nomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@Nome", this._nome);
            cm.Parameters.AddWithValue("@Ativo", this._ativo);
            cm.Parameters.AddWithValue("@LoginWebService", this._loginWebService);
            cm.Parameters.AddWithValue("@SenhaWebService", this._senhaWebService);
            cm.Parameters.AddWithValue("@DiretorioPadraoLaudos", this._diretorioPadraoLaudos);
            cm.Parameters.AddWithValue("@Protocolo", this._protocolo);
            cm.Parameters.AddWithValue("@ServidorDominio", this._servidorDominio);
            cm.Parameters.AddWithValue("@DiretorioPadraoDocAnexo", this._diretorioPadraoDocAnexo);
            // The Guid generated when the object was created is sent here, and from then on it is
            // the value GetIdValue returns.
            cm.Parameters.AddWithValue("@RegistroId", this._registroId);
            cm.Parameters.AddWithValue("@UtilizaAcessoUgc", this._utilizaAcessoUgc);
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

                // base.IsDirty covers only this object's own fields, so the agency row is updated
                // only when one of them changed, while the child list is always passed on to save
                // its own changes.
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                // Runs even when only the children changed, since the overridden IsDirty is what
                // lets Save reach this method.
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_UpdateOrgao";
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
        /// Unlike the insert, RegistroId is not sent, so the update always leaves the stored
        /// identifier as it is.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", this._nomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@Nome", this._nome);
            cm.Parameters.AddWithValue("@Ativo", this._ativo);
            cm.Parameters.AddWithValue("@LoginWebService", this._loginWebService);
            cm.Parameters.AddWithValue("@SenhaWebService", this._senhaWebService);
            cm.Parameters.AddWithValue("@DiretorioPadraoLaudos", this._diretorioPadraoLaudos);
            cm.Parameters.AddWithValue("@Protocolo", this._protocolo);
            cm.Parameters.AddWithValue("@ServidorDominio", this._servidorDominio);
            cm.Parameters.AddWithValue("@DiretorioPadraoDocAnexo", this._diretorioPadraoDocAnexo);
            cm.Parameters.AddWithValue("@UtilizaAcessoUgc", this._utilizaAcessoUgc);
        }

        private void UpdateChildren(SqlConnection cn)
        {
            //Filhos de 1 para muitos...
            this._orgaoAcessoList.Update(cn, this);
        }

        /// <summary>
        /// Remove do banco de dados o objeto de negócio atual
        /// através do DataPortal_Delete.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deleting an object already in memory goes through the same procedure as the static
            // Delete, keyed only by the quick identifier.
            DataPortal_Delete(new Criteria(this._nomeIdentificacaoRapida));
        }

        /// <summary>
        /// Remove o objeto de negócio do banco de dados.
        /// </summary>
        public static void Delete(string nomeIdentificacaoRapida)
        {
            // Deletes straight from the key without loading the object first.
            DataPortal.Delete(new Criteria(nomeIdentificacaoRapida));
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_DeleteOrgao";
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

        #endregion

        /// <summary>
        /// Salva o objeto de negócio e devolve a instância atualizada.
        /// </summary>
        public override OrgaoSisLit Save()
        {
            return base.Save();
        }
        #endregion
        #region Verificações de Consistências no Banco de Dados

        /// <summary>
        /// Verificar retornos de Erros de Consistência do SQL Server.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            //Erro de Primary Key        
            if (ex.Message.Contains("PK_SISLIT_Orgaos")) //PK Simples
                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_SISLIT_Orgaos, this._nomeIdentificacaoRapida));

            //Erro de Unique Constraint        
            if (ex.Message.Contains("IX_SISLIT_Orgaos_Nome"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_SISLIT_Orgaos_Nome, this._nome));

            //Voltamos a exceção de SQL pois o BP a intercepta
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);

            throw ex;
        }
        #endregion

        #region Criteria

        /// <summary>
        /// Critérios de procura dos itens "raízes" na hora de obtê-los do banco de dados.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            /// <summary>
            /// Only the quick identifier is carried, so fetch and delete always locate an agency by
            /// that value alone.
            /// </summary>
            public string NomeIdentificacaoRapida;

            public Criteria(string nomeIdentificacaoRapida)
            {
                this.NomeIdentificacaoRapida = nomeIdentificacaoRapida;
            }
        }
        #endregion

        #region Propriedade IsDirty e IsValid para PAI e FILHOS

        /// <summary>
        /// The parent counts as changed when any access entry changed, so editing only the list is
        /// enough for Save to go ahead.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return base.IsDirty || _orgaoAcessoList.IsDirty;
            }
        }
        /// <summary>
        /// A single invalid access entry makes the whole agency invalid and blocks Save.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid && _orgaoAcessoList.IsValid;
            }
        }

        /// <summary>
        /// Obtém uma lista de órgãos acessos ativos.
        /// </summary>
        /// <returns>Lista de OrgaoAcessoSisLitChild</returns>
        public List<OrgaoAcessoSisLitChild> ObterOrgaosAcessosAtivos()
        {
            var retorno = new List<OrgaoAcessoSisLitChild>();
            foreach (var orgaoAcesso in OrgaoAcessoList)
            {
                if (orgaoAcesso.Situacao)
                {
                    retorno.Add(orgaoAcesso);
                }
            }

            return retorno;
        }

        
        
        #endregion

        #region Métodos de apoio

        /// <summary>
        /// Never throws: any failure of Get is turned into the returned message and the out value
        /// stays null, so callers must check the message before using the object.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetByNomeIdentificacaoRapida(string nomeIdentificacaoRapida, out OrgaoSisLit businessObject)
        {

            OtimizaCoreSF.Mensagem retorno = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(nomeIdentificacaoRapida);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref retorno);
            }

            return retorno;
        }

        #endregion
    }
}
