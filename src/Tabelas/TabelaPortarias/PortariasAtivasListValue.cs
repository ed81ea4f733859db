/*
 * Builds a read-only key/value list of active portarias from the GetTabelaPortariasAtivasListValue
 * stored procedure, with the integer Id as key and the trimmed Descricao as text. The factories
 * pass a FilterCriteria to the DataPortal, which calls DataPortal_Fetch. An optional initial text
 * is added as a leading entry with key 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Otimiza;
using SIVWinMensagens;

namespace SIV.Library.Tabelas.TabelaPortarias
{
    [Serializable()]
    public class PortariasAtivasListValue : NameValueListBase<int, string>
    {
        #region Factory Methods

        private PortariasAtivasListValue()
        { /* require use of factory methods */ }

        public static PortariasAtivasListValue GetPortariasListValue()
        {
            return DataPortal.Fetch<PortariasAtivasListValue>(new FilterCriteria());
        }

        /// <summary>
        /// A non-empty inicial is trimmed and placed first with key 0, ahead of every database row.
        /// </summary>
        public static PortariasAtivasListValue GetPortariasListValue(string inicial)
        {
            return DataPortal.Fetch<PortariasAtivasListValue>(new FilterCriteria(inicial));
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public string Inicial = String.Empty;
            public FilterCriteria(string inicial)
            {
                Inicial = inicial;
            }

            /// <summary>
            /// Leaves Inicial empty, so no leading entry is added.
            /// </summary>
            public FilterCriteria()
            {
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events stay off while the list is filled and are switched back on once the
            // connection is disposed.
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
                        // A failed Open is wrapped in a DatabaseConnectionException, which also
                        // receives the connection.
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    // The procedure gets no parameters, so the criteria only decide the leading
                    // entry, not which rows are read.
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "GetTabelaPortariasAtivasListValue";

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // IsReadOnly is cleared only while the entries are added and is set again
                        // before the reader closes.
                        IsReadOnly = false;
                        if (criteria.Inicial != String.Empty)
                        {
                            this.Add(new NameValuePair(0, criteria.Inicial.Trim()));
                        }
                        while (dr.Read())
                        {
                            // Reads the Id and Descricao columns by name and trims each
                            // description.
                            this.Add(new NameValuePair(dr.GetInt32("Id"), dr.GetString("Descricao").Trim()));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }
        #endregion
    }

}
