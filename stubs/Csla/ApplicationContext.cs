// Stands in for CSLA.NET 3.x: Csla.ApplicationContext (the current user).
using System;
using System.Security.Principal;
using System.Threading;

namespace Csla
{
    public static partial class ApplicationContext
    {
        private static IPrincipal _user;

        /// <summary>Usuário corrente: o último atribuído (vale para todas as threads do programa), senão o principal da thread.</summary>
        public static IPrincipal User
        {
            get { return _user ?? Thread.CurrentPrincipal ?? new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]); }
            set { _user = value; Thread.CurrentPrincipal = value; }
        }
    }
}
