/*
 * Fetches one record by integer id from a stored procedure, and can insert, update or delete it
 * through matching procedures. Each root DataPortal_* method opens its own connection and passes
 * it to an Execute* helper. The internal *Child methods reuse those helpers on a connection the
 * caller owns. Properties record edits through PropertyHasChanged, which drives IsDirty and the
 * Descricao rules. SQL errors on write paths go through CheckDataBaseRules, which always throws.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using Csla.Validation;

namespace SIV.Library.Tabelas.TabelaEscoposDravolin
{
    /// <summary>
    /// Editable record for one scope under the Dravolin table, keyed by certificate type, with full
    /// create, fetch, update and delete.
    /// </summary>
    [Serializable()]
    public class EscopoDravolin : BusinessBase<EscopoDravolin>
    {
        #region Atributos
        private int _id;
        private int _tipoCsvId;
        #endregion

        #region Propriedades
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }
        public int TipoCsvId
        {
            get
            {
                return _tipoCsvId;
            }
            set
            {
                // Assigning the current value again does not mark the object dirty.
                if (!_tipoCsvId.Equals(value))
                {
                    _tipoCsvId = value;
                    PropertyHasChanged("TipoCsvId");
                }
            }
        }
        private string _descricao = string.Empty;
        public string Descricao
        {
            get
            {
                return _descricao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // Null becomes empty and the value is trimmed before comparing, so setting "  X "
                // when the field is "X" counts as no change.
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }
        #endregion

        #region Business Methods
        protected override object GetIdValue()
        {
            // CSLA uses this for Equals and GetHashCode, so two unsaved objects, both with id 0,
            // share the same identity value.
            return _id;
        }
        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // The required rule fails on an empty Descricao, and the setter turns null into empty,
            // so a blank description always leaves the object invalid.
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Constructor
        protected EscopoDravolin() { }
        #endregion

        #region Factory Methods
        public static EscopoDravolin New()
        {
            // Goes through DataPortal_Create, which runs on the client and only checks rules, so
            // the new object starts out invalid because Descricao is empty.
            return DataPortal.Create<EscopoDravolin>();
        }
        public static EscopoDravolin Get(int id)
        {
            return DataPortal.Fetch<EscopoDravolin>(new Criteria(id));
        }
        public static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }
        #endregion

        #region Data Access
        [Serializable()]
        protected class Criteria
        {
            public int Id;
            public Criteria(int id)
            {
                Id = id;
            }
        }
        /// <summary>
        /// RunLocal keeps creation on the client, since it needs no database access.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaEscoposDravolin";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // If no row matches, the object keeps its default fields, Id 0 and an empty
                    // Descricao, and is left invalid after the rule check.
                    if (dr.Read())
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                    {
                        ValidationRules.CheckRules();
                    }
                }
            }
        }
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // The fields are written directly, skipping the property setters, so the stored
                // Descricao is not trimmed and the object is not marked dirty.
                _id = dr.GetInt32("Id");
                _tipoCsvId = dr.GetInt32("TipoCsvId");
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
            // Rules are checked again because direct field writes do not trigger validation.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                // UpdateChildren is empty here, so an insert only runs ExecuteInsert.
                UpdateChildren(cn);
            }
        }
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaEscoposDravolin_Add";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    // CheckDataBaseRules always throws, so after a SQL error control never reaches
                    // the @NewId read below.
                    CheckDataBaseRules(e);
                }

                // Reads the id the procedure wrote to the output parameter that
                // AddInsertParameters registered.
                _id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@TipoCsvId", _tipoCsvId);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            // Registered with no value and marked as output, so the procedure can return the new
            // identity.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                // A clean object skips the update call, though the connection is still opened.
                if (IsDirty)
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
                cm.CommandText = "GetTabelaEscoposDravolin_Update";
                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    CheckDataBaseRules(e);
                }

            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@TipoCsvId", _tipoCsvId);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
        }
        private void UpdateChildren(SqlConnection cn)
        {
        }
        protected override void DataPortal_DeleteSelf()
        {
            // Reuses the criteria-based delete with the current id, so deleting a saved object and
            // calling Delete(id) run the same procedure.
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaEscoposDravolin_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    CheckDataBaseRules(e);
                }
            }
        }
        #endregion

        #region Child Factory Methods
        internal static EscopoDravolin NewChild()
        {
            return New();
        }
        internal static EscopoDravolin GetChild(SafeDataReader dr)
        {
            EscopoDravolin child = new EscopoDravolin();
            // Reads the reader's current row, so the caller must already have advanced the reader
            // to a valid record.
            child.FetchObject(dr);
            // MarkOld clears IsNew and IsDirty, so a later save updates this record rather than
            // inserting it.
            child.MarkOld();
            return child;
        }
        internal void InsertChild(SqlConnection cn)
        {
            ExecuteInsert(cn);
            // Afterwards the object counts as saved: not new and not dirty.
            MarkOld();
        }
        internal void UpdateChild(SqlConnection cn)
        {
            ExecuteUpdate(cn);
            MarkOld();
        }
        internal void DeleteChild(SqlConnection cn)
        {
            // Returns without touching the database when the object is unchanged or was never
            // saved.
            if (!IsDirty) return;
            if (IsNew) return;
            ExecuteDelete(cn, new Criteria(_id));
            // After the row is deleted the object is marked new, so saving it again would insert
            // it.
            MarkNew();
        }
        #endregion

        #region Exception Handlers
        public override EscopoDravolin Save()
        {
            return base.Save();
        }
        private void CheckDataBaseRules(SqlException ex)
        {
            // The SQL error text is checked for "PK_" to detect a primary key violation. The
            // message then reports _id, which is 0 for an object not yet inserted.
            if (ex.Message.Contains("PK_"))
            {
                throw new Csla.DatabaseValidationException(String.Format("A chave primária '{0}' já existe no sistema.", _id.ToString()));
            }
            else if (ex.Number == 50000)
            {
                throw new Csla.DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }
        #endregion
    }
}
