// Stands in for SQL Server's client (System.Data.SqlClient): SqlCommand, run through
// MySqlConnector's MySqlCommand on MariaDB. Each execution builds a MySqlCommand:
// - CommandType.StoredProcedure: MySqlConnector's CALL with the procedure's parameters in their
//   declared order (read from information_schema.PARAMETERS, cached); code parameter @X feeds
//   procedure parameter X, parameters the code did not add go as NULL (T-SQL optional
//   parameters), OUT parameters come back into the SqlParameter's Value; a code parameter the
//   procedure does not declare is refused, as SQL Server refuses it (error 8145).
// - CommandType.Text: the T-SQL given in the code, rewritten by TSql.Rewrite to MariaDB's forms
//   (CREATE/DROP TABLE as TEMPORARY when a transaction is open).
// An error of any statement of a multi-statement command is thrown: ExecuteNonQuery and
// ExecuteScalar read every result (MySqlConnector does), SqlDataReader does at Close.
// MySqlException becomes SqlException.
using System.Collections.Concurrent;
using System.Collections.Generic;
using MySqlConnector;

namespace System.Data.SqlClient
{
    internal partial class SqlCommand : IDisposable
    {
        // "database.procedure" -> the procedure's parameter names in declared order.
        private static readonly ConcurrentDictionary<string, string[]> _procedureParameters =
            new ConcurrentDictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        private readonly SqlParameterCollection _parameters = new SqlParameterCollection();

        public SqlCommand()
        {
        }

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; } = CommandType.Text;

        public int CommandTimeout { get; set; } = 30;

        public SqlConnection Connection { get; set; }

        public SqlTransaction Transaction { get; set; }

        public SqlParameterCollection Parameters { get { return _parameters; } }

        public int ExecuteNonQuery()
        {
            using (MySqlCommand command = Build())
                return SqlException.Run(command.ExecuteNonQuery);
        }

        // COUNT(*) is BIGINT in MariaDB and int in SQL Server: a long that fits comes back as int.
        public object ExecuteScalar()
        {
            object value;
            using (MySqlCommand command = Build())
                value = SqlException.Run(command.ExecuteScalar);
            if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
                return (int)(long)value;
            return value;
        }

        public SqlDataReader ExecuteReader()
        {
            MySqlCommand command = Build();
            return new SqlDataReader(SqlException.Run(command.ExecuteReader));
        }

        public void Dispose()
        {
        }

        private MySqlCommand Build()
        {
            SqlTransaction transaction = Transaction ?? Connection.CurrentTransaction;
            MySqlCommand command = new MySqlCommand();
            command.Connection = Connection.Inner;
            command.Transaction = transaction == null ? null : transaction.Inner;
            command.CommandTimeout = CommandTimeout;

            if (CommandType == CommandType.StoredProcedure)
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = TSql.ObjectName(CommandText);
                string[] declared = ProcedureParameters(command);
                foreach (SqlParameter parameter in _parameters)
                    if (Array.FindIndex(declared, d => string.Equals(d, SqlParameter.Bare(parameter.ParameterName), StringComparison.OrdinalIgnoreCase)) < 0)
                        throw new SqlException(8145, string.Format("{0} is not a parameter for procedure {1}.", parameter.ParameterName, command.CommandText));
                foreach (string name in declared)
                {
                    SqlParameter parameter = _parameters.Find(name);
                    MySqlParameter inner = parameter != null ? parameter.Inner : new MySqlParameter { Value = DBNull.Value };
                    inner.ParameterName = name;
                    command.Parameters.Add(inner);
                }
            }
            else
            {
                command.CommandText = TSql.Rewrite(CommandText, transaction != null);
                foreach (SqlParameter parameter in _parameters)
                {
                    parameter.Inner.ParameterName = parameter.ParameterName;
                    command.Parameters.Add(parameter.Inner);
                }
            }
            return command;
        }

        private static string[] ProcedureParameters(MySqlCommand procedure)
        {
            string key = procedure.Connection.Database + "." + procedure.CommandText;
            string[] names;
            if (_procedureParameters.TryGetValue(key, out names))
                return names;

            List<string> list = new List<string>();
            using (MySqlCommand query = new MySqlCommand(
                "SELECT PARAMETER_NAME FROM information_schema.PARAMETERS " +
                "WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' " +
                "AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", procedure.Connection, procedure.Transaction))
            {
                query.Parameters.AddWithValue("@name", procedure.CommandText);
                SqlException.Run(() =>
                {
                    using (MySqlDataReader reader = query.ExecuteReader())
                        while (reader.Read())
                            list.Add(reader.GetString(0));
                });
            }
            return _procedureParameters[key] = list.ToArray();
        }
    }
}
