using System.Configuration;

namespace PrincipalLibrary
{
    /// <summary>
    /// Conexões com os bancos de dados usadas pela biblioteca principal. As informações de
    /// conexão são lidas nas mesmas configurações (AppSettings) da aplicação.
    /// </summary>
    public static partial class Database
    {
        public static string MELMELINConnection
        {
            get { return ConfigurationManager.AppSettings["MELMELINConnectionString"]; }
        }

        public static string HistoricoConnection
        {
            get { return ConfigurationManager.AppSettings["HistoricoConnectionString"]; }
        }
    }
}
