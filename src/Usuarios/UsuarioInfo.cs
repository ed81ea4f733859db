/*
 * Read-only lookup of one user's Id, Login and Ativo flag, fetched through DataPortal either by Id
 * or by login. Both factories wrap the key in a Criteria. ExecuteFetch picks the stored procedure
 * according to which Criteria field is set. FetchObject copies the first returned row, or throws
 * RowNotFoundException when the procedure returns no row.
 */
namespace SIV.Library.Usuarios
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;

    using Csla;
    using Csla.Data;
    using OtimizaCsla;
    using PrincipalLibrary;

    [Serializable()]
    public class UsuarioInfo : ReadOnlyBase<UsuarioInfo>
    {
        private Guid _id = Guid.NewGuid();
        private String _login = String.Empty;
        private Boolean _ativo = false;

        [DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id
        {
            get { return _id; }
        }

        public String Login
        {
            get { return _login; }
        }

        public Boolean Ativo
        {
            get { return _ativo; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        [Serializable()]
        private class Criteria
        {
            /// <summary>
            /// Guid.Empty marks a lookup by login; ExecuteFetch tests this field, not Login.
            /// </summary>
            public Guid UsuarioId = Guid.Empty;
            public String Login = String.Empty;

            public Criteria(Guid usuarioId)
            {
                this.UsuarioId = usuarioId;
            }

            public Criteria(String login)
            {
                this.Login = login;
            }
        }

        private UsuarioInfo()
        { }

        public static UsuarioInfo GetUsuarioInfo(Guid usuarioId)
        {
            return DataPortal.Fetch<UsuarioInfo>(new Criteria(usuarioId));
        }

        public static UsuarioInfo GetUsuarioInfo(String login)
        {
            return DataPortal.Fetch<UsuarioInfo>(new Criteria(login));
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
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
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // Example: GetUsuarioInfo("maria") leaves UsuarioId as Guid.Empty and runs
                // GetUsuarioByLogin with @Login = 'maria'. Passing Guid.Empty to the Guid overload
                // also takes the login branch, with an empty login.
                if (criteria.UsuarioId != Guid.Empty)
                {
                    cm.CommandText = "GetUsuario";
                    cm.Parameters.AddWithValue("@Id", criteria.UsuarioId);
                }
                else
                {
                    cm.CommandText = "GetUsuarioByLogin";
                    cm.Parameters.AddWithValue("@Login", criteria.Login);
                }

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            if (!(dr.Read()))
            {
                throw new RowNotFoundException();
            }
            try
            {
                _id = dr.GetGuid("Id");
                // Login is kept exactly as the database returns it, without changing case.
                _login = dr.GetString("Login");
                _ativo = dr.GetBoolean("Ativo");
            }
            catch (Exception ex)
            {
                // Column read failures are wrapped in DataReaderException; a missing row is
                // reported separately above.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        { }
    }
}
