/*
 * Loads a read-only list that maps integer ids to upper-cased descriptions for one TipoCsvId. A
 * Get overload builds the criteria and DataPortal.Fetch runs DataPortal_Fetch. That method passes
 * TipoCsvId to a stored procedure and adds one pair per row. An optional leading entry with key 0
 * comes first.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;

namespace SIV.Library.Tabelas.TabelaEscoposDravolin
{
    /// <summary>
    /// Read-only id-to-description list of Dravolin scopes, filtered only by certificate type.
    /// </summary>
    public class EscopoDravolinListValue : NameValueListBase<int, string>
    {
        #region Constructors

        private EscopoDravolinListValue() { }
        #endregion

        #region Factory Methods
        public static EscopoDravolinListValue Get()
        {
            // Leaves TipoCsvId at 0 and Inicial empty, so the procedure is called with @TipoCsvId
            // 0 and no placeholder is added.
            return DataPortal.Fetch<EscopoDravolinListValue>(new FilterCriteria());
        }
        public static EscopoDravolinListValue Get(string inicial, int tipoCsvId)
        {
            return DataPortal.Fetch<EscopoDravolinListValue>(new FilterCriteria(inicial, tipoCsvId));
        }
        #endregion

        #region DataAcess

        [Serializable]
        private class FilterCriteria
        {
            public string Inicial = string.Empty;
            /// <summary>
            /// Defaults to 0 when the parameterless constructor is used.
            /// </summary>
            public int TipoCsvId;
            public FilterCriteria(string inicial, int tipoCsvId)
            {
                Inicial = inicial;
                TipoCsvId = tipoCsvId;
            }
            public FilterCriteria() { }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;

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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "GetTabelaEscopoDravolinListValue";
                    cm.Parameters.AddWithValue("@TipoCsvId", criteria.TipoCsvId);

                    using (var dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list must be writable for Add to work; it is locked again after
                        // loading.
                        IsReadOnly = false;

                        if (criteria.Inicial != string.Empty)
                        {
                            // Key 0 marks the placeholder entry, which sits at index 0 ahead of
                            // the rows.
                            Add(new NameValuePair(0, criteria.Inicial.Trim()));
                        }

                        while (dr.Read())
                        {
                            // Descriptions are trimmed and upper-cased, so " cat a " becomes "CAT
                            // A".
                            Add(new NameValuePair(dr.GetInt32("Id"), dr.GetString("Descricao").Trim().ToUpper()));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;

        }
        #endregion
    }
}
