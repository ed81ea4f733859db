/*
 * Loads a read-only list of escopos for one TipoCsvId through the CSLA DataPortal.
 * GetEscopoListInfo wraps the id in a FilterCriteria object. DataPortal_Fetch opens a connection
 * and hands it to ExecuteFetch. ExecuteFetch runs the GetTabelaEscopos stored procedure, and Fetch
 * turns each row into an EscopoChildInfo. GetEscopo then looks up an item by Id.
 */
using System;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;

namespace SIV.Library.Tabelas.TabelaEscopos
{
    [Serializable()]
    public class EscopoListInfo : ReadOnlyListBase<EscopoListInfo, EscopoChildInfo>
    {
        #region Factory Methods

        public static EscopoListInfo GetEscopoListInfo(int tipoCsvId)
        {
            return DataPortal.Fetch<EscopoListInfo>(new FilterCriteria(tipoCsvId));
        }

        private EscopoListInfo()
        {
            /* require use of factory methods */ }

        #endregion

        #region Data Access

        /// <summary>
        /// The DataPortal chooses the DataPortal_Fetch overload whose parameter matches this type,
        /// and the type must be serializable to pass through the portal.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public int TipoCsvId;

            public FilterCriteria(int tipoCsvId)
            {
                this.TipoCsvId = tipoCsvId;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Only failures from Open are wrapped here; errors from the command or the
                    // reader propagate unchanged.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaEscopos";
                cm.Parameters.AddWithValue("@TipoCsvId", criteria.TipoCsvId);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    Fetch(dr);
                }
            }
        }

        private void Fetch(SafeDataReader dr)
        {
            // Load Child
            RaiseListChangedEvents = false;
            // The list is read-only outside loading, so it is unlocked only while rows are added.
            // ListChanged events are suppressed so the rows do not raise one event each.
            IsReadOnly = false;
            while (dr.Read())
            {
                this.Add(EscopoChildInfo.GetEscopoChildInfo(dr));
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion

        /// <summary>
        /// Scans the items in order and returns the first one with a matching Id, or null. For
        /// example, with Ids 3 and 7, passing 7 returns the second item and passing 9 returns null.
        /// </summary>
        public EscopoChildInfo GetEscopo(int escopoId)
        {
            foreach (EscopoChildInfo escopoInfo in this)
                if (escopoInfo.Id.Equals(escopoId))
                    return escopoInfo;

            return null;
        }
    }
}
