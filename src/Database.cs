/*
 * Holds the application's connection strings, each read from AppSettings until a value is
 * assigned, and keeps CoreDatabase's connection lists in step whenever one is assigned.
 */
using System.Configuration;
using CoreLibrary;

namespace SIV.Library
{
    /// <summary>
    /// Esta classe possui as propriedades para a conexão com
    /// os bancos de dados da aplicação. As informações de conexão
    /// são lidas nas configurações (AppSettings) da aplicação.
    /// </summary>
    public static class Database
    {
        private static string _melmelinConnection;
        public static string MELMELINConnection
        {
            get { return _melmelinConnection ?? ConfigurationManager.AppSettings["MELMELINConnectionString"]; }
            set
            {
                _melmelinConnection = value;
                // Assigning replaces the whole principal list with a one-item array holding the
                // new value.
                CoreDatabase.PrincipalConnections = new[] { value };
            }
        }

        private static OtmSqlConnector _sivOtmSqlConnector;
        public static OtmSqlConnector SivOtmSqlConnector
        {
            get
            {
                // Built once, on first access, from the MELMELIN connection in effect at that
                // moment; assigning MELMELINConnection later does not rebuild it.
                if (_sivOtmSqlConnector == null)
                    _sivOtmSqlConnector = new OtmSqlConnector(MELMELINConnection);
                return _sivOtmSqlConnector;
            }
        }

        private static string _historicoConnection;
        public static string HistoricoConnection
        {
            get { return _historicoConnection ?? ConfigurationManager.AppSettings["HistoricoConnectionString"]; }
            set
            {
                _historicoConnection = value;
                // One assignment points both the historical list and the SQL log list at the same
                // single connection string.
                CoreDatabase.HistoricoConnections = new[] { value };
                CoreDatabase.SqlLogConnections = new[] { value };
            }
        }
    }
}
