/*
 * Holds the single RQA parameter record as an editable CSLA business object: the web service
 * login, the encrypted web service password, an AcessoLinkServicoId link, three default
 * directories, and the file server scheme and domain. Callers use New, Get and Delete, or the Try
 * wrappers that turn exceptions into an OtimizaCoreSF.Mensagem. DataPortal then routes each call
 * to the matching DataPortal_ method, which opens its own SqlConnection and runs one stored
 * procedure. Setters trim input and call PropertyHasChanged, so the rules registered in
 * AddCommonRules are rechecked. Fetch code writes fields directly and checks every rule once at
 * the end. SQL errors numbered 50000 become DatabaseValidationException, and other SQL errors
 * propagate.
 */
namespace SIV.Library.RQA.Parametros
{

    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;
    using Csla.Validation;
    using OtimizaCsla;
    using SIV.Library.RQA;
    

    /// <summary>
    /// Classe: RQAParametros (Tabela: RQA_Parametros)
    /// </summary>
    [Serializable()]
    public class RQAParametros : PrincipalLibrary.Historicos.HistoricoBusinessBase<RQAParametros>
    {
        #region Atributos

        private Guid _id = Guid.NewGuid();
        private string _loginWebService = string.Empty;
        /// <summary>
        /// Encrypted form of the password, as produced by Criptografador. These bytes are what is
        /// sent to and read from the database, and they stay null until a password is set or
        /// fetched.
        /// </summary>
        private byte[] _senhaWebService;
        /// <summary>
        /// Trimmed plain text last given to the SenhaWebService setter, used only for change
        /// detection there. FetchObject does not fill it, so on a loaded object it stays empty. Any
        /// non-empty assignment after Get therefore counts as a change, even if it equals the
        /// stored password.
        /// </summary>
        private string _senhaWebServiceString = string.Empty;
        /// <summary>
        /// Set to true only by the SenhaWebService setter. The fetch and save code in this class
        /// never resets it.
        /// </summary>
        private bool _senhaWebServiceAlterada;
        private Guid _acessoLinkServicoId = Guid.Empty;
        private string _diretorioPadraoLaudos = string.Empty;
        private string _servidorScheme = string.Empty;
        private string _servidorDominio = string.Empty;
        private string _diretorioPadraoFotos = string.Empty;
        private string _diretorioPadraoDocumentoAnexo = string.Empty;

        #endregion

        #region Propriedades de negócio

        /// <summary>
        /// Campo: Id do objeto em questão.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Retorna o identificador único para os objetos desta classe.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Campo: Login usado para acessar o WebService
        /// </summary>
        public string LoginWebService
        {
            get
            {
                return this._loginWebService;
            }
            set
            {
                // Null becomes empty and surrounding spaces are removed before comparing. So "
                // abc " assigned over "abc" raises no change notification. The other string
                // setters below follow the same pattern.
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_loginWebService.Equals(value))
                {
                    _loginWebService = value;
                    PropertyHasChanged("LoginWebService");
                }
            }
        }

        /// <summary>
        /// Campo: Senha criptografada usada para acessar o WebService
        /// </summary>
        [NotNotifyPropertyChange]
        public string SenhaWebService
        {
            get
            {
                // With no stored bytes, for example on a new object, the password reads as empty.
                // This makes the StringRequired rule on SenhaWebService fail.
                if (this._senhaWebService == null)
                {
                    return string.Empty;
                }
                // Callers and the validation rule see decrypted text, while the object itself
                // keeps only the encrypted bytes.
                return Criptografador.Decriptografar(this._senhaWebService);
            }
            set
            {
                // Whitespace-only input also ends up empty, after the Trim below.
                if (string.IsNullOrEmpty(value))
                {
                    value = string.Empty;
                }
                value = value.Trim();
                // Compares against the last plain text given to this setter, not against the
                // decrypted stored bytes.
                if (!_senhaWebServiceString.Equals(value))
                {
                    _senhaWebServiceString = value;
                    // The encrypted bytes and the flag are both updated before any notification,
                    // so handlers for either property name see the new state.
                    _senhaWebService = Criptografador.Criptografar(value);
                    _senhaWebServiceAlterada = true;
                    PropertyHasChanged("SenhaWebService");
                    PropertyHasChanged("SenhaWebServiceAlterada");
                }
            }
        }

