using System;
using System.Security.Principal;

namespace PrincipalLibrary.Security
{
    /// <summary>
    /// Principal da aplicação: guarda a identidade; a classe derivada responde pelas permissões.
    /// </summary>
    [Serializable()]
    public abstract partial class Principal : IPrincipal
    {
        private readonly IIdentity _identity;

        protected Principal(IIdentity identity)
        {
            _identity = identity;
        }

        public IIdentity Identity
        {
            get { return _identity; }
        }

        public abstract bool IsInRole(string role);
    }
}
