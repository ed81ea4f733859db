// Stands in for SQL Server's client (System.Data.SqlClient): SqlTransaction over MySqlConnector's
// MySqlTransaction (MariaDB).
using MySqlConnector;

namespace System.Data.SqlClient
{
    internal partial class SqlTransaction : IDisposable
    {
        internal readonly MySqlTransaction Inner;

        internal SqlTransaction(SqlConnection connection, MySqlTransaction inner)
        {
            Connection = connection;
            Inner = inner;
        }

        public SqlConnection Connection { get; private set; }

        public IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }

        public void Commit()
        {
            SqlException.Run(Inner.Commit);
            End();
        }

        public void Rollback()
        {
            SqlException.Run(Inner.Rollback);
            End();
        }

        // Disposing a transaction neither committed nor rolled back rolls it back.
        public void Dispose()
        {
            Inner.Dispose();
            End();
        }

        private void End()
        {
            if (Connection != null && Connection.CurrentTransaction == this)
                Connection.CurrentTransaction = null;
        }
    }
}
