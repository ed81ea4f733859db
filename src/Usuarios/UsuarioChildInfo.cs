/*
 * Read-only summary of one user row, built by UsuarioList's fetch from a reader the caller has
 * already advanced with Read. It copies Id, Login and Ativo from the current row and has no data
 * portal methods of its own.
 */
namespace SIV.Library.Usuarios
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;

    using Csla;
    using Csla.Data;
    using SIV.Library.Usuarios;
    using PrincipalLibrary;

    [Serializable()]
    public class UsuarioChildInfo : ReadOnlyBase<UsuarioChildInfo>
    {
        private Guid _id = Guid.NewGuid();
        private String _login = String.Empty;
        private String _senha = String.Empty;
        private Boolean _ativo = false;

        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public String Login
        {
            get { return _login; }
        }

        public String Senha
        {
            get { return _senha; }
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
            public Guid Id = Guid.Empty;
            public String Login = String.Empty;

            public Criteria(Guid id)
            {
                this.Id = id;
            }

            public Criteria(String login)
            {
                this.Login = login;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create items. It never calls Read, so the
        /// reader must already be positioned on the row to copy.
        /// </summary>
        internal static UsuarioChildInfo GetUsuarioChildInfo(SafeDataReader dr)
        {
            return new UsuarioChildInfo(dr);
        }

        private UsuarioChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            _id = dr.GetGuid("Id");
            // Login is uppercased here, e.g. 'maria' becomes 'MARIA', while UsuarioInfo keeps the
            // stored spelling.
            _login = dr.GetString("Login").ToUpper();
            _ativo = dr.GetBoolean("Ativo");
        }

        private void FetchChildren(SafeDataReader dr)
        { }
    }
}
