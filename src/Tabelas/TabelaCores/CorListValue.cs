/*
 * Builds a read-only list of colour id/description pairs from the GetTabelaCores procedure. It
 * also offers an overload that puts one extra caller-given entry at the top. Both factories send a
 * FilterCriteria to the data portal, and DataPortal_Fetch fills the list while list-change events
 * are off.
 */
using System;
using System.Text;
using Csla;
using System.Data.SqlClient;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaCores
{
    [Serializable]
    public class CorListValue : NameValueListBase<int, string>
    {
        private CorListValue() { }

        public static CorListValue GetCorListValue()
        {
            return DataPortal.Fetch<CorListValue>(new FilterCriteria());
        }

        /// <summary>
        /// The inicial text becomes the first entry with key -1, ahead of all database rows.
        /// </summary>
        public static CorListValue GetCorListValue(string inicial)
        {
            return DataPortal.Fetch<CorListValue>(new FilterCriteria(inicial));
        }

        [Serializable]
        private class FilterCriteria
        {
            /// <summary>
            /// Defaults to empty, which the fetch reads as "no leading entry".
            /// </summary>
            public string Inicial = string.Empty;

            public FilterCriteria(string inicial)
            {
                Inicial = inicial;
            }

            public FilterCriteria() { }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Turned off while the list is filled so bound controls don't receive one event per
            // row, then turned back on after loading.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "GetTabelaCores";

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list must be writable for Add to work; it is made read-only again
                        // once loaded.
                        this.IsReadOnly = false;
                        // The check runs before trimming. For example, inicial "  Todas " adds
                        // (-1, "Todas"), while inicial "   " adds an entry with an empty text.
                        if (criteria.Inicial != string.Empty)
                            this.Add(new NameValuePair(-1, criteria.Inicial.Trim()));
                        while (dr.Read())
                        {
                            // Rows are added in the order the procedure returns them, with each
                            // description trimmed.
                            this.Add(new NameValuePair(dr.GetInt32("Id"), dr.GetString("Descricao").Trim()));
                        }
                        this.IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }
    }
}
