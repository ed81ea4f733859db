/*
 * Identity for the application login, fetched through the CSLA DataPortal by running
 * AutenticarUsuario with the login and an encoded password. The first result set decides
 * authentication and the second supplies the permission names that IsInRole checks; the login
 * named by OTIMIZALOGIN and IsAdministrador make every role check pass. SivPrincipal wraps this
 * identity and forwards its role checks here.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Csla;
using OtimizaCsla;
using Csla.Data;
using PrincipalLibrary.GruposGerenciais;
using PrincipalLibrary.Security;

namespace SIV.Library.Security
{

    [Serializable()]
    public class SivIdentity : PrincipalIdentity
    {
        /// <summary>
        /// Compared case-insensitively with the login in DataPortal_Fetch; a match sets _isOtmUgc.
        /// </summary>
        public const string OTIMIZALOGIN = "usuariosuporte";

        bool _isOtmUgc = false;

        /// <summary>
        /// Permission names from the second result set; IsInRole matches them exactly and
        /// case-sensitively.
        /// </summary>
        List<string> _roles = new List<string>();

        #region Atributos de negócio

        public string AuthenticationType
        {
            get { return "Csla"; }
        }

        #endregion
 
        #region Métodos de Negócio

        internal bool IsInRole(string role)
        {
            // Example: for the OTIMIZALOGIN user any role string returns true; for others it needs
            // IsAdministrador or an exact entry in _roles.
            return _isOtmUgc || IsAdministrador || _roles.Contains(role);
        }

        #endregion

        #region Factory Methods

        public static SivIdentity GetIdentity(string username, string password)
        {
            return DataPortal.Fetch<SivIdentity>(new Criteria(username, password, false));
        }

        public static SivIdentity UnautheticatedIdentity()
        {
            // Identity used by SivPrincipal.Logout; the private constructor leaves every field at
            // its default, so it is not authenticated and has no roles.
            return new SivIdentity();
        }

        private SivIdentity()
        {}

        #endregion

        #region Data Access

        protected override void DataPortal_Fetch(PrincipalIdentity.Criteria criteria)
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

                    using (SqlCommand command = cn.CreateCommand())
                    {
                        command.CommandText = "AutenticarUsuario";
                        command.CommandType = System.Data.CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("@Login", criteria.UserName);
                        // Only the encoded password is sent to the procedure.
                        command.Parameters.AddWithValue("@Senha", Otimiza.Cryptography.EncodePassword(criteria.Password));

                        try
                        {
                            // Existe usuário do SIV com as credenciais informadas
                            using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                            {
                                if (dr.Read())
                                {
                                    Name = criteria.UserName;

                                    _isOtmUgc = Name.Equals(OTIMIZALOGIN, StringComparison.CurrentCultureIgnoreCase);

                                    // The first row of an unfiltered GrupoGerencialViewListInfo
                                    // query becomes GrupoGerencialId; with no rows it is left
                                    // unset.
                                    var gruposGerenciais = GrupoGerencialViewListInfo.Get(string.Empty);

                                    if (gruposGerenciais != null && gruposGerenciais.Count > 0)
                                    {
                                        GrupoGerencialId = gruposGerenciais[0].Id;
                                    }

                                    IsAuthenticated = true;
                                }
                                else
                                {
                                    // O usuário não existe no SIV
                                    _isOtmUgc = false;
                                    Name = String.Empty;
                                    IsAuthenticated = false;
                                    _roles.Clear();
                                }

                                // Permissions come from the procedure's second result set, read
                                // after the first result has been handled.
                                if (dr.NextResult())
                                {
                                    while (dr.Read())
                                    {
                                        // Obter as permissões do usuário do SIV
                                        _roles.Add(dr.GetString("Permissao"));
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Any error while running or reading the procedure leaves the identity
                            // unauthenticated instead of throwing; a failure to open the
                            // connection is instead thrown as DatabaseConnectionException.
                            IsAuthenticated = false;
                        }

                }

            }
        }

        #endregion
    }

}