        /// <summary>
        /// Indica se a senha do WebService foi alterada. O valor do campo SenhaWebService criptografado mudará a cada vez que este objeto
        /// for recuperado do servidor, portanto este campo serve pra setar o campo senha novamente apenas quando for necessário alterá-la.
        /// </summary>
        public bool SenhaWebServiceAlterada
        {
            get
            {
                return this._senhaWebServiceAlterada;
            }
        }

        /// <summary>
        /// Campo: Guid da tabela AcessoLinkServicoId
        /// </summary>
        public Guid AcessoLinkServicoId
        {
            get
            {
                return _acessoLinkServicoId;
            }
            set
            {
                // Guid.Empty is accepted here but fails the GuidRequired rule.
                if (!_acessoLinkServicoId.Equals(value))
                {
                    _acessoLinkServicoId = value;
                    PropertyHasChanged("AcessoLinkServicoId");
                }
            }
        }

        /// <summary>
        /// Campo: Diretório onde os laudos serão guardados por padrão
        /// </summary>
        public string DiretorioPadraoLaudos
        {
            get
            {
                return _diretorioPadraoLaudos;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                // A whitespace-only path becomes empty after the trim and then fails the
                // StringRequired rule for this property.
                if (!_diretorioPadraoLaudos.Equals(value))
                {
                    _diretorioPadraoLaudos = value;
                    PropertyHasChanged("DiretorioPadraoLaudos");
                }
            }
        }

