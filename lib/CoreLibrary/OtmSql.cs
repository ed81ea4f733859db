using System;
using System.Data;
using System.Data.SqlClient;

namespace CoreLibrary
{
    /// <summary>
    /// Conexão do framework com o SQL Server: envolve uma <see cref="System.Data.SqlClient.SqlConnection"/>
    /// e guarda a transação aberta por <see cref="BeginTransaction"/>, na qual entram os comandos
    /// criados por <see cref="CreateCommand"/> até <see cref="CommitTransaction"/>. Uma transação
    /// não confirmada é desfeita ao descartar a conexão.
    /// </summary>
    public partial class OtmSqlConnection : IDisposable
    {
        private readonly SqlConnection _sqlConnection;
        private SqlTransaction _transaction;

        public OtmSqlConnection(string connectionString)
        {
            _sqlConnection = new SqlConnection(connectionString);
        }

        /// <summary>A conexão envolvida (ex. para DatabaseConnectionException).</summary>
        internal SqlConnection SqlConnection
        {
            get { return _sqlConnection; }
        }

        public string ConnectionString
        {
            get { return _sqlConnection.ConnectionString; }
        }

        public void Open()
        {
            _sqlConnection.Open();
        }

        public void Close()
        {
            _sqlConnection.Close();
        }

        public void BeginTransaction()
        {
            _transaction = _sqlConnection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            _transaction.Commit();
            _transaction = null;
        }

        /// <summary>Comando nesta conexão, na transação aberta, se houver.</summary>
        public OtmSqlCommand CreateCommand()
        {
            SqlCommand command = _sqlConnection.CreateCommand();
            command.Transaction = _transaction;
            return new OtmSqlCommand(command, _transaction);
        }

        public void Dispose()
        {
            if (_transaction != null)
            {
                _transaction.Rollback();
                _transaction = null;
            }
            _sqlConnection.Dispose();
        }
    }

    /// <summary>Comando do framework: envolve um <see cref="System.Data.SqlClient.SqlCommand"/>.</summary>
    public partial class OtmSqlCommand : IDisposable
    {
        private readonly SqlCommand _sqlCommand;
        private readonly SqlTransaction _transaction;
        private readonly OtmSqlParameterCollection _parameters;

        internal OtmSqlCommand(SqlCommand sqlCommand, SqlTransaction transaction)
        {
            _sqlCommand = sqlCommand;
            _transaction = transaction;
            _parameters = new OtmSqlParameterCollection(sqlCommand.Parameters);
        }

        public string CommandText
        {
            get { return _sqlCommand.CommandText; }
            set { _sqlCommand.CommandText = value; }
        }

        public CommandType CommandType
        {
            get { return _sqlCommand.CommandType; }
            set { _sqlCommand.CommandType = value; }
        }

        public OtmSqlParameterCollection Parameters
        {
            get { return _parameters; }
        }

        public int ExecuteNonQuery()
        {
            return _sqlCommand.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return _sqlCommand.ExecuteScalar();
        }

        internal SqlDataReader ExecuteReader()
        {
            return _sqlCommand.ExecuteReader();
        }

        /// <summary>Copia as linhas de <paramref name="table"/> para a tabela <paramref name="destinationTableName"/>, na transação do comando.</summary>
        public void BulkCopy(SqlBulkCopyOptions options, string destinationTableName, DataTable table, int bulkCopyTimeout)
        {
            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(_sqlCommand.Connection, options, _transaction))
            {
                bulkCopy.DestinationTableName = destinationTableName;
                bulkCopy.BulkCopyTimeout = bulkCopyTimeout;
                bulkCopy.WriteToServer(table);
            }
        }

        public void Dispose()
        {
            _sqlCommand.Dispose();
        }
    }

    /// <summary>Parâmetros de um <see cref="OtmSqlCommand"/>.</summary>
    public partial class OtmSqlParameterCollection
    {
        private readonly SqlParameterCollection _parameters;

        internal OtmSqlParameterCollection(SqlParameterCollection parameters)
        {
            _parameters = parameters;
        }

        internal SqlParameter this[string parameterName]
        {
            get { return _parameters[parameterName]; }
        }

        internal SqlParameter AddWithValue(string parameterName, object value)
        {
            return _parameters.AddWithValue(parameterName, value);
        }

        internal SqlParameter Add(string parameterName, SqlDbType sqlDbType)
        {
            return _parameters.Add(parameterName, sqlDbType);
        }

        internal SqlParameter Add(string parameterName, SqlDbType sqlDbType, int size)
        {
            return _parameters.Add(parameterName, sqlDbType, size);
        }
    }

    /// <summary>Fábrica de conexões <see cref="OtmSqlConnection"/> para uma string de conexão.</summary>
    public partial class OtmSqlConnector
    {
        private readonly string _connectionString;

        public OtmSqlConnector(string connectionString)
        {
            _connectionString = connectionString;
        }
    }

    /// <summary>Strings de conexão dos bancos que o framework usa (principal, histórico, log de SQL).</summary>
    public static partial class CoreDatabase
    {
        // Until the host sets them, the connections are those of the application's settings.
        private static string[] _principal, _historico, _sqlLog;

        public static string[] PrincipalConnections
        {
            get { return _principal ?? new[] { System.Configuration.ConfigurationManager.AppSettings["MELMELINConnectionString"] }; }
            set { _principal = value; }
        }

        public static string[] HistoricoConnections
        {
            get { return _historico ?? new[] { System.Configuration.ConfigurationManager.AppSettings["HistoricoConnectionString"] }; }
            set { _historico = value; }
        }

        public static string[] SqlLogConnections
        {
            get { return _sqlLog ?? HistoricoConnections; }
            set { _sqlLog = value; }
        }
    }
}
