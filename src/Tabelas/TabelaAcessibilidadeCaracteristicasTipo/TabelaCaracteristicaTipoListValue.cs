/*
 * Fills a read-only code/description lookup list from the
 * GetListTabelaAcessibilidadeCaracteristicaTipo stored procedure. The parameterless Get loads just
 * the database rows. Get(initialValue) also puts one extra entry first, with an empty key and the
 * given text. Both go through DataPortal.Fetch to DataPortal_Fetch, which unlocks the list, adds
 * the entries in that order and locks it again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaAcessibilidadeCaracteristicasTipo
{
    [Serializable()]
    public class TabelaCaracteristicaTipoListValue : NameValueListBase<string, string>
    {
        #region Constructors
        private TabelaCaracteristicaTipoListValue()
        { 
            /* require use of factory method */ 
        }
        #endregion

        #region Factory Methods
        public static TabelaCaracteristicaTipoListValue Get()
        {
            return DataPortal.Fetch<TabelaCaracteristicaTipoListValue>(new FilterCriteria());
        }

        public static TabelaCaracteristicaTipoListValue Get(string initialValue)
        {
            return DataPortal.Fetch<TabelaCaracteristicaTipoListValue>(new FilterCriteria(initialValue));
        }
        #endregion

        #region Data Access
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Only the one-argument constructor turns this on, so even an empty initial text still
            /// adds a leading entry.
            /// </summary>
            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;

            public FilterCriteria(string initialValue)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }

            public FilterCriteria()
            {
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    try
                    {
                        // A failure to open is rethrown as DatabaseConnectionException carrying
                        // the connection; errors after this point propagate unwrapped.
                        cn.Open();
                    }

                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "GetListTabelaAcessibilidadeCaracteristicaTipo";

                    using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                    {
                        // The read-only flag is lifted only while entries are added, because Add
                        // is refused on a read-only list.
                        IsReadOnly = false;

                        // If initial value is enabled
                        if (criteria.InitialValueEnabled)
                        {
                            // Added before the reader loop so it comes first, ahead of every
                            // database row.
                            Add(new NameValuePair("", criteria.InitialValue));
                        }

                        while (dr.Read())
                        {
                            // Codigo becomes the key and Descricao the value, kept in the order
                            // the procedure returns them.
                            Add(new NameValuePair(dr.GetString("Codigo"), dr.GetString("Descricao")));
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
