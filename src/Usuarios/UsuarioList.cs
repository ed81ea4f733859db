/*
 * Read-only list of UsuarioChildInfo built from the GetListaUsuarios procedure. DataPortal_Fetch
 * unlocks the list and silences change notifications. ExecuteFetch then adds one child per row
 * except those with one excluded login. Finally the list is locked again and notifications are
 * restored.
 */
namespace SIV.Library.Usuarios
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    using Csla;
    using Csla.Data;
    using OtimizaCsla;
    using PrincipalLibrary;

    [Serializable()]
    public class UsuarioList : ReadOnlyListBase<UsuarioList, UsuarioChildInfo>
    {
        /// <summary>
        /// Has no fields; its type is what lets DataPortal route the call to
        /// DataPortal_Fetch(FilterCriteria).
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public FilterCriteria()
            {
            }
        }

        private UsuarioList()
        { }

        public static UsuarioList GetUsuariosList()
        {
            return DataPortal.Fetch<UsuarioList>(new FilterCriteria());
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Both flags are turned off while loading, because a read-only list rejects Add and
            // each Add would otherwise raise ListChanged.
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetListaUsuarios";

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Comparison is case-insensitive because both sides are uppercased; rows
                        // with this login are left out, and UsuarioListValue applies the same
                        // filter.
                        if (dr.GetString("Login").ToUpper() != "otmugc".ToUpper())
                        {
                            this.Add(UsuarioChildInfo.GetUsuarioChildInfo(dr));
                        }
                    }
                }
            }
        }
    }
}
