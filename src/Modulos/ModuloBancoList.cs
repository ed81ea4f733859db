/*
 * Loads and holds ModuloBancoChild items for one database name. Get sends the name through the
 * DataPortal in a FilterCriteria. DataPortal_Fetch opens a connection, runs SivWin_Modulos_GetList
 * with that name and builds one child per row. It passes the same name on, so each child can read
 * its version from that database.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Modulos
{
    /// <summary>
    /// Read-only list of the modules in one database, filled by a stored procedure on the
    /// MELMELINConnection database.
    /// </summary>
    [Serializable()]
    public class ModuloBancoList : ReadOnlyListBase<ModuloBancoList, ModuloBancoChild>
    {
        private ModuloBancoList()
        {
            /* require use of factory methods */
        }

        public static ModuloBancoList Get(string nomeBanco)
        {
            return DataPortal.Fetch<ModuloBancoList>(new FilterCriteria(nomeBanco));
        }

        /// <summary>
        /// Appends another list's items, as the same object references, by lifting IsReadOnly while
        /// adding; duplicates are not filtered.
        /// </summary>
        public void InsertList(ModuloBancoList lista)
        {
            IsReadOnly = false;
            foreach (ModuloBancoChild item in lista)
            {
                this.Add(item);
            }
            IsReadOnly = true;
        }

        #region Serializable

        [Serializable()]
        private class FilterCriteria
        {
            public string NomeBanco;

            public FilterCriteria(string nomeBanco)
            {
                this.NomeBanco = nomeBanco;
            }
        }

        #endregion

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events and the read-only lock are turned off while rows are added and
            // restored afterwards, so bound controls are not notified of each row as it is added.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Open failures are wrapped in DatabaseConnectionException; errors from
                    // ExecuteFetch pass through as thrown.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_Modulos_GetList";
                // The same name is both the procedure's filter and, passed to each child below,
                // the catalog its version is read from.
                cm.Parameters.AddWithValue("@NomeBanco", criteria.NomeBanco);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(ModuloBancoChild.Get(dr, criteria.NomeBanco));
                    }
                }
            }
        }

        #endregion
    }
}
