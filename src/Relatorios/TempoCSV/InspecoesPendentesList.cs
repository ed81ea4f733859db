/*
 * Loads, through the CSLA data portal, the rows returned by the GetTempoCSV stored procedure for a
 * cutoff three hours before the application's current time. GetTempoCSV calls DataPortal.Fetch,
 * which runs DataPortal_Fetch. That method opens the connection, and ExecuteFetch adds one child
 * per row read.
 */
using System;
using Csla;
using System.Data;
using System.Data.SqlClient;
using Csla.Data;

namespace SIV.Library.Relatorios.TempoCSV
{
    [Serializable]
    public class InspecoesPendentesList : ReadOnlyListBase<InspecoesPendentesList, InspecoesPendentesChildInfo>

    {
        /// <summary>
        /// Hours subtracted from the current time, so at 14:00 the cutoff is 11:00.
        /// </summary>
        private const double _TEMPOMAX = 3.0;
        #region Factory Methods

        public static InspecoesPendentesList GetTempoCSV()
            { return DataPortal.Fetch<InspecoesPendentesList>(); }

        #endregion

        #region Data Access

        [Serializable]
        private class FilterCriteria
        {
            public string Filter;
            public FilterCriteria(string filter) { Filter = filter; }
        }
        private void DataPortal_Fetch()
        {
            // List-changed events are off, and the list is writable, only while rows are added.
            // Both are switched back after the connection closes.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failed Open is rethrown as DatabaseConnectionException, carrying both the
                    // connection and the original error.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetTempoCSV";

                AddFetchParameters(cm);

                // SafeDataReader wraps the reader that GetTempoCSVChildInfo reads each row from.
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(InspecoesPendentesChildInfo.GetTempoCSVChildInfo(dr));
                    }
                }
            }
        }
        private void AddFetchParameters(SqlCommand cm)
        {
            // The cutoff comes from Otimiza.InternalDateTime rather than DateTime.Now, so it
            // follows the application's own clock.
            cm.Parameters.AddWithValue("@DataLimite", Otimiza.InternalDateTime.Now.AddHours(-_TEMPOMAX));
        }

        #endregion
    }
}
