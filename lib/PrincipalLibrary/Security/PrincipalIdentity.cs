using System;
using System.Security.Principal;
using Csla;

namespace PrincipalLibrary.Security
{
    /// <summary>
    /// Identidade do usuário autenticado. A classe derivada obtém o usuário no banco de dados em
    /// DataPortal_Fetch(Criteria) e preenche Name, IsAuthenticated e GrupoGerencialId.
    /// </summary>
    [Serializable()]
    public abstract partial class PrincipalIdentity : ReadOnlyBase<PrincipalIdentity>, IIdentity
    {
        /// <summary>Login do administrador do sistema.</summary>
        public const string ADMINISTRADORLOGIN = "Administrador";

        #region Atributos de negócio

        private string _name = string.Empty;
        private bool _isAuthenticated;
        private Guid _grupoGerencialId = Guid.Empty;

        public string Name
        {
            get { return _name; }
            protected set { _name = value ?? string.Empty; }
        }

        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
            protected set { _isAuthenticated = value; }
        }

        public Guid GrupoGerencialId
        {
            get { return _grupoGerencialId; }
            protected set { _grupoGerencialId = value; }
        }

        /// <summary>
        /// O usuário autenticado com o login do administrador tem todas as permissões.
        /// </summary>
        public bool IsAdministrador
        {
            get { return _isAuthenticated && _name.Equals(ADMINISTRADORLOGIN, StringComparison.CurrentCultureIgnoreCase); }
        }

        public string AuthenticationType
        {
            get { return "Csla"; }
        }

        protected override object GetIdValue()
        {
            return _name;
        }

        #endregion

        #region Data Access

        [Serializable()]
        public class Criteria
        {
            public string UserName;
            public string Password;
            /// <summary>Informa se Password já vem codificada.</summary>
            public bool PasswordEncoded;

            public Criteria(string userName, string password, bool passwordEncoded)
            {
                UserName = userName;
                Password = password;
                PasswordEncoded = passwordEncoded;
            }
        }

        protected abstract void DataPortal_Fetch(Criteria criteria);

        #endregion
    }
}
