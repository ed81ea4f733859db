/*
 * Holds a single adjusted date/time record with a user name, an alteration timestamp and a record
 * Guid, as a CSLA business object stored through SQL Server stored procedures. The static
 * factories go through DataPortal, which calls the matching DataPortal_* method. Each of those
 * methods opens its own connection, wraps a failed open in DatabaseConnectionException and then
 * runs one stored procedure. Fetch copies one row into the fields, rechecks validation and calls
 * an empty child hook. Insert, update and delete send the fields as parameters. SQL errors
 * numbered 50000 become DatabaseValidationException; any other SQL error is rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Xml.Serialization;
using Csla;
using OtimizaCsla;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using PrincipalLibrary.Historicos;

namespace SIV.Library.Parametros
{
    [Serializable]
    public class HistoricoDataHora : HistoricoBusinessBase<HistoricoDataHora>
    {

        #region Business Methods


        /// <summary>
        /// Defaults to 1 and is replaced only by a fetched row, so a new object inserts with Id 1,
        /// the same value the static Get and Delete pass in their Criteria.
        /// </summary>
        private int _id = 1;
        [System.ComponentModel.DataObjectField(true, true)]

        [NotNotifyPropertyChange]
        public int Id
        {
            get { return _id; }
        }


        /// <summary>
        /// The identity reported to the CSLA base is the record Guid, not the numeric Id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }
        #region Propriedades

        /// <summary>
        /// Both dates start at the current time, so a freshly created object already satisfies the
        /// StringRequired rules on the two date strings.
        /// </summary>
        private SmartDate _dataHoraAjustada = new SmartDate(InternalDateTime.Now );
        private string _dataHoraAjustadaString = string.Empty;

        public DateTime DataHoraAjustada
        {
            get { return _dataHoraAjustada.Date; }
            set
            {
                // Comparing before assigning means that setting the same DateTime raises no
                // notification and leaves IsDirty unchanged.
                if (!_dataHoraAjustada.Date.Equals(value))
                {
                    _dataHoraAjustada = new SmartDate(value);
                    _dataHoraAjustadaString = _dataHoraAjustada.ToString("dd/MM/yyyy HH:mm:ss");
                    // Both names are notified because the DateTime and the string properties read
                    // the same SmartDate.
                    PropertyHasChanged("DataHoraAjustada");
                    PropertyHasChanged("DataHoraAjustadaString");
                }
            }
        }
        public string DataHoraAjustadaString
        {
            // Reads the SmartDate's Text, so this string follows DataHoraAjustada and the reverse
            // also holds.
            get { return _dataHoraAjustada.Text; }
            set
            {
                // Null is turned into an empty string so that the Text assignment and the required
                // rule always receive a string.
                if (value == null) value = string.Empty;
                if (!_dataHoraAjustada.Equals(value))
                {
                    // Assigning Text parses the string into the SmartDate. Only the string name is
                    // notified here; the dependency registered in AddCommonRules reruns the rules
                    // for the DateTime side.
                    _dataHoraAjustada.Text = value;
                    PropertyHasChanged("DataHoraAjustadaString");
                }
            }
        }//EndPropertiey


        private string _usuarioNome = string.Empty;
        public string UsuarioNome
        {
            get
            {
                return _usuarioNome;
            }
            set
            {
                if (value == null) value = string.Empty;
                // The value is trimmed before the comparison, so padding alone never marks the
                // object dirty, and the 50-character limit applies to the trimmed text.
                value = value.Trim();
                if (!_usuarioNome.Equals(value))
                {
                    _usuarioNome = value;
                    PropertyHasChanged("UsuarioNome");
                }
            }
        }//EndPropertiey


        private SmartDate _dataHoraAlteracao = new SmartDate(InternalDateTime.Now );
        private string _dataHoraAlteracaoString = string.Empty;
        [NotNotifyPropertyChange]
        public DateTime DataHoraAlteracao
        {
            get { return _dataHoraAlteracao.Date; }
            set
            {
                // Same pattern as DataHoraAjustada: no notification when the value is unchanged,
                // and both property names are raised when it changes.
                if (!_dataHoraAlteracao.Date.Equals(value))
                {
                    _dataHoraAlteracao = new SmartDate(value);
                    _dataHoraAlteracaoString = _dataHoraAlteracao.ToString("dd/MM/yyyy HH:mm:ss");
                    PropertyHasChanged("DataHoraAlteracao");
                    PropertyHasChanged("DataHoraAlteracaoString");
                }
            }
        }
        public string DataHoraAlteracaoString
        {
            get { return _dataHoraAlteracao.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataHoraAlteracao.Equals(value))
                {
                    _dataHoraAlteracao.Text = value;
                    PropertyHasChanged("DataHoraAlteracaoString");
                }
            }
        }//EndPropertiey

        /// <summary>
        /// A new Guid for each instance, replaced by RegistroId on fetch. It is sent on insert but
        /// not on update, so an update leaves the stored Guid as it is.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            get { return _registroId; }
        }
        #endregion

        #region Regras de Validacao

        #region Regras Comuns

        private void AddCustomRules()
         {
         }

        private void AddCommonRules()
        {
            // The required check runs on the string form, because a DateTime value is never empty.
            ValidationRules.AddRule(CommonRules.StringRequired, "DataHoraAjustadaString");
            // The final true makes the dependency work both ways, so a change to either the
            // DateTime or the string reruns the rules of the other.
            ValidationRules.AddDependantProperty("DataHoraAjustada", "DataHoraAjustadaString", true);
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UsuarioNome", 50));
            ValidationRules.AddRule(CommonRules.StringRequired, "DataHoraAlteracaoString");
            ValidationRules.AddDependantProperty("DataHoraAlteracao", "DataHoraAlteracaoString", true);

        }

        #endregion
        /// <summary>
        /// CSLA calls this to register rules; common rules are added before custom ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #endregion

        #region Factory Methods


        /// <summary>
        /// Protected so that instances come only from the factories below, through DataPortal.
        /// </summary>
        protected HistoricoDataHora()
        { /* require use of factory methods */ }

        public static HistoricoDataHora New()
        {
            // DataPortal.Create runs DataPortal_Create, which only checks the rules against the
            // default field values.
            return DataPortal.Create<HistoricoDataHora>();
        }

        public static HistoricoDataHora Get()
        {
            // Always fetches the row with Id 1. RowNotFoundException is raised if that row is
            // missing.
            return DataPortal.Fetch<HistoricoDataHora>(new Criteria(1));
        }

        public static void Delete()
        {
            // Deletes the row with Id 1 without loading it first.
            DataPortal.Delete(new Criteria(1));
        }

        #endregion

        #region Data Access

        #region Class Criteria
        [Serializable()]
        protected class Criteria
        {
            public int Id;
            public Criteria(int id)
            {
                this.Id = id;
            }
        }
        #endregion


        /// <summary>
        /// RunLocal keeps creation in the calling process, because no database work is done here.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // A connection is created per operation and disposed by the using block, even when the
            // fetch throws.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // The wrapper carries the connection along with the original error.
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
                cm.CommandText = "GetHistoricoDataHora";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                // SafeDataReader returns default values instead of failing on database nulls.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Fetching writes fields directly and skips the property setters, so the rules
                    // are checked here to make the broken-rule list match the stored data.
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Valid the existence of data (throw RowNotFoundException)
            if (!dr.Read())
                throw new RowNotFoundException();

            try
            {
                _id = dr.GetInt32("Id");
                _dataHoraAjustada = dr.GetSmartDate("DataHoraAjustada");
                _dataHoraAjustadaString = _dataHoraAjustada.ToString("dd/MM/yyyy HH:mm:ss");

                _usuarioNome = dr.GetString("UsuarioNome");

                // DataHoraAlteracao is not read from the row but reset to now on every fetch, so a
                // later update writes the time of the fetch, not the stored time.
                _dataHoraAlteracao = new SmartDate(InternalDateTime.Now);
                _dataHoraAlteracaoString = _dataHoraAlteracao.ToString("dd/MM/yyyy HH:mm:ss");

                _registroId = dr.GetGuid("RegistroId");

            }
            catch(Exception ex)
            {
                // Any read or conversion error, such as a missing column, is wrapped in
                // DataReaderException.
                throw new DataReaderException(ex);
            }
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
                    throw new DatabaseConnectionException(cn, ex);
                }
                // The insert runs before the child hook on the same open connection.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddHistoricoDataHora";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed insert never continues
                    // silently.
                    CheckDataBaseRules(ex);
                }
            }
        }
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            // DBValue sends DBNull for an empty SmartDate instead of a date value.
            cm.Parameters.AddWithValue("@DataHoraAjustada", _dataHoraAjustada.DBValue);
            cm.Parameters.AddWithValue("@UsuarioNome", _usuarioNome);
            cm.Parameters.AddWithValue("@DataHoraAlteracao", _dataHoraAlteracao.DBValue);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);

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

                // if we're not dirty then don't update the database
                if (this.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateHistoricoDataHora";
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
        /// Same as the insert parameters except that RegistroId is not sent.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@DataHoraAjustada", _dataHoraAjustada.DBValue);
            cm.Parameters.AddWithValue("@UsuarioNome", _usuarioNome);
            cm.Parameters.AddWithValue("@DataHoraAlteracao", _dataHoraAlteracao.DBValue);

        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Unlike the static Delete, this uses the object's current _id, which is the fetched
            // Id or the default 1.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Reached both from the static Delete and from DeleteSelf, with a Criteria that carries
        /// only the Id.
        /// </summary>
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
                cm.CommandText = "DeleteHistoricoDataHora";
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
        #endregion

        #region PartialMethod
        public override HistoricoDataHora Save()
        {
            // Delegates to CSLA, which chooses insert, update or delete from IsNew and IsDeleted
            // and returns the saved object.
            return base.Save();
        }
        #endregion

        #region Private Methods
        private void CheckDataBaseRules(SqlException ex)
        {
            // check for SQL exceptions caused by DB rule violations
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;

        }

        #endregion
    } //EndClass
} //EndNameSpace
