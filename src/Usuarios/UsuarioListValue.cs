/*
 * Name-value list mapping each user's Id to the uppercased login, filled from the same
 * GetListaUsuarios procedure as UsuarioList and excluding the same login. An optional initial text
 * becomes a first entry keyed by Guid.Empty. GetByKey finds a pair by Id with a linear scan.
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
    public class UsuarioListValue : NameValueListBase<Guid, String>
    {
        /// <summary>
        /// Scans in list order and returns null when no pair has the key; Guid.Empty finds the
        /// initial-text entry when one was added.
        /// </summary>
        public NameValuePair GetByKey(Guid key)
        {
            foreach (NameValuePair par in this)
            {
                if (par.Key == key)
                {
                    return par;
                }
            }
            return null;
        }

        [Serializable()]
        private class Criteria
        {
            public String InitialText = string.Empty;

            public Criteria(String initialText)
            {
                this.InitialText = initialText;
            }
            /// <summary>
            /// Leaves InitialText empty, which means no leading entry is added.
            /// </summary>
            public Criteria()
            { }
        }

        private UsuarioListValue()
        { }

        public static UsuarioListValue GetUsuarioListValue()
        {
            return DataPortal.Fetch<UsuarioListValue>(new Criteria());
        }

        public static UsuarioListValue GetUsuarioListValue(String initialText)
        {
            return DataPortal.Fetch<UsuarioListValue>(new Criteria(initialText));
        }

        private void DataPortal_Fetch(Criteria criteria)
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
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "GetListaUsuarios";
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // Unlocked only after ExecuteReader succeeds and locked again after the
                        // last row; change notifications stay off for the whole load.
                        IsReadOnly = false;
                        if (criteria.InitialText != String.Empty)
                        {
                            // Example: GetUsuarioListValue("Selecione") yields the pair
                            // (Guid.Empty, "Selecione") first, then one pair per user such as (its
                            // Id, "MARIA").
                            this.Add(new NameValuePair(Guid.Empty, criteria.InitialText));
                        }
                        while (dr.Read())
                        {
                            if (dr.GetString("Login").ToUpper() != "otmugc".ToUpper())
                            {
                                this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Login").ToUpper()));
                            }
                        }
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;
        }
    }
}
