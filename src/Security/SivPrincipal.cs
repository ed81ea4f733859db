/*
 * Principal for the application, kept both in Csla.ApplicationContext.User and in a static field.
 * Login and Logout replace both, and role checks are forwarded to the wrapped SivIdentity.
 */
using Csla;
using PrincipalLibrary.Security;
using System;

namespace SIV.Library.Security
{
    [Serializable()]
    public class SivPrincipal : Principal
    {
        private static SivPrincipal principalInstance;

        private SivPrincipal(SivIdentity identity) : base(identity)
        { }

        public static bool Login(string username, string password)
        {
            SivIdentity identity = SivIdentity.GetIdentity(username, password);

            // A failed login leaves the current user and the static instance unchanged and only
            // returns false.
            if (identity.IsAuthenticated)
            {
                SivPrincipal principal = new SivPrincipal(identity);
                Csla.ApplicationContext.User = principal;
                principalInstance = principal;
            }

            return identity.IsAuthenticated;
        }

        public static void Logout()
        {
            SivPrincipal principal = new SivPrincipal(SivIdentity.UnautheticatedIdentity());
            Csla.ApplicationContext.User = principal;
            principalInstance = principal;
        }

        public override bool IsInRole(string role)
        {                
            // The cast requires the wrapped identity to be a SivIdentity, which both Login and
            // Logout ensure.
            return ((SivIdentity)Identity).IsInRole(role);
        }

        public static SivIdentity UserIdentity
        {
            get
            {
                // Prefers the principal from the last Login or Logout in this process; otherwise
                // it casts the current CSLA user's identity, which must then be a SivIdentity.
                if (principalInstance != null)
                {
                    return (SivIdentity)principalInstance.Identity;
                }
                else
                {

                    return (SivIdentity)Csla.ApplicationContext.User.Identity;
                }
            }
        }

     
    }

}
