/*
 * Loads every row of ViewServicosRealizados that matches an optional filter into a read-only list
 * through the CSLA data portal. The single factory wraps the filter in a FilterCriteria.
 * DataPortal_Fetch opens the connection and calls ExecuteFetch, which appends the filter as a
 * WHERE clause and creates one ServicosRealizadosViewChildInfo per row. No sort order is applied.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

using CoreLibrary;

namespace SIV.Library.Servicos
{
    public class ServicosRealizadosViewListInfo : ReadOnlyListBase<ServicosRealizadosViewListInfo, ServicosRealizadosViewChildInfo>
    {
        #region Factory Methods

        private ServicosRealizadosViewListInfo()
        { /* Require use of factory method */ }

        public static ServicosRealizadosViewListInfo GetServicosRealizadosViewListInfo(string filter)
        {
            return DataPortal.Fetch<ServicosRealizadosViewListInfo>(new FilterCriteria(filter));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are switched off and the read-only flag is lifted so that Add works
            // during the load; both are restored after the connection closes.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Wraps an open failure together with the connection.
                    throw new Csla.DatabaseConnectionException(
                        cn.SqlConnection, ex);
                }


                ExecuteFetch(cn, criteria);

            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                String sqlCommad = "SELECT * FROM ViewServicosRealizados";

                // An empty filter loads the whole view, and the filter text is inserted into the
                // SQL unchanged.
                if (criteria.Filter != String.Empty)
                {
                    sqlCommad = sqlCommad + " WHERE " + criteria.Filter;
                }

                cm.CommandText = sqlCommad;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes one child object, in the order the query returns them.
                        this.Add(ServicosRealizadosViewChildInfo.GetServicosRealizadosViewChildInfo(dr));
                    }
                }
            }
        }

        #endregion

        #region Workers

        private class FilterCriteria
        {

            public String Filter = String.Empty;

            public FilterCriteria(String filter)
            {
                Filter = filter;
            }
        }

        #endregion

    }
}
