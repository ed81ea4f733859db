/*
 * Record of one database to update: connection string, database name, installed version,
 * deployment portal and module, all set once in the constructor.
 */
namespace ClientDeployment.Library
{
    /// <summary>Um banco a atualizar: conexão, nome, versão instalada, portal de implantação e módulo.</summary>
    public class DatabaseInfo
    {
        public DatabaseInfo(string connectionString, string databaseName, string version, string deploymentPortal, string module)
        {
            ConnectionString = connectionString;
            DatabaseName = databaseName;
            Version = version;
            DeploymentPortal = deploymentPortal;
            Module = module;
        }

        /// <summary>
        /// The setters are private, so the values cannot change after construction.
        /// </summary>
        public string ConnectionString { get; private set; }

        public string DatabaseName { get; private set; }

        public string Version { get; private set; }

        public string DeploymentPortal { get; private set; }

        public string Module { get; private set; }
    }
}
