// Stands in for SQL Server's client (System.Data.SqlClient): SqlConnection, handing on to
// MySqlConnector's MySqlConnection and MariaDB. The connection string is MySqlConnector's
// (Server=...;Database=...;User ID=...;Password=...;GuidFormat=Char36).
using MySqlConnector;

namespace System.Data.SqlClient
{
    internal partial class SqlConnection : IDisposable
    {
        internal readonly MySqlConnection Inner;

        // The local transaction in progress: commands that name none run inside it.
        internal SqlTransaction CurrentTransaction;

        public SqlConnection(string connectionString)
        {
            Inner = new MySqlConnection(connectionString);
        }

        public string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public string Database { get { return Inner.Database; } }

        public string DataSource { get { return Inner.DataSource; } }

        public ConnectionState State { get { return Inner.State; } }

        public void Open()
        {
            SqlException.Run(Inner.Open);
        }

        public void Close()
        {
            Inner.Close();
            CurrentTransaction = null;
        }

        public void Dispose()
        {
            Close();
            Inner.Dispose();
        }

        public void ChangeDatabase(string database)
        {
            SqlException.Run(() => Inner.ChangeDatabase(database));
        }

        public SqlCommand CreateCommand()
        {
            return new SqlCommand(null, this);
        }

        // SQL Server's default isolation level is READ COMMITTED (MariaDB's is REPEATABLE READ).
        public SqlTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.ReadCommitted);
        }

        public SqlTransaction BeginTransaction(IsolationLevel iso)
        {
            return CurrentTransaction = new SqlTransaction(this, SqlException.Run(() => Inner.BeginTransaction(iso)));
        }
    }
}
