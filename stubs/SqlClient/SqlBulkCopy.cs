// Stands in for SQL Server's client (System.Data.SqlClient): SqlBulkCopy, writing a DataTable
// into a MariaDB table through MySqlConnector as batched INSERTs with parameters. Columns go by
// the ColumnMappings, or by name when there are none.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using MySqlConnector;

namespace System.Data.SqlClient
{
    internal partial class SqlBulkCopy : IDisposable
    {
        private readonly SqlConnection _connection;
        private readonly SqlTransaction _transaction;

        public SqlBulkCopy(SqlConnection connection)
            : this(connection, SqlBulkCopyOptions.Default, null)
        {
        }

        /// <summary>
        /// copyOptions is ignored here, so there is no KeepIdentity, KeepNulls or TableLock.
        /// Because the rows go in as INSERTs, constraints are checked, which SqlClient skips under
        /// SqlBulkCopyOptions.Default.
        /// </summary>
        public SqlBulkCopy(SqlConnection connection, SqlBulkCopyOptions copyOptions, SqlTransaction externalTransaction)
        {
            _connection = connection;
            _transaction = externalTransaction ?? connection.CurrentTransaction;
        }

        public string DestinationTableName { get; set; }

        // Rows per INSERT; 0 means the stand-in's own batch of 500.
        public int BatchSize { get; set; }

        public int BulkCopyTimeout { get; set; } = 30;

        public SqlBulkCopyColumnMappingCollection ColumnMappings { get; } = new SqlBulkCopyColumnMappingCollection();

        public void WriteToServer(DataTable table)
        {
            List<string> source = new List<string>();
            List<string> destination = new List<string>();
            // With no mappings, columns are matched by name; SqlClient's SqlBulkCopy matches them
            // by ordinal position.
            if (ColumnMappings.Count == 0)
                foreach (DataColumn column in table.Columns)
                {
                    source.Add(column.ColumnName);
                    destination.Add(column.ColumnName);
                }
            foreach (SqlBulkCopyColumnMapping mapping in ColumnMappings)
            {
                string name = string.IsNullOrEmpty(mapping.SourceColumn) ? table.Columns[mapping.SourceOrdinal].ColumnName : mapping.SourceColumn;
                source.Add(name);
                destination.Add(string.IsNullOrEmpty(mapping.DestinationColumn) ? name : mapping.DestinationColumn);
            }

            string insert = string.Format("INSERT INTO `{0}` (`{1}`) VALUES ",
                TSql.ObjectName(DestinationTableName), string.Join("`, `", destination));
            // SqlClient sends all rows as one batch when BatchSize is 0.
            int batch = BatchSize > 0 ? BatchSize : 500;
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow row in table.Rows)
                if (row.RowState != DataRowState.Deleted)
                    rows.Add(row);

            for (int start = 0; start < rows.Count; start += batch)
            {
                using (MySqlCommand command = new MySqlCommand(null, _connection.Inner, _transaction == null ? null : _transaction.Inner))
                {
                    command.CommandTimeout = BulkCopyTimeout;
                    StringBuilder sql = new StringBuilder(insert);
                    for (int r = start; r < rows.Count && r < start + batch; r++)
                    {
                        sql.Append(r == start ? "(" : ", (");
                        for (int c = 0; c < source.Count; c++)
                        {
                            string name = string.Format("@p{0}_{1}", r - start, c);
                            sql.Append(c == 0 ? name : ", " + name);
                            command.Parameters.AddWithValue(name, rows[r][source[c]]);
                        }
                        sql.Append(")");
                    }
                    command.CommandText = sql.ToString();
                    SqlException.Run(command.ExecuteNonQuery);
                }
            }
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }

    // SQL Server's collection has no public constructor; the mappings themselves are System.Data's.
    internal partial class SqlBulkCopyColumnMappingCollection : Collection<SqlBulkCopyColumnMapping>
    {
        public SqlBulkCopyColumnMapping Add(string sourceColumn, string destinationColumn)
        {
            SqlBulkCopyColumnMapping mapping = new SqlBulkCopyColumnMapping(sourceColumn, destinationColumn);
            Add(mapping);
            return mapping;
        }
    }
}
