/*
 * Csla editable root for one SQL Server row of recognition settings: two integer layout values and
 * a product key, identified by an int Id. The static factories go through the Csla DataPortal,
 * which calls back into the DataPortal_ methods. Each of those methods opens its own connection
 * and runs one stored procedure. Insert reads the new Id from an output parameter, and update runs
 * only when the object is dirty. SQL errors numbered 50000 become a validation exception, while
 * any other SQL error is rethrown.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.MPI.Preferencias.TalberiaOCR
{
    [Serializable]
    public class MPITalberiaOCR : BusinessBase<MPITalberiaOCR>
    {
        private int _id = 0;
        private int _distanciaEntreLinhas;
        private int _alturaMaximaCaracter;
        private byte[] _productKey;
        /// <summary>
        /// The value is stored and PropertyHasChanged called only when it differs, so assigning the
        /// same number leaves IsDirty unchanged.
        /// </summary>
        public int DistanciaEntreLinhas { get { return _distanciaEntreLinhas; } set { if (!_distanciaEntreLinhas.Equals(value)) { _distanciaEntreLinhas = value; PropertyHasChanged("DistanciaEntreLinhas"); } } }
        public int AlturaMaximaCaracter { get { return _alturaMaximaCaracter; } set { if (!_alturaMaximaCaracter.Equals(value)) { _alturaMaximaCaracter = value; PropertyHasChanged("AlturaMaximaCaracter"); } } }
        /// <summary>
        /// object.Equals compares the array references, so a new array holding the same bytes still
        /// counts as a change and marks the object dirty.
        /// </summary>
        public byte[] ProductKey { get { return _productKey; } set { if (!object.Equals(_productKey, value)) { _productKey = value; PropertyHasChanged("ProductKey"); } } }
        /// <summary>
        /// Marks Id as primary key and identity column for data-binding tools; it has no setter
        /// because fetch and insert fill it.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id { get { return _id; } }
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Empty hooks called from AddBusinessRules, so no validation rules are added here.
        /// </summary>
        private void AddCustomRules() { }
        private void AddCommonRules() { }
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Protected, so outside code goes through New, Get or Delete; the data portal creates the
        /// instances itself.
        /// </summary>
        protected MPITalberiaOCR() { /* require use of factory methods */ }

        public static MPITalberiaOCR New()
        {
            return DataPortal.Create<MPITalberiaOCR>();
        }

        public static MPITalberiaOCR Get(int id)
        {
            return DataPortal.Fetch<MPITalberiaOCR>(new Criteria(id));
        }

        public static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// RunLocal makes the data portal run this on the calling side; creation touches no
        /// database and only runs the rule check on the default values.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // One connection per call, disposed by the using block even when the fetch throws.
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open is rethrown as DatabaseConnectionException carrying the
                    // connection and the original error; insert, update and delete wrap failures
                    // the same way.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetMPITalberiaOCR";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // The row's fields are loaded before CheckRules, so the rules see fetched values;
                // FetchChildren does nothing.
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // No row for the Id throws RowNotFoundException; this happens before the try, so it is
            // not wrapped. Only the first row is read.
            if (!dr.Read())
                throw new RowNotFoundException();

            try
            {
                // value properties
                _id = dr.GetInt32("Id");
                _distanciaEntreLinhas = dr.GetInt32("DistanciaEntreLinhas");
                _alturaMaximaCaracter = dr.GetInt32("AlturaMaximaCaracter");
                // A missing column or a value of another type throws inside the try and comes out
                // wrapped in DataReaderException.
                _productKey = (byte[])dr["Productkey"];
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr) { /*nao tem filhos */ }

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

                // ExecuteInsert sets _id from the output parameter before UpdateChildren runs;
                // UpdateChildren does nothing here.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddMPITalberiaOCR";

                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on both of its branches, so when ExecuteNonQuery
                    // fails, the @NewId read below is never reached.
                    CheckDataBaseRules(ex);
                }

                // get ID value. Dont initialize the Id because it is readonly
                _id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // value properties
            cm.Parameters.AddWithValue("@DistanciaEntreLinhas", _distanciaEntreLinhas);
            cm.Parameters.AddWithValue("@AlturaMaximaCaracter", _alturaMaximaCaracter);

            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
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

                // An unchanged object skips the update procedure, but the connection is still
                // opened and UpdateChildren still called.
                if (IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateMPITalberiaOCR";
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
            // value properties
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@DistanciaEntreLinhas", _distanciaEntreLinhas);
            cm.Parameters.AddWithValue("@AlturaMaximaCaracter", _alturaMaximaCaracter);
        }

        private void UpdateChildren(SqlConnection cn) { /*nao tem filhos */ }

        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by the current _id, which is 0 for an object that was never fetched or
            // inserted.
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

                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "DeleteMPITalberiaOCR";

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
        /// Only forwards to base.Save; the object it returns, which may be a new copy from the data
        /// portal, holds the saved state.
        /// </summary>
        public override MPITalberiaOCR Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server uses error number 50000 when a procedure raises an error from a message
            // string instead of a message id. Those errors become a DatabaseValidationException
            // with a fixed message, and any other SqlException is rethrown.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
            else
                throw ex;
        }

        #region Criteria

        /// <summary>
        /// Serializable so the data portal can carry it across process boundaries; it holds only
        /// the Id that fetch and delete use.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public int Id;

            public Criteria(int id)
            {
                Id = id;
            }
        }

        #endregion
    }
}
