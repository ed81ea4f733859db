/*
 * Editable business object for one row handled by the SivWin_TabelaEscopoSerpro stored procedures:
 * it holds a Guid key, a numeric code and five trimmed strings, validates their lengths, and
 * reads, inserts, updates and deletes that row through the CSLA data portal. The static factories
 * pass a Criteria to DataPortal, which calls the matching DataPortal_ method. Each of those
 * methods opens its own SqlConnection and hands it to an Execute helper that runs one procedure.
 * Save picks insert, update or delete-self from the object's state. The Try methods wrap these
 * calls and return a Mensagem instead of letting exceptions escape.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.ComponentModel;
using Csla.Core;
using Csla.Serialization.Mobile;
using Csla.Security;
using OtimizaCoreSF;
using Csla.Validation;

namespace SIV.Library
{
    [Serializable]
    public class EscopoMELMELINSerpro : BusinessBase<EscopoMELMELINSerpro>
    {
        #region [ Business Properties ]

        /// <summary>
        /// Excluded from n-level undo, so CancelEdit never rolls the key back; each instance starts
        /// with a fresh Guid that a fetch replaces with the stored key.
        /// </summary>
        [NotUndoable]
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Marks Id as the primary key and not an identity column for data-binding tools.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Int64 _codigo = default(Int64);
        /// <summary>
        /// PropertyHasChanged is raised only for a different value, so assigning the same number
        /// leaves IsDirty as it is and skips revalidation.
        /// </summary>
        public Int64 Codigo
        {
            get { return _codigo; }
            set { if (!_codigo.Equals(value)) { _codigo = value; PropertyHasChanged("Codigo"); } }
        }

        private string _nome = string.Empty;
        public string Nome 
        {
            get { return _nome; }
            // Null becomes empty and outer spaces are cut before the comparison, so setting "  ab
            // " stores "ab" and a later "ab" raises no change; the other string setters use the
            // same normalization.
            set { if (value == null) value= string.Empty; value = value.Trim(); if (!_nome.Equals(value)) { _nome = value; PropertyHasChanged("Nome"); } }
        }

        private string _alteracaoPermitidaCodigo = string.Empty;
        public string AlteracaoPermitidaCodigo 
        {
            get { return _alteracaoPermitidaCodigo; }
            set { if (value == null) value= string.Empty; value = value.Trim(); if (!_alteracaoPermitidaCodigo.Equals(value)) { _alteracaoPermitidaCodigo = value; PropertyHasChanged("AlteracaoPermitidaCodigo"); } }
        }

        private string _alteracaoPermitidaDescricao = string.Empty;
        public string AlteracaoPermitidaDescricao 
        {
            get { return _alteracaoPermitidaDescricao; }
            set { if (value == null) value= string.Empty; value = value.Trim(); if (!_alteracaoPermitidaDescricao.Equals(value)) { _alteracaoPermitidaDescricao = value; PropertyHasChanged("AlteracaoPermitidaDescricao"); } }
        }

        private string _alteracaoPermitidaTipo = string.Empty;
        public string AlteracaoPermitidaTipo 
        {
            get { return _alteracaoPermitidaTipo; }
            set { if (value == null) value= string.Empty; value = value.Trim(); if (!_alteracaoPermitidaTipo.Equals(value)) { _alteracaoPermitidaTipo = value; PropertyHasChanged("AlteracaoPermitidaTipo"); } }
        }

        private string _tipoCSV = string.Empty;
        public string TipoCSV 
        {
            get { return _tipoCSV; }
            set { if (value == null) value= string.Empty; value = value.Trim(); if (!_tipoCSV.Equals(value)) { _tipoCSV = value; PropertyHasChanged("TipoCSV"); } }
        }

        #endregion

        #region Mandatory Implementation

        /// <summary>
        /// CSLA uses this value for equality and hash codes, so two instances with the same Id
        /// compare equal.
        /// </summary>
        protected override object GetIdValue() 
        { 
            return _id; 
        }

        private void AddCustomRules() 
        {
            
        }

        /// <summary>
        /// Only Nome is required (at most 255 chars); the other strings have length caps alone (10,
        /// 255, 50, 50), so empty values pass. These rules run on each property change and on every
        /// CheckRules call.
        /// </summary>
        private void AddCommonRules() 
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("AlteracaoPermitidaCodigo", 10));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("AlteracaoPermitidaDescricao", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("AlteracaoPermitidaTipo", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoCSV", 50));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Protected so that instances come from the data portal or from GetChild.
        /// </summary>
        protected EscopoMELMELINSerpro() 
        { 
            /* require use of factory method */
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Carries the single Guid that the data portal uses to pick the DataPortal_Fetch or
        /// DataPortal_Delete overload.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        #endregion

        #region Factory Methods

        public static EscopoMELMELINSerpro New()
        {
            return DataPortal.Create<EscopoMELMELINSerpro>();
        }

        public static EscopoMELMELINSerpro Get(Guid id) 
        {
            return DataPortal.Fetch<EscopoMELMELINSerpro>(new Criteria(id));
        }

        public static void Delete(Guid id) 
        {
            DataPortal.Delete(new Criteria(id));
        }

        public static void DeleteAll()
        {
            // Uses the same delete path as Delete with Guid.Empty as the id; which rows the
            // procedure removes for that id is decided in the database.
            DataPortal.Delete(new Criteria(Guid.Empty));
        }

        /// <summary>
        /// RunLocal keeps creation on the client with no database call; CheckRules runs here so a
        /// new object already reports its broken rules, such as the empty Nome.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// A failed Open is wrapped in DatabaseConnectionException together with the connection;
        /// the using block closes the connection once the fetch ends.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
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
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria) 
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaEscopoSerpro_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, no column is loaded: the object keeps its
                    // constructor defaults, including its fresh Guid, and only the rules are
                    // checked.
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
        /// Fields are assigned directly, bypassing the setters, so stored values are not trimmed
        /// and nothing is marked changed. SafeDataReader returns empty strings for NULL columns,
        /// which matches the setters' empty-string convention. Any read error becomes a
        /// DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Populate the properties
            try
            {
                _id = dr.GetGuid("Id");
                _codigo = dr.GetInt64("Codigo");
                _nome = dr.GetString("Nome");
                _alteracaoPermitidaCodigo = dr.GetString("AlteracaoPermitidaCodigo");
                _alteracaoPermitidaDescricao = dr.GetString("AlteracaoPermitidaDescricao");
                _alteracaoPermitidaTipo = dr.GetString("AlteracaoPermitidaTipo");
                _tipoCSV = dr.GetString("TipoCSV");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Save calls this for a new object; the Add procedure and UpdateChildren share the same
        /// open connection.
        /// </summary>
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

        private void ExecuteInsert(SqlConnection cn) 
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaEscopoSerpro_Add";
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

        /// <summary>
        /// Empty strings go to the procedure as NULL: TipoCSV "" is sent as DBNull typed
        /// varchar(max) (size -1), while "X" is sent with its inferred type. Id, Codigo and Nome
        /// are always sent as they are. Because a fetch turns NULL back into "", the value stays
        /// the same across a save and a reload.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm) 
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Nome", _nome);

            if (_alteracaoPermitidaCodigo.Length > 0)
                cm.Parameters.AddWithValue("@AlteracaoPermitidaCodigo", _alteracaoPermitidaCodigo);
            else
                cm.Parameters.Add("@AlteracaoPermitidaCodigo", SqlDbType.VarChar, -1).Value = System.DBNull.Value;

            if (_alteracaoPermitidaDescricao.Length > 0)
                cm.Parameters.AddWithValue("@AlteracaoPermitidaDescricao", _alteracaoPermitidaDescricao);
            else
                cm.Parameters.Add("@AlteracaoPermitidaDescricao", SqlDbType.VarChar, -1).Value = System.DBNull.Value;

            if (_alteracaoPermitidaTipo.Length > 0)
                cm.Parameters.AddWithValue("@AlteracaoPermitidaTipo", _alteracaoPermitidaTipo);
            else
                cm.Parameters.Add("@AlteracaoPermitidaTipo", SqlDbType.VarChar, -1).Value = System.DBNull.Value;

            if (_tipoCSV.Length > 0)
                cm.Parameters.AddWithValue("@TipoCSV", _tipoCSV);
            else
                cm.Parameters.Add("@TipoCSV", SqlDbType.VarChar, -1).Value = System.DBNull.Value;
        }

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
                // The update procedure runs only when IsDirty is set, so saving an unchanged
                // object leaves the row alone; UpdateChildren still runs either way.
                if (this.IsDirty) ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn) 
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaEscopoSerpro_Update";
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

        /// <summary>
        /// Builds the same parameter set as AddInsertParameters, with the same NULL-for-empty
        /// handling; the two lists must be kept in step when a column changes.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm) 
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Codigo", _codigo);
            cm.Parameters.AddWithValue("@Nome", _nome);

            if (_alteracaoPermitidaCodigo.Length > 0)
                cm.Parameters.AddWithValue("@AlteracaoPermitidaCodigo", _alteracaoPermitidaCodigo);
            else
                cm.Parameters.Add("@AlteracaoPermitidaCodigo", SqlDbType.VarChar, -1).Value = System.DBNull.Value;

            if (_alteracaoPermitidaDescricao.Length > 0)
                cm.Parameters.AddWithValue("@AlteracaoPermitidaDescricao", _alteracaoPermitidaDescricao);
            else
                cm.Parameters.Add("@AlteracaoPermitidaDescricao", SqlDbType.VarChar, -1).Value = System.DBNull.Value;

            if (_alteracaoPermitidaTipo.Length > 0)
                cm.Parameters.AddWithValue("@AlteracaoPermitidaTipo", _alteracaoPermitidaTipo);
            else
                cm.Parameters.Add("@AlteracaoPermitidaTipo", SqlDbType.VarChar, -1).Value = System.DBNull.Value;

            if (_tipoCSV.Length > 0)
                cm.Parameters.AddWithValue("@TipoCSV", _tipoCSV);
            else
                cm.Parameters.Add("@TipoCSV", SqlDbType.VarChar, -1).Value = System.DBNull.Value;
        }
        
        private void UpdateChildren(SqlConnection cn) 
        {
        }

        /// <summary>
        /// Save calls this for an object marked for deletion; it reuses the criteria-based delete
        /// with the object's own Id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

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

        private void ExecuteDelete(SqlConnection cn, Criteria criteria) 
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaEscopoSerpro_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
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

        #endregion

        /// <summary>
        /// Builds an instance from the reader's current row without going through the data portal;
        /// MarkOld clears IsNew and IsDirty, so a later save updates the row instead of inserting
        /// it.
        /// </summary>
        internal static EscopoMELMELINSerpro GetChild(SafeDataReader dr)
        {
            EscopoMELMELINSerpro child = new EscopoMELMELINSerpro();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// The caller supplies an already open connection. The delete runs only when the object is
        /// dirty and not new; afterward MarkNew flags it as new, so saving it again would insert
        /// it.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty) 
                return;
                
            if (this.IsNew) return;
            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }
        
        public override EscopoMELMELINSerpro Save()
        {
           return base.Save();
        }

        /// <summary>
        /// Always throws. A message that names the FK constraint becomes a
        /// DatabaseValidationException with text from MensagemRestricao. Error number 50000, which
        /// SQL Server uses for RAISERROR with a message string, passes the procedure's own message
        /// through. Any other SqlException is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex) 
        {
            if (ex.Message.Contains("FK_TabelaEscoposSerpro_ProcedimentosEscoposSerpro"))
                throw new DatabaseValidationException(MensagemRestricao.FK_TabelaEscoposSerpro_ProcedimentosEscoposSerpro);
	   
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        #region SoftFinanceiro Custom Code

        #region TryGet

        /// <summary>
        /// Returns a Mensagem instead of throwing. If Get fails, businessObject stays null and
        /// CatchGetBlock fills in the message. With verificarHasData set and HasData false, the
        /// message comes from RegistroNaoEncontrado and the type name, and businessObject is still
        /// assigned.
        /// </summary>
        public static Mensagem TryGet(Guid id, out EscopoMELMELINSerpro businessObject, bool verificarHasData)
        {
            var mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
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
        /// This overload always runs the HasData check.
        /// </summary>
        public static Mensagem TryGet(Guid id, out EscopoMELMELINSerpro businessObject)
        {
           return TryGet(id, out businessObject, true);
        }

        #endregion

        #region TryNew

        /// <summary>
        /// On failure businessObject stays null and CatchNewBlock fills in the returned message.
        /// </summary>
        public static Mensagem TryNew(out EscopoMELMELINSerpro businessObject)
        {
            var mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        #region TryDelete

        /// <summary>
        /// Exceptions from the delete are turned into the returned message by CatchDeleteBlock.
        /// </summary>
        public static Mensagem TryDelete(Guid id)
        {
            var mensagem = new Mensagem();

            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        #endregion

        #region TryDeleteAll

        /// <summary>
        /// Uses the same CatchDeleteBlock handling as TryDelete.
        /// </summary>
        public static Mensagem TryDeleteAll()
        {
            var mensagem = new Mensagem();

            try
            {
                DeleteAll();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
             return mensagem;
        }


        #endregion

        #region TrySave

        public static Mensagem TrySave(ref EscopoMELMELINSerpro businessObject)
        {
            var mensagem = new Mensagem();
            
            // The exception is thrown and caught at once so that its stack trace can be placed in
            // the ArgumentoNulo message.
            try { if (businessObject == null) throw new ArgumentNullException("businessObject"); }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // An invalid object is never saved; the text of its broken rules goes into the
                // message.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }
                    
                // ApplyEdit commits any pending BeginEdit before saving. Save returns a new
                // instance, which the ref parameter hands back to the caller; if Save throws, the
                // caller keeps the previous reference.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch(Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        #endregion

    }
}
