using System;
using System.Data;
using System.Data.SqlClient;
using Otimiza;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using PrincipalLibrary.Historicos;
using SIVWinMensagens;

namespace SIV.Library.Parametros{
    /// <summary>
    /// Esta cadastrado os parametros do Server da SERPRO
    /// </summary>
    [Serializable()] 
    public class ParametrosWebService : HistoricoBusinessBase<ParametrosWebService>{

        #region " auto generación - Business Properties and Methods"
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange()]
        public int Id{
            get{
                return this._id;
            }
        }

        [NotNotifyPropertyChange()]
        public System.Guid RegistroId{
            get{
                return this._registroId;
            }
        }
		
        public string LoginWebService{
            get{
                return this._loginWebService;
            }
            set{
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!this._loginWebService.Equals(value))
                {
                    this._loginWebService = value;
                    PropertyHasChanged("LoginWebService");
                }
            }
        }
		
        [NotNotifyPropertyChange()]
        public byte[] SenhaWebService{
            get{
                return this._senhaWebService;
            }
            set{
                if (!this._senhaWebService.Equals(value))
                {
                    this._senhaWebService = value;
                    PropertyHasChanged("SenhaWebService");
                }
            }
        }

        [NotNotifyPropertyChange()]
        public string SenhaWebServiceString{
            get{
                if (this._senhaWebService == null || this._senhaWebService.Length <= 1)
                    return string.Empty;
                return Criptografador.Decriptografar(SenhaWebService);
            }
            set{
                if (this._senhaWebServiceString == null)
                    this._senhaWebServiceString = string.Empty;
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!this._senhaWebServiceString.Equals(value))
                {
                    this._senhaWebServiceString = value;
                    this._senhaWebService = Criptografador.Criptografar(value);
                    this._senhaWebServiceAlterada = true;
                    PropertyHasChanged("SenhaWebServiceString");
                    PropertyHasChanged("SenhaWebService");
                    PropertyHasChanged("SenhaWebServiceAlterada");
                }
            }
        }
		
        [NotNotifyPropertyChange()]
        public System.DateTime AlteracaoDataHora{
            get{
                return this._alteracaoDataHora.Date;
            }
            set{
                if (!this._alteracaoDataHora.Date.Equals(value))
                {
                    this._alteracaoDataHora.Date = value;
                    PropertyHasChanged("AlteracaoDataHora");
                }
            }
        }
		
        public string CaminhoRelativoWS{
            get{
                return this._caminhoRelativoWS;
            }
            set{
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!this._caminhoRelativoWS.Equals(value))
                {
                    this._caminhoRelativoWS = value;
                    PropertyHasChanged("CaminhoRelativoWS");
                }
            }
        }

        #endregion //auto generación - Business Properties and Methods

        #region " auto generación - Shared"

        [NotNotifyPropertyChange()]
        public static ParametrosWebService Instance{
            get
            {
                if (_instance == null)
                {
                    try
                    {
                        _instance = Get();
                    }
                    catch (DataPortalException ex)
                    {
                        if (ex.BusinessException is RowNotFoundException)
                        {
                            _instance = ParametrosWebService.New();
                            return _instance;
                        }
                        throw ex;
                    }
                    catch(Exception ex)
                    {
                        throw ex;
                    }
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        #endregion //auto generación - Shared

        #region " auto generación - Overridable Methods"

        protected override object GetIdValue(){
            return this._registroId;
        }
		
        #endregion //auto generación - Overridable Methods

        #region " auto generación - Overridable Methods Behaviours"

        #region " auto generación - Add Custom Rules"
        private void AddCustomRules(){
        }

        #endregion //auto generación - Add Custom Rules

        #region " auto generación - AddBusinessRules"
		
        protected override void AddInstanceBusinessRules(){
            ValidationRules.AddRule(CommonRules.StringRequired, "SenhaWebServiceString");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SenhaWebServiceString", 32, "A senha não pode ter mais que 32 caracteres"));
            ValidationRules.AddRule(CommonRules.StringRequired, "CaminhoRelativoWS");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CaminhoRelativoWS", 50, "O caminho relativo do WebService não pode ter mais que 50 caracteres"));
            ValidationRules.AddRule(CommonRules.StringRequired, "LoginWebService");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("LoginWebService", 32, "O login do WebService não pode ter mais que 32 caracteres"));
        }
        #region " auto generación - Add Common Rules"
		
        private void AddCommonRules(){
        }

        #endregion //auto generación - Add Common Rules

        protected override void AddBusinessRules(){
            AddCommonRules();
            AddCustomRules();
        }

        #endregion //auto generación - AddBusinessRules

        #endregion //auto generación - Overridable Methods Behaviours

        #region " auto generación - Constructors and Factory Methods"

        #region " auto generación - Factory Methods"
        public static ParametrosWebService New(){
            InvalidateInstance();
            _instance = DataPortal.Create<ParametrosWebService>();
            return _instance;
        }

        public static void InvalidateInstance()
        {
            _instance = null;
        }

        public static ParametrosWebService Get()
        {
            return DataPortal.Fetch<ParametrosWebService>();
        }

        #region " auto generación - Save"
        public override ParametrosWebService Save(){
            _instance = base.Save();
            return _instance;
        }

        #endregion //auto generación - Save

        #endregion //auto generación - Factory Methods

        #endregion //auto generación - Constructors and Factory Methods

        #region " auto generación - Implementation"

        #region " auto generación - Private Fields "
        private int _id;
        private string _senhaWebServiceString;
        private bool _senhaWebServiceAlterada;
        private static ParametrosWebService _instance;
        private System.Guid _registroId = System.Guid.NewGuid();
        private string _loginWebService = string.Empty;
        private byte[] _senhaWebService = new byte[1];
        private SmartDate _alteracaoDataHora = new SmartDate(InternalDateTime.Now);
        private string _caminhoRelativoWS = string.Empty;
        #endregion //auto generación - Private Fields 

        #region " auto generación - Constructors "

        private ParametrosWebService()
        { /* Require use of factory methods */ }

        #endregion //auto generación - Constructors 

        #region " auto generación - Data Access "

        #region " auto generación - DataPortal_Create"
        /// <summary>
        /// Create new object by setting it's properties to default values.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create(){
            ValidationRules.CheckRules();
        }

        #endregion //auto generación - DataPortal_Create

        #region " auto generación - DataPortal_Fetch"

        private void DataPortal_Fetch()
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

                ExecuteFetch(cn);
            }
        }

        private void ExecuteFetch(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetParametrosWebService";
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            if (!dr.Read())
                throw new RowNotFoundException();
            try
            {
                _id = dr.GetInt32("Id");
                _senhaWebService = (byte[])dr["SenhaWebService"];
                _alteracaoDataHora = dr.GetSmartDate("AlteracaoDataHora", _alteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
                _loginWebService = dr.GetString("LoginWebService");
                _caminhoRelativoWS = dr.GetString("CaminhoRelativoWS");
                _registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {}

        #endregion //auto generación - DataPortal_Fetch

        #region " auto generación - DataPortal_Insert"
		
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddParametrosWebService";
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
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            cm.Parameters.AddWithValue("@LoginWebService", _loginWebService);
            cm.Parameters.AddWithValue("@AlteracaoDataHora", _alteracaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@CaminhoRelativoWS", _caminhoRelativoWS);
            if (this._senhaWebService != null)
                cm.Parameters.AddWithValue("@SenhaWebService", _senhaWebService);
            else
                cm.Parameters.AddWithValue("@SenhaWebService", DBNull.Value);
        }

        #endregion //auto generación - DataPortal_Insert

        #region " auto generación - DataPortal_Update"
        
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

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateParametrosWebService";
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
            cm.Parameters.AddWithValue("@LoginWebService", _loginWebService);
            cm.Parameters.AddWithValue("@AlteracaoDataHora", _alteracaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@CaminhoRelativoWS", _caminhoRelativoWS);
            if (this._senhaWebService != null)
                cm.Parameters.AddWithValue("@SenhaWebService", _senhaWebService);
            else
                cm.Parameters.AddWithValue("@SenhaWebService", DBNull.Value);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion //auto generación - DataPortal_Update

        #region " auto generación - Helpers "

        #region " auto generación - CheckDataBaseRules"

        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
                throw new Csla.DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);

            if (ex.Message.Contains("PK_ParametrosWebService"))
                throw new DatabaseValidationException(String.Format(MensagemRestricao.PK_MensagemGenerica, _id.ToString()));
            
            throw ex;
        }

        #endregion //auto generación - CheckDataBaseRules

        #region " auto generación - TryGet "

        public static OtimizaCoreSF.Mensagem TryGet(out ParametrosWebService businessObject, bool verificarHasData)
        {
            var msg = new OtimizaCoreSF.Mensagem();            
            businessObject = null;

            try
            {
                businessObject = Get();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            if (verificarHasData)
                if (!businessObject.HasData)
                    return new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                
            return msg;
        }
        
        public static OtimizaCoreSF.Mensagem TryGet(out ParametrosWebService businessObject)
        {
            return TryGet(out businessObject, true);
        }
        #endregion //auto generación - TryGet

        #endregion //auto generación - Helpers

        #endregion //auto generación - Data Access

        #region " auto generación - Nested Classes"
        [Serializable()] 
        private class Criteria{
            public int Id;
            public Criteria(int id){
                this.Id = id;
            }
        }
        #endregion //auto generación - Nested Classes

        #endregion //auto generación - Implementation

    }
}
