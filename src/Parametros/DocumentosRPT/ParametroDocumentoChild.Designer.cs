using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.ComponentModel;
using Csla.Validation;
using OtimizaCsla;
using NF.Library;
using OtimizaCsla.HistoryLogging;
using PrincipalLibrary.Historicos;


namespace SIV.Library.Parametros.DocumentosRPT
{
    /// <summary>
    /// Esta cadastrado os parametros dos documentos nome e RPT
    /// </summary>
    [Serializable()] 
    public class ParametroDocumentoChild : HistoricoBusinessBase<ParametroDocumentoChild>
    {
        #region " auto generación - Business Properties"
         
        [NotNotifyPropertyChange()]
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set 
            {
                if(this.IsNew)
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }
         
        [NotNotifyPropertyChange()]
        public string Nome
        {
            get
            {
                return _nome;
            }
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
         
        [NotNotifyPropertyChange()]
        public byte[] RPT
        {
            get
            {
                return _rPT;
            }
            set
            {
                if (_rPT != value)
                {
                    _rPT = value;
                    PropertyHasChanged("RPT");
                    _relatorioAlterado = true;
                }
            }
        }

        [NotNotifyPropertyChange()]
        public DateTime UltimaAlteracaoDataHora
        {
            get { return _ultimaAlteracaoDataHora; }
            set 
            {
                _ultimaAlteracaoDataHora = value;
                PropertyHasChanged("UltimaAlteracaoDataHora");
            }
        }
        
        #endregion //auto generación - Business Properties

        #region " Personalizado - Business Properties"

        private bool _relatorioAlterado = false;

        public string RelatorioAlterado
        {
            get
            {
                if (_relatorioAlterado)
                {
                    return "Report " + _nome + " Alterado";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public override string HistoryLogObjectName
        {
            get
            {
                return "Reports";
            }
        }
        #endregion //Personalizado - Business Properties

        #region " auto generación - Overridable Methods"

        protected override object GetIdValue(){
            return _id;
        }

        #endregion //auto generación - Overridable Methods

        #region " auto generación - Overridable Methods Behaviours"

        #region " auto generación - AddBusinessRules"

        #region " auto generación - Add Custom Rules"
        private void AddCustomRules()
        {}

        #endregion //auto generación - Add Custom Rules

        #region " auto generación - Add Common Rules"
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 50));
        }

        #endregion //auto generación - Add Common Rules
        
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion //auto generación - AddBusinessRules

        #endregion //auto generación - Overridable Methods Behaviours

        #region " auto generación - Constructors and Factory Methods"

        #region " auto generación - Private Fields"
        private Guid _id = Guid.NewGuid();
        private string _nome = "";
        private byte[] _rPT;
        private DateTime _ultimaAlteracaoDataHora = DateTime.MinValue;
        #endregion //auto generación - Private Fields

        #region " auto generación - Factory Methods"
        internal static ParametroDocumentoChild New()
        {
            return new ParametroDocumentoChild();
        }

        internal static ParametroDocumentoChild Get(SafeDataReader dr)
        {
            ParametroDocumentoChild obj = new ParametroDocumentoChild();
            obj.FetchObject(dr);
            obj.MarkOld();
            obj.StoreFields();
            return obj;
        }

        #endregion //auto generación - Factory Methods

        #region " auto generación - Constructors"

        private ParametroDocumentoChild()
        { 
			/* This is a constructor, will run when being created. */
			this.ValidationRules.CheckRules();
        }
        private ParametroDocumentoChild(SafeDataReader dr)
        {
			Fetch(dr);
        }
 
        #endregion //auto generación - Constructors
        
        #region " auto generación - Data Access "

        #region " auto generación - Fetch"

        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
            this.MarkOld();
            this.ValidationRules.CheckRules();
            this.FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
                _rPT = (byte[])dr["RPT"];
                _ultimaAlteracaoDataHora = dr.GetDateTime("UltimaAlteracaoDataHora");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            this.ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion //auto generación - Fetch

        #region " auto generación - Insert"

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
                cm.CommandText = "AddParametroDocumento";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch(SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@RPT", _rPT);
            cm.Parameters.AddWithValue("@UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora);
        }            
        #endregion //auto generación - Insert

        #region " auto generación - Update"
        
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

                // if we're not dirty then don't update the database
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
                cm.CommandText = "UpdateParametroDocumento";
                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch(SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@RPT", _rPT);
            cm.Parameters.AddWithValue("@UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora);
        }        

        private void UpdateChildren(SqlConnection cn)
        {
        }        
        #endregion //auto generación - Update

        #region " auto generación - DeleteSelf"
        internal void DeleteSelf(SqlConnection cn)
        {
            if (!this.IsDirty)
                return;

            if (this.IsNew)
                return;
            
            ExecuteDelete(cn);
            MarkNew();
        }

        private void ExecuteDelete(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "DeleteParametroDocumento";
                cm.Parameters.AddWithValue("@Id", _id);
                cm.ExecuteNonQuery();
            }
        }

        #endregion //auto generación - DeleteSelf

        #region " auto generación - CheckDataBaseRules"

        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
                throw new Csla.DatabaseValidationException(ex.Message);
            throw ex;
        }

        #endregion //auto generación - CheckDataBaseRules

        #endregion //auto generación - Data Access
        
        #endregion //auto generación - Implementation

    }
}
