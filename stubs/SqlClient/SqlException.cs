// Stands in for SQL Server's client (System.Data.SqlClient): SqlException, made from the
// MySqlException that MySqlConnector/MariaDB raised. Number is the server's error number:
// a procedure's SIGNAL ... MYSQL_ERRNO = 50000 arrives as 50000 (RAISERROR's number);
// duplicate-key and foreign-key messages carry the index/constraint name.
using System.Data.Common;
using MySqlConnector;

namespace System.Data.SqlClient
{
    internal sealed partial class SqlException : DbException
    {
        internal SqlException(MySqlException inner)
            : base(inner.Message, inner)
        {
            Number = inner.Number;
        }

        internal SqlException(int number, string message)
            : base(message)
        {
            Number = number;
        }

        public int Number { get; private set; }

        internal static void Run(Action action)
        {
            try { action(); }
            catch (MySqlException ex) { throw new SqlException(ex); }
        }

        internal static T Run<T>(Func<T> func)
        {
            try { return func(); }
            catch (MySqlException ex) { throw new SqlException(ex); }
        }
    }
}
