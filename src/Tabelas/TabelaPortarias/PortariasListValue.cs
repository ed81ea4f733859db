/*
 * Builds a read-only id/description lookup list from the stored procedure
 * GetTabelaPortariasListValue, loaded through the DataPortal. Descriptions are trimmed. When the
 * caller passes text, it is added first under key 0, ahead of the database rows.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;

namespace SIV.Library.Tabelas.TabelaPortarias
{
    [Serializable]
    public class PortariasListValue : NameValueListBase<int, string>
    {
    	private PortariasListValue(){}

        public static PortariasListValue GetPortariasListValue()
        {
            return DataPortal.Fetch<PortariasListValue>(new FilterCriteria());
        }

        public static PortariasListValue GetPortariasListValue(string inicial)
        {
            return DataPortal.Fetch<PortariasListValue>(new FilterCriteria(inicial));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Suppresses list-change events so bound controls are not refreshed once per added
            // row.
            RaiseListChangedEvents = false;

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (var cmd = cn.CreateCommand())
                {
                    try
                    {
                        cn.Open();
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.CommandText = "GetTabelaPortariasListValue";
                        
                        using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                        {
                            // NameValueListBase is read-only, so it is unlocked for the Add calls
                            // and locked again afterwards.
                            IsReadOnly = false;

                            // The parameterless factory leaves Inicial empty, so no extra item is
                            // added. For example, "  Escolha " becomes the pair (0, "Escolha") at
                            // index 0.
                            if (criteria.Inicial != string.Empty)
                                Add(new NameValuePair(0, criteria.Inicial.Trim()));

                            while (dr.Read())
                            {
                                // Each row becomes a pair of the Id column and the trimmed
                                // Descricao column.
                                Add(new NameValuePair(dr.GetInt32("Id"), dr.GetString("Descricao").Trim()));
                            }

                            IsReadOnly = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any error while opening, executing or reading is reported as
                        // DatabaseConnectionException.
                        throw new DatabaseConnectionException(cn, ex);
                    }
                }
            }
            RaiseListChangedEvents = true;
        }
              
        /// <summary>
        /// Serializable so DataPortal can pass it across process boundaries. Inicial defaults to an
        /// empty string.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public string Inicial = string.Empty;

            public FilterCriteria(string inicial)
            {
                Inicial = inicial;
            }

            public FilterCriteria()
            {
            }
        }
    }
}