        /// <summary>
        /// Campo: Diretório onde as imagens de questões não conforme serão guardadas por padrão
        /// </summary>
        public string DiretorioPadraoFotos
        {
            get
            {
                return _diretorioPadraoFotos;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_diretorioPadraoFotos.Equals(value))
                {
                    _diretorioPadraoFotos = value;
                    PropertyHasChanged("DiretorioPadraoFotos");
                }
            }
        }

        /// <summary>
        /// Campo: Diretório onde os documentos anexados será guarda por padrão
        /// </summary>
        public string DiretorioPadraoDocumentoAnexo
        {
            get
            {
                return _diretorioPadraoDocumentoAnexo;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_diretorioPadraoDocumentoAnexo.Equals(value))
                {
                    _diretorioPadraoDocumentoAnexo = value;
                    PropertyHasChanged("DiretorioPadraoDocumentoAnexo");
                }
            }
        }

        /// <summary>
        /// Campo: Scheme do servidor de arquivos (FTP/HTTP)
        /// </summary>
        public string ServidorScheme
        {
            get
            {
                return _servidorScheme;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_servidorScheme.Equals(value))
                {
                    _servidorScheme = value;
                    PropertyHasChanged("ServidorScheme");
                }
            }
        }

        /// <summary>
        /// Campo: Domínio do servidor de arquivos
        /// </summary>
        public string ServidorDominio
        {
            get
            {
                return _servidorDominio;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_servidorDominio.Equals(value))
                {
                    _servidorDominio = value;
                    PropertyHasChanged("ServidorDominio");
                }
            }
        }

        #endregion
        
        #region Regras de Negócios

        /// <summary>
        /// Adiciona todas as regras de negócio customizadas.
        /// Além das regras já criadas automaticamente.
        /// </summary>
        private void AddCustomRules()
        {
            
            
        }

        #endregion

        #region Regras de Negócios

        /// <summary>
        /// Esse método será chamado quando acabar o método AddBusinessRules
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {


        }

        /// <summary>
        /// Adiciona as regras de negócio comuns.
        /// </summary>
        private void AddCommonRules()
        {
            // Rules are keyed by the same property name strings that the setters pass to
            // PropertyHasChanged. Those names must stay in step for a change to recheck its rules.
            ValidationRules.AddRule(CommonRules.GuidRequired, "AcessoLinkServicoId");

            // The rule reads the SenhaWebService getter, so it checks the decrypted text rather
            // than the byte field.
            ValidationRules.AddRule(CommonRules.StringRequired, "SenhaWebService", "A senha de acesso ao WebService deve ser informada");

            ValidationRules.AddRule(CommonRules.StringRequired, "LoginWebService");
            // The login may have at most 50 characters, counted after the setter has trimmed it.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("LoginWebService", 50, "O login de acesso ao WebService deve ser informado"));

            ValidationRules.AddRule(CommonRules.StringRequired, "DiretorioPadraoLaudos");
            // Each default directory path is limited to 255 characters.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DiretorioPadraoLaudos", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "DiretorioPadraoFotos");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DiretorioPadraoFotos", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "DiretorioPadraoDocumentoAnexo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DiretorioPadraoDocumentoAnexo", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "ServidorScheme");
            // The scheme is limited to 10 characters and the domain, below, to 100.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ServidorScheme", 10));

            ValidationRules.AddRule(CommonRules.StringRequired, "ServidorDominio");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ServidorDominio", 100));
        }

        /// <summary>
        /// Common rules are registered first, then the custom ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // regras comuns
            AddCommonRules();

            // regras customizadas
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Each authorization check returns whether Csla.ApplicationContext.User has the role
        /// "RQAParametros" followed by the operation name.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAParametrosGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAParametrosAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAParametrosUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAParametrosDelete");
        }

        #endregion

        #region Construtor
        
        /// <summary>
        /// Protected, so instances come from the factory methods, from DataPortal, or from
        /// GetChild.
        /// </summary>
        protected RQAParametros()
        { 
            /* Use Factory Methods to create objects. */
        }

        #endregion

        #region Factory Methods (obs: retorna objeto populado, com HasData)

        /// <summary>
        /// Goes through DataPortal.Create, which reaches DataPortal_Create below.
        /// </summary>
        public static RQAParametros New()
        {

            return DataPortal.Create<RQAParametros>();

        }
        
        /// <summary>
        /// The Criteria carries an empty Id that the fetch never reads. RQA_Parametros_Get receives
        /// no parameters, so the row returned depends only on that procedure.
        /// </summary>
        public static RQAParametros Get()
        {

            return DataPortal.Fetch<RQAParametros>(new Criteria());
            
        }


        /// <summary>
        /// Goes through DataPortal.Delete, which reaches the private DataPortal_Delete(Criteria)
        /// with the given key.
        /// </summary>
        public static void Delete(Guid id)
        {

            DataPortal.Delete(new Criteria(id));

        }

        #endregion

        #region DataPortal Overrides e Data Access

        /// <summary>
        /// RunLocal keeps creation on the client, and the only work done is a rule check. A new
        /// object therefore starts with every required-field rule broken and IsValid false until
        /// the fields are filled.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {


            ValidationRules.CheckRules();
        }

        /// <summary>
        /// A failure to open the connection is wrapped in DatabaseConnectionException together with
        /// the connection. The using block closes the connection after ExecuteFetch, including when
        /// it throws.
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

                cm.CommandText = "RQA_Parametros_Get";

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // ReadData comes from the base class. When it returns true, the current row is
                    // copied into the fields. Otherwise the fields keep their defaults (fresh Id,
                    // empty strings) and the rules are checked, so the object reports them as
                    // broken.
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);

                    }
                    else
                    {
                        base.ValidationRules.CheckRules();
                    } 
                }

            }

        }
        
        private void FetchObject(SafeDataReader dr)
        {

            try
            {
                // Fields are assigned directly, bypassing the setters. There is no trimming and no
                // change notification, and _senhaWebServiceString and _senhaWebServiceAlterada
                // keep whatever values they had.
                _id = dr.GetGuid("Id");

                _loginWebService = dr.GetString("LoginWebService");


                // este campo é binário, não usar o método getString
                this._senhaWebService = (byte[])dr["SenhaWebService"];


                _acessoLinkServicoId = dr.GetGuid("AcessoLinkServicoId");

                _diretorioPadraoLaudos = dr.GetString("DiretorioPadraoLaudos");

                _diretorioPadraoDocumentoAnexo = dr.GetString("DiretorioPadraoDocumentoAnexo");

                _diretorioPadraoFotos = dr.GetString("DiretorioPadraoFotos");

                _servidorScheme = dr.GetString("ServidorScheme");

                _servidorDominio = dr.GetString("ServidorDominio");

            }
            catch (Exception ex)
            {
                // Any failure while reading or casting a column is rethrown as
                // DataReaderException.
                throw new DataReaderException(ex);
            }

            // Rules run once here, after every field is loaded, because the direct assignments
            // above triggered no rule checks.
            base.ValidationRules.CheckRules();

        }
        
        private void FetchChildren(SafeDataReader dr)
        { 


        }
        /// <summary>
        /// Opens a separate connection for the insert and calls UpdateChildren on that same open
        /// connection after the main row is written.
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

                cm.CommandText = "RQA_Parametros_Add";


                // Parameters are added by name, so they must match the parameter names of
                // RQA_Parametros_Add.
                AddInsertParameters(cm);

                try
                {

                    
                    cm.ExecuteNonQuery();

                }
                catch (SqlException ex)
                {
                    // Only SqlException is routed to CheckDataBaseRules; other exceptions pass up
                    // unchanged.
                    CheckDataBaseRules(ex);
                }
                
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {

            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@LoginWebService", this._loginWebService);
            // Sends the encrypted bytes rather than the plain text. AddWithValue infers a binary
            // parameter type from the byte[].
            cm.Parameters.AddWithValue("@SenhaWebService", this._senhaWebService);
            cm.Parameters.AddWithValue("@AcessoLinkServicoId", _acessoLinkServicoId);
            cm.Parameters.AddWithValue("@DiretorioPadraoLaudos", this._diretorioPadraoLaudos);
            cm.Parameters.AddWithValue("@DiretorioPadraoFotos", this._diretorioPadraoFotos);
            cm.Parameters.AddWithValue("@DiretorioPadraoDocumentoAnexo", this._diretorioPadraoDocumentoAnexo);
            cm.Parameters.AddWithValue("@ServidorScheme", this._servidorScheme);
            cm.Parameters.AddWithValue("@ServidorDominio", this._servidorDominio);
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

                
                // The update statement is issued only when the object has pending changes.
                // UpdateChildren still runs afterwards either way.
                if (base.IsDirty)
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
                cm.CommandText = "RQA_Parametros_Update";

                // Sends the same nine values as the insert, with @Id taken from the object's key.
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

            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@LoginWebService", this._loginWebService);
            cm.Parameters.AddWithValue("@SenhaWebService", this._senhaWebService);
            cm.Parameters.AddWithValue("@AcessoLinkServicoId", _acessoLinkServicoId);
            cm.Parameters.AddWithValue("@DiretorioPadraoLaudos", this._diretorioPadraoLaudos);
            cm.Parameters.AddWithValue("@DiretorioPadraoFotos", this._diretorioPadraoFotos);
            cm.Parameters.AddWithValue("@DiretorioPadraoDocumentoAnexo", this._diretorioPadraoDocumentoAnexo);
            cm.Parameters.AddWithValue("@ServidorScheme", this._servidorScheme);
            cm.Parameters.AddWithValue("@ServidorDominio", this._servidorDominio);
        }
        
        private void UpdateChildren(SqlConnection cn)
        {

        }
        protected override void DataPortal_DeleteSelf()
        {

            // Deletes by the object's own key, through the same path that the static Delete uses.
            DataPortal_Delete(new Criteria(_id));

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

                cm.CommandText = "RQA_Parametros_Delete";
                                
                // The criteria key is the only parameter given to RQA_Parametros_Delete.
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
        /// Carries the key through DataPortal. It is Serializable so it can be passed to a remote
        /// data portal.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public Guid Id;
            
            public Criteria(Guid id)
            {
                Id = id;
            }
            
            /// <summary>
            /// Leaves Id as Guid.Empty. Get uses this constructor, and its fetch never reads the
            /// Id.
            /// </summary>
            public Criteria()
            {
                
            }
        }

        /// <summary>
        /// Builds an instance from the reader's current row without going through DataPortal.
        /// MarkOld flags it as already stored, so a later Save goes to DataPortal_Update rather
        /// than to insert.
        /// </summary>
        internal static RQAParametros GetChild(SafeDataReader dr)
        {
            RQAParametros child = new RQAParametros();
            child.FetchObject(dr);

            child.MarkOld();

            return child;

        }

        /// <summary>
        /// Deleta um filho do banco de dados mapeado.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            // Returns without touching the database when the object has no pending changes or was
            // never stored.
            if (!IsDirty)
                return;

            // Se for nova, apenas marcamos como deletada e aceitamos no pai.
            if (IsNew)
                return;

            ExecuteDelete(cn, new Criteria(this._id));

            // Once the row is removed, MarkNew makes the object count as unsaved again, so saving
            // it later would insert it anew.
            MarkNew();

        }

        #endregion

        #region DataPortal Hooks

        /// <summary>
        /// Returns the instance produced by base.Save. Callers such as TrySave must keep that
        /// returned object.
        /// </summary>
        public override RQAParametros Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {

            // SQL Server gives number 50000 to errors raised with a custom message string. Such
            // errors become a DatabaseValidationException carrying that message, and any other SQL
            // error is rethrown.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            throw ex;
        }

        #endregion

        #region TryAll

        /// <summary>
        /// Returns an empty Mensagem on success. On an exception, CatchGetBlock fills the message
        /// and businessObject stays null. With verificarHasData, a loaded object without data
        /// produces RegistroNaoEncontrado formatted with "RQAParametros", but businessObject is
        /// still returned to the caller.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(out RQAParametros businessObject, bool verificarHasData)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            // chama o método Get e em seguida verifica se não existe erro e se o objeto possui dados (HasData)
            // caso não possua, então a mensagem recebe uma mensagem
            try
            {
                businessObject = RQAParametros.Get();
            }
            catch (Exception ex)
            {
                //Tratar exceções
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);

                return mensagem;
            }

            if (verificarHasData)
            {
                if (!businessObject.HasData)
                {
                    mensagem = new OtimizaCoreSF.Mensagem(
                        string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                }

                return mensagem;
            }
            else
            {
                return mensagem;
            }
        }

        /// <summary>
        /// Checks HasData by default.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(out RQAParametros businessObject)
        {
            return TryGet(out businessObject, true);
        }

        /// <summary>
        /// On failure CatchNewBlock fills the message and businessObject remains null. On success
        /// the message stays empty.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryNew(out RQAParametros businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            // chama o método New e em seguida verifica se não existe erro

            try
            {
                businessObject = RQAParametros.New();
            }
            catch (Exception ex)
            {
                //Tratar exceções
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Any exception, including DatabaseValidationException from CheckDataBaseRules, is turned
        /// into a message by CatchDeleteBlock.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

            try
            {
                RQAParametros.Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Runs a null check, then a validity check, then ApplyEdit and Save. The ref argument is
        /// replaced only when Save returns, so after an exception during saving it still points to
        /// the unsaved object.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TrySave(ref RQAParametros businessObject)
        {

            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

            // verificando se o objeto de negócio é null
            // não é necessário verificar se o objeto de negócio ten HasData
            // pois o save só é usado para objeto que acabou de ser criado (New) ou editado (Get+UPDATE)
            // o objeto sempre terá dados
            try
            {
                if (businessObject == null)
                {
                    // Thrown and caught at once, so that the ArgumentoNulo message can include the
                    // stack trace.
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                //Tratar exceções
                mensagem = new OtimizaCoreSF.Mensagem(
                        string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            // verificando se o objeto de negócio é válido

            try
            {
                // An invalid object is never sent to the database. The message lists its broken
                // rules as text.
                if (!businessObject.IsValid)
                {
                    mensagem = new OtimizaCoreSF.Mensagem(
                            string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                //Necessário chamar este método para salvar, pois ao ser criado o objeto ficará como EditLevel 1.
                businessObject.ApplyEdit();

                // chama o método Save e em seguida verifica se não existe erro
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                //Tratar exceções
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);

            }

            return mensagem;
        }


        #endregion 

    }

}
