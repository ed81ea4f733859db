/*
 * Read-only CSLA object holding one status row returned by the GetWatchDogMonitoramento stored
 * procedure: an id, a MonitoramentoDataHora timestamp and two EspacoDisponivelEmDiscoLinha values.
 * Get goes through DataPortal to DataPortal_Fetch, which opens the connection and reads only the
 * first row, throwing RowNotFoundException when the procedure returns none.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using System.Data.SqlClient;

namespace SIV.Library.MPI.MonitoramentoVideo
{
    [Serializable]
    public class WatchDogMonitoramento : ReadOnlyBase<WatchDogMonitoramento>
    {
        private int _id = 0;
        /// <summary>
        /// Today's date is the default, and its EmptyIsMin setting is reused when the fetched
        /// column is NULL.
        /// </summary>
        private SmartDate _monitoramentoDataHora = new SmartDate(DateTime.Today);
        private double _espacoDisponivelEmDiscoLinha1 = 0.0;
        private double _espacoDisponivelEmDiscoLinha2 = 0.0;

        #region Propriedades

        [DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        public DateTime MonitoramentoDataHora
        {
            get { return _monitoramentoDataHora.Date; }
        }

        public string MonitoramentoDataHoraString
        {
            get { return _monitoramentoDataHora.Text; }
        }

        public Double EspacoDisponivelEmDiscoLinha1
        {
            get { return _espacoDisponivelEmDiscoLinha1; }
        }

        public Double EspacoDisponivelEmDiscoLinha2
        {
            get { return _espacoDisponivelEmDiscoLinha2; }
        }

        #endregion

        protected override object GetIdValue()
        {
            return _id;
        }

        #region Construtores

        private WatchDogMonitoramento() { /* empty */ }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Passes a Criteria with Id 0; ExecuteFetch never reads it, so every call returns whatever
        /// row the procedure yields first.
        /// </summary>
        public static WatchDogMonitoramento Get()
        {
            return DataPortal.Fetch<WatchDogMonitoramento>(new Criteria());
        }

        #endregion

        #region DataAccess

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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                // The procedure is called with no parameters, so which row comes back is decided
                // entirely by the database.
                cm.CommandText = "GetWatchDogMonitoramento";

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Extra rows beyond the first are ignored; an empty result raises
            // RowNotFoundException.
            if (!dr.Read())
                throw new RowNotFoundException();

            try
            {
                _id = dr.GetInt32("Id");
                _monitoramentoDataHora = dr.GetSmartDate("MonitoramentoDataHora", _monitoramentoDataHora.EmptyIsMin);
                _espacoDisponivelEmDiscoLinha1 = dr.GetDouble("EspacoDisponivelEmDiscoLinha1");
                _espacoDisponivelEmDiscoLinha2 = dr.GetDouble("EspacoDisponivelEmDiscoLinha2");
            }
            catch (Exception ex)
            {
                // Read and conversion errors, such as a missing column or a non-double value, are
                // wrapped in DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Serializable so DataPortal can pass it to DataPortal_Fetch; the parameterless
        /// constructor is the one Get uses.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int Id;

            public Criteria(int id)
            {
                Id = id;
            }

            public Criteria()
            {

            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

    }
}
