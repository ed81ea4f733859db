/*
 * Builds a read-only list of printer setting ids paired with their DocumentoNome, for use in
 * selection lists. Get with no arguments loads only the rows the procedure returns. The
 * two-argument Get first adds an entry with key 0 and the caller's text, and passes the document
 * filter flag on to the procedure.
 */
using System;
using System.Text;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using System.Data;

namespace SIV.Library.Impressoras
{
    [Serializable]
    public class ImpressoraListValue : NameValueListBase<int, string>
    {
        [Serializable]
        private class FilterCriteria
        {
            public string InitialValue = string.Empty;
            public bool InitialValueEnabled = false;
            public bool SomenteDocumentoLaudo = false;

            public FilterCriteria(string initialValue, bool somenteDocumentoLaudo)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
                this.SomenteDocumentoLaudo = somenteDocumentoLaudo;
            }

            public FilterCriteria()
            {
            }
        }

        #region "Factory Methods"

        private ImpressoraListValue() { }

        public static ImpressoraListValue Get()
        {
            return DataPortal.Fetch<ImpressoraListValue>(new FilterCriteria());
        }

        public static ImpressoraListValue Get(string initialValue, bool somenteDocumentoLaudo)
        {
            return DataPortal.Fetch<ImpressoraListValue>(new FilterCriteria(initialValue, somenteDocumentoLaudo));    
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are off while the list fills and are turned back on at the end.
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
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    cm.Parameters.AddWithValue("@SomenteDocumentoLaudo", criteria.SomenteDocumentoLaudo);
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "GetImpressoraListValue";
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list is unlocked only while rows are added, and it is locked again
                        // before the method returns.
                        IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                        {
                            // Key 0 carries the caller's text; for example, Get("Todas", false)
                            // puts (0, "Todas") ahead of the fetched rows.
                            this.Add(new NameValuePair(0, criteria.InitialValue));
                        }
                        while (dr.Read())
                        {
                            this.Add(new NameValuePair(dr.GetInt32("Id"), dr.GetString("DocumentoNome")));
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
