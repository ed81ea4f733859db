// Stands in for SQL Server's client (System.Data.SqlClient): SqlConnectionStringBuilder over
// MySqlConnector's MySqlConnectionStringBuilder (MariaDB). InitialCatalog is the database,
// DataSource the server; MySqlConnector also reads "Data Source"/"Initial Catalog" as aliases.
using MySqlConnector;

namespace System.Data.SqlClient
{
    internal partial class SqlConnectionStringBuilder
    {
        private readonly MySqlConnectionStringBuilder _inner;

        public SqlConnectionStringBuilder(string connectionString)
        {
            _inner = new MySqlConnectionStringBuilder(connectionString);
        }

        public string InitialCatalog
        {
            get { return _inner.Database; }
            set { _inner.Database = value; }
        }

        public string DataSource
        {
            get { return _inner.Server; }
            set { _inner.Server = value; }
        }

        public string ConnectionString
        {
            get { return _inner.ConnectionString; }
            set { _inner.ConnectionString = value; }
        }

        public override string ToString()
        {
            return _inner.ConnectionString;
        }
    }
}
