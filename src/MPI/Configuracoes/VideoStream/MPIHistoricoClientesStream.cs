using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Data.SqlClient;



namespace SIV.Library.MPI.Configuracoes.VideoStream
{
    /// <summary>
    /// MPIHistoricoClientesStream (editable child object).<br/>
    /// This is a generated base class of <see cref="MPIHistoricoClientesStream"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an item of <see cref="MPIHistoricoClientesStreamList"/> collection.
    /// </remarks>
    [Serializable]
    public class MPIHistoricoClientesStream : BusinessBase<MPIHistoricoClientesStream>
    {
        #region Business Properties

        private int _id;
        [DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        private int _linhaNumero = default(int);
        /// <summary>
        /// Gets or sets the MPII linha numero.
        /// </summary>
        /// <value>The MPII linha numero.</value>
        public int LinhaNumero
        {
            get { return _linhaNumero; }
            set
            {

                // The object is marked dirty only when the value really changes.
                if (!_linhaNumero.Equals(value))
                {
                    _linhaNumero = value;
                    PropertyHasChanged("LinhaNumero");
                }
            }
        }

        private string _clienteIp = string.Empty;
        /// <summary>
        /// Gets or sets the client IP.
        /// </summary>
        /// <value>The client IP.</value>
        public string ClienteIp
        {
            get { return _clienteIp; }
            set
            {
                // Null is stored as an empty string, and surrounding spaces are removed, so the
                // required and length rules see the trimmed value.
                if (value == null)
                {
                    value = string.Empty;
                }


                value = value.Trim();
                if (!_clienteIp.Equals(value))
                {
                    _clienteIp = value;
                    PropertyHasChanged("ClienteIp");
                }
            }
        }

        /// <summary>
        /// A new record starts with the current time as its connection time.
        /// </summary>
        private SmartDate _dataHoraConexao = new SmartDate(Otimiza.InternalDateTime.Now);
        /// <summary>
        /// Gets or sets the DataHoraConctn.
        /// </summary>
        /// <value>The DataHoraConctn.</value>

        public DateTime DataHoraConexao
        {
            get
            { return _dataHoraConexao.Date; }
            set
            {
                if (!_dataHoraConexao.Date.Equals(value))
                {
                    _dataHoraConexao = new SmartDate(value);
                    PropertyHasChanged("DataHoraConexao");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DataHoraConctn as a string.
        /// </summary>
        /// <value>The DataHoraConctn as a string.</value>

        public string DataHoraConexaoString
        {
            get { return _dataHoraConexao.Text; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                // A null text is treated as empty. Setting the text changes the same date that
                // DataHoraConexao reads.
                if (!_dataHoraConexao.Equals(value))
                {
                    _dataHoraConexao.Text = value;
                    PropertyHasChanged("DataHoraConexaoString");
                }
            }
        }


        private Boolean _visualizacaoPermitida = default(bool);
        /// <summary>
        /// Gets or sets whether viewing is allowed.
        /// </summary>
        /// <value>Whether viewing is allowed.</value>

        public bool VisualizacaoPermitida
        {
            get { return _visualizacaoPermitida; }
            set
            {
                if (!_visualizacaoPermitida.Equals(value))
                {
                    _visualizacaoPermitida = value;
                    PropertyHasChanged("VisualizacaoPermitida");
                }
            }
        }

        /// <summary>
        /// Returns the properties current key value
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validation Rules

        /// <summary>
        /// Add custom rules for objects.
        /// </summary>
        private void AddCustomRules()
        {

        }

        /// <summary>
        /// Add object rules common for all CSLA objects.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(
                CommonRules.StringRequired,
                "ClienteIp");
            // 15 characters fits a dotted IPv4 address such as 255.255.255.255.
            ValidationRules.AddRule(
                CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("ClienteIp", 15));

            ValidationRules.AddRule(
                CommonRules.StringRequired,
                "DataHoraConexaoString");
            // A change to DataHoraConexao also rechecks the rules on DataHoraConexaoString, so the
            // required rule follows both setters.
            ValidationRules.AddDependantProperty("DataHoraConexao", "DataHoraConexaoString", true);

        }

        /// <summary>
        /// Add object rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        protected MPIHistoricoClientesStream()
        { /* Require use of factory methods */ }

        /// <summary>
        /// Factory method. Creates a new <see cref="MPIHistoricoClientesStream"/> object, that is a child of <see cref="MPIHistoricoClientesStreamList"/> collection.
        /// </summary>
        /// <returns>A reference to the created <see cref="MPIHistoricoClientesStream"/> collection.</returns>
        public static MPIHistoricoClientesStream New()
        {
            return DataPortal.Create<MPIHistoricoClientesStream>();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="MPIHistoricoClientesStream"/>, based on given criteria.
        /// </summary>
        /// <param name="id">The MPII lnha.</param>
        /// <returns>A reference to the fetched <see cref="MPIHistoricoClientesStream"/> object.</returns>
        public static MPIHistoricoClientesStream Get(int id)
        {
            return DataPortal.Fetch<MPIHistoricoClientesStream>(new Criteria(id));
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="MPIHistoricoClientesStream"/> object, based on given parameters.
        /// </summary>
        /// <param name="id">The Id of the MPII lnha.</param>
        public static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Runs on the client without a trip to the data portal server. It only checks the rules on
        /// the default values.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Criteria used to fetch and delete the object.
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

        /// <summary>
        /// Load a <see cref="MPIHistoricoClientesStream"/> object from the database, based on given criteria.
        /// </summary>
        /// <param name="criteria">The fetch criteria.</param>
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
            using (var cmm = cn.CreateCommand())
            {
                cmm.CommandType = System.Data.CommandType.StoredProcedure;
                cmm.CommandText = "GetMPIHistoricosClientesStream";
                cmm.Parameters.AddWithValue("@Id", criteria.Id);
                using (var dr = new SafeDataReader(cmm.ExecuteReader()))
                {
                    // When no row matches the id, the object keeps its default values and its
                    // broken rules are still evaluated.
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
        /// Transfer field values from datareader to BO.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetInt32("Id");
                _linhaNumero = dr.GetInt32("LinhaNumero");
                _clienteIp = dr.GetString("ClienteIp");
                // Reads the connection time as local time, and keeps the existing empty-date
                // setting of the field.
                _dataHoraConexao = dr.GetSmartDate("DataHoraConexao", _dataHoraConexao.EmptyIsMin, System.DateTimeKind.Local);
                _visualizacaoPermitida = dr.GetBoolean("VisualizacaoPermitida");

            }
            catch (Exception ex)
            {
                // Any read or conversion error is wrapped, so callers see one exception type for
                // bad rows.
                throw new DataReaderException(ex);
            }
            // Rules are checked after loading, so stored values that break them, such as an IP
            // longer than 15 characters, show as invalid.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Loads the child objects from the datareader.
        /// </summary>
        /// <param name="dr">The datareader.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

        #region Insert/Update/Delete
        /// <summary>
        /// Insert a <see cref="MPIHistoricoClientesStream"/> object in database.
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
            using (var cmm = cn.CreateCommand())
            {
                cmm.CommandType = System.Data.CommandType.StoredProcedure;
                cmm.CommandText = "AddMPIHistoricosClientesStream";
                AddInsertParameters(cmm);
                try
                {
                    cmm.ExecuteNonQuery();
                    // get identity
                }
                catch (SqlException ex)
                {
                    // Errors raised by the procedures as validation errors become
                    // DatabaseValidationException; others are thrown again.
                    CheckDataBaseRules(ex);
                }
                // The identity comes back through the @NewId output parameter, which the procedure
                // must set.
                _id = (int)(cmm.Parameters["@NewId"].Value);
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@LinhaNumero", _linhaNumero);

            cm.Parameters.AddWithValue("@ClienteIp", _clienteIp);

            cm.Parameters.AddWithValue("@DataHoraConexao", _dataHoraConexao.DBValue);

            cm.Parameters.AddWithValue("@VisualizacaoPermitida", _visualizacaoPermitida);

            // Output parameter that receives the identity of the new row.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
        }

        /// <summary>
        /// Update a <see cref="MPIHistoricoClientesStream"/> object in the database.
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
                // A clean object is not written again. UpdateChildren still runs.
                if (base.IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cmm = cn.CreateCommand())
            {
                cmm.CommandType = System.Data.CommandType.StoredProcedure;
                cmm.CommandText = "UpdateMPIHistoricosClientesStream";
                AddUpdateParameters(cmm);
                try
                {
                    cmm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@LinhaNumero", _linhaNumero);

            cm.Parameters.AddWithValue("@ClienteIp", _clienteIp);

            cm.Parameters.AddWithValue("@DataHoraConexao", _dataHoraConexao.DBValue);
            cm.Parameters.AddWithValue("@VisualizacaoPermitida", _visualizacaoPermitida);

        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Self delete the <see cref="MPIHistoricoClientesStream"/> object from database.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by the current id, so an object that was never saved uses an id of zero.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Delete the <see cref="MPIHistoricoClientesStream"/> object from database.
        /// </summary>
        /// <param name="criteria">The delete criteria.</param>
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
            using (var cmm = cn.CreateCommand())
            {
                cmm.CommandType = System.Data.CommandType.StoredProcedure;
                cmm.CommandText = "DeleteMPIHistoricosClientesStream";
                cmm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cmm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        internal static MPIHistoricoClientesStream NewChild()
        {
            return MPIHistoricoClientesStream.New();
        }

        internal static MPIHistoricoClientesStream GetChild(SafeDataReader dr)
        {
            // Builds the object straight from the reader without going through the data portal.
            // MarkOld then makes it count as saved and not dirty.
            MPIHistoricoClientesStream nF = new MPIHistoricoClientesStream();
            nF.FetchObject(dr);
            nF.MarkOld();
            return nF;
        }

        internal void InsertChild(SqlConnection cn)
        {
            // Unlike DataPortal_Insert, this uses the caller's open connection and does not call
            // UpdateChildren.
            ExecuteInsert(cn);
            // Mark the object as not new and not dirty. 
            MarkOld();
        }

        internal void UpdateChild(SqlConnection cn)
        {
            ExecuteUpdate(cn);
            // After the write the object counts as saved and clean, so a later save skips it until
            // it changes again.
            MarkOld();
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Only a changed object that was already saved is deleted. Afterwards it is marked
            // new, so saving it again would insert it.
            if (!IsDirty)
                return;

            if (IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }

        public override MPIHistoricoClientesStream Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // 50000 is the error number SQL Server gives to messages raised with RAISERROR text.
            // Those are treated as validation messages for the user.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }
        #endregion
    }
}
