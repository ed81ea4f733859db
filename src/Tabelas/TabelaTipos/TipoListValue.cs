/*
 * Builds a read-only list of id and description pairs from the stored procedure GetTabelaTipos.
 * The three factories differ only in the FilterCriteria they pass: optional text for a leading
 * entry, and whether the row described as "N/I" is dropped. DataPortal_Fetch opens the connection
 * and, when asked, adds the leading pair with key -1. It then adds each row with its description
 * trimmed and uppercased, in the order the procedure returns them.
 */
using System;
using System.Text;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaTipos
{
    [Serializable()]
    public class TipoListValue : NameValueListBase<int, string>
    {

        private TipoListValue() { }


        public static TipoListValue GetTipoListValue()
        {
            return DataPortal.Fetch<TipoListValue>(new FilterCriteria());
        }

        /// <summary>
        /// Same as the two-argument overload with removerNI false, so the "N/I" row is kept.
        /// </summary>
        public static TipoListValue GetTipoListValue(string inicial)
        {
            return DataPortal.Fetch<TipoListValue>(new FilterCriteria(inicial, false));
        }

        
        public static TipoListValue GetTipoListValue(string inicial, bool removerNI)
        {
            return DataPortal.Fetch<TipoListValue>(new FilterCriteria(inicial, removerNI));
        }


        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Left empty, no leading entry is added; the parameterless constructor keeps both
            /// defaults.
            /// </summary>
            public string Inicial = string.Empty;
            public bool RemoverNI = false;

            public FilterCriteria(string inicial, bool removerNI)
            {
                Inicial = inicial;
                RemoverNI = removerNI;
            }

            public FilterCriteria() { }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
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
                    cm.CommandText = "GetTabelaTipos";
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // Add is refused while the list is read-only, so the flag stays lowered
                        // only for the duration of the load.
                        IsReadOnly = false;
                        if (criteria.Inicial != string.Empty)
                            Add(new NameValuePair(-1, criteria.Inicial.Trim()));
                        while (dr.Read())
                        {
                            // Normalising before the filter means a stored "n/i " matches "N/I"
                            // and is dropped when RemoverNI is true. Otherwise it is listed as
                            // "N/I".
                            string descricao = dr.GetString("Descricao").Trim().ToUpper();
                            if (!(criteria.RemoverNI && descricao.Equals("N/I")))
                                Add(new NameValuePair(dr.GetInt32("Id"), descricao));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }

    }
}
