/*
 * Loads DataTable rows into SQL Server tables through a staging table and a caller-supplied merge
 * statement. Each public TryApply call opens a connection on Database.MELMELINConnection, starts a
 * transaction and runs ApplyTargetInsertUpdateDelete for each MergeTableConfig. That method reads
 * the target table's schema, builds a CREATE TABLE for a uniquely named copy through
 * ScriptCreateTable and GetSqlColumnType, bulk-copies the rows into it, runs the merge SQL and
 * reads back per-action counts. Failures reach the caller as a Mensagem rather than as an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using ReplicacaoLibrary.Schema;
using ReplicacaoLibrary;
using CoreLibrary;
using Otimiza;
using OtimizaCoreSF;
using Csla.Data;

namespace SIV.Library.Core
{
    /// <summary>
    /// Describes one merge: the target table whose schema shapes the staging table, the rows to
    /// load, and the merge SQL, which must refer to the staging table as [TEMPTABLE].
    /// </summary>
    public class MergeTableConfig
    {
        public string TableName { get; set; }
        public DataTable Table { get; set; }
        public string MergeSql { get; set; }
    }

    public static class ProcessamentoLotes
    {
        /// <summary>
        /// Tenta gravar os itens de uma DataTable com uma sql especial de merger (incorpora Update, Insert e Delete) no da tabela no 
        /// banco de dados
        /// </summary>
        public static Mensagem TryApplyTargetInsertUpdateDelete(List<MergeTableConfig> mergeTableConfigList, out int quantAdd, out int quantUpdate, out int quantDelete)
        {
            // Out parameters must be assigned before the method can return through the catch path.
            quantAdd = 0;
            quantUpdate = 0;
            quantDelete = 0;

            Mensagem m = new Mensagem();

            using (OtmSqlConnection connection = new OtmSqlConnection(Database.MELMELINConnection))
            {
                connection.Open();
                // All tables in the list share this one transaction, so the commit below is
                // reached only when every merge has succeeded.
                connection.BeginTransaction();

                try
                {
                    // Each call resets and then sets the three counts, so after the loop they hold
                    // the figures of the last table in the list.
                    foreach (MergeTableConfig mergeTable in mergeTableConfigList)
                    {
                        ApplyTargetInsertUpdateDelete(connection,
                                                      mergeTable.Table,
                                                      mergeTable.TableName,
                                                      mergeTable.MergeSql,
                                                      null,
                                                      out quantAdd,
                                                      out quantUpdate,
                                                      out quantDelete);
                    }

                    connection.CommitTransaction();
                }
                catch (Exception ex)
                {
                    // Exceptions, including the wrapped ones from ApplyTargetInsertUpdateDelete,
                    // go to CatchSaveBlock, which receives m by reference; the commit is skipped.
                    ExceptionHandlerBlock.CatchSaveBlock(ex, ref m);
                }
            }

            // When no exception occurred, m is returned as its constructor built it.
            return m;
        }

        /// <summary>
        /// Single-table form of the overload above, with the same transaction and error handling.
        /// </summary>
        public static Mensagem TryApplyTargetInsertUpdateDelete(MergeTableConfig mergeTableConfig, out int quantAdd, out int quantUpdate, out int quantDelete)
        {
            quantAdd = 0;
            quantUpdate = 0;
            quantDelete = 0;

            Mensagem m = new Mensagem();

            using (OtmSqlConnection connection = new OtmSqlConnection(Database.MELMELINConnection))
            {
                connection.Open();
                connection.BeginTransaction();

                try
                {
                    ApplyTargetInsertUpdateDelete(connection,
                                                  mergeTableConfig.Table,
                                                  mergeTableConfig.TableName,
                                                  mergeTableConfig.MergeSql,
                                                  null,
                                                  out quantAdd,
                                                  out quantUpdate,
                                                  out quantDelete);

                    connection.CommitTransaction();
                }
                catch (Exception ex)
                {
                    ExceptionHandlerBlock.CatchSaveBlock(ex, ref m);
                }
            }

            return m;
        }

        /// <summary>
        /// Grava os itens de uma DataTable com uma sql especial de merger (incorpora Update, Insert e Delete) no da tabela no 
        /// banco de dados
        /// </summary>
        private static void ApplyTargetInsertUpdateDelete(
           OtmSqlConnection targetConnection,
            DataTable table,
            string nomeTabela,
            string mergeSql,
            List<string> ignoreColumns,
            out int quantAdd,
            out int quantUpdate,
            out int quantDelete)
        {
            quantAdd = 0;
            quantDelete = 0;
            quantUpdate = 0;

            // Example: for nomeTabela "Veiculo" the staging table is "Veiculo_" followed by the
            // ShortGuid text with underscores and hyphens stripped, so concurrent calls on the
            // same table get different names.
            string guidNova = new ShortGuid(Guid.NewGuid()).ToString().Replace("_", "").Replace("-", "");
            string nomeTabelaTemp = string.Format("{0}_{1}", nomeTabela, guidNova);

            // Create a dummy TableConfig.
            TableConfig tableConfig = new TableConfig();
            // With empty key and column names, the group-column skip in ScriptCreateTable never
            // applies, and only timestamp columns are left out.
            tableConfig.TableName = nomeTabela;
            tableConfig.PrimaryKeyColumnName = string.Empty;
            tableConfig.GroupKeyColumnName = string.Empty;
            tableConfig.LastUpdatedColumnName = string.Empty;
            tableConfig.DataChangedColumnName = string.Empty;

            // Get the source table's schema.
            TableSchema tableSchema = null;

            try
            {
                // The target's schema supplies types, sizes and collations; the DataTable only
                // decides which columns are included.
                tableSchema = ReplicacaoLibrary.Schema.TableSchema.GetTableSchema(targetConnection, nomeTabela);

                using (OtmSqlCommand cmdTargetCreateTable = targetConnection.CreateCommand())
                {
                    // ignoreColumns is null from both public callers, so no column is filtered by
                    // name.
                    string createTableCmd = ScriptCreateTable(tableConfig, nomeTabelaTemp, tableSchema, ignoreColumns, table.Columns);

                    cmdTargetCreateTable.CommandText = createTableCmd;
                    cmdTargetCreateTable.ExecuteNonQuery();
                }

                using (OtmSqlCommand cmdTargetCreateTable = targetConnection.CreateCommand())
                {
                    int bulkCopyTimeout = 0;
                    cmdTargetCreateTable.BulkCopy(SqlBulkCopyOptions.Default, nomeTabelaTemp, table, bulkCopyTimeout);
                }

                using (OtmSqlCommand cmdTargetMerger = targetConnection.CreateCommand())
                {
                    // Every [TEMPTABLE] occurrence in the caller's SQL becomes the staging table
                    // name.
                    mergeSql = mergeSql.Replace("[TEMPTABLE]", nomeTabelaTemp);

                    cmdTargetMerger.CommandType = CommandType.Text;
                    cmdTargetMerger.CommandText = mergeSql;

                    // The merge SQL is expected to return rows with an Action column and a Qty
                    // column; for example a row ("INSERT", 12) sets quantAdd to 12. Actions other
                    // than the three below are ignored, and a repeated action keeps the last Qty
                    // read.
                    using (SafeDataReader dr = new Csla.Data.SafeDataReader(cmdTargetMerger.ExecuteReader()))
                    {
                        while (dr.Read())
                        {
                            string action = dr.GetString("Action");

                            switch (action)
                            {
                                case "UPDATE":
                                    quantUpdate = dr.GetInt32("Qty");
                                    break;

                                case "INSERT":
                                    quantAdd = dr.GetInt32("Qty");
                                    break;

                                case "DELETE":
                                    quantDelete = dr.GetInt32("Qty");
                                    break;
                            }
                        }
                    }

                    using (OtmSqlCommand cmdDrop = targetConnection.CreateCommand())
                    {
                        // Runs after the reader's using block has closed it, since the same
                        // connection issues this command.
                        cmdDrop.CommandText = string.Format("DROP TABLE {0}", nomeTabelaTemp);
                        cmdDrop.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the table name and the server taken from the connection string's
                // DataSource, keeping the original as InnerException.
                SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder(targetConnection.SqlConnection.ConnectionString);

                throw new Exception(string.Format(
                    "Ocorreu uma falha ao salvar os dados na tabela {0} do servidor de origem {1}. Detalhes: {2}",
                    nomeTabela,
                    scsb.DataSource,
                    ex.Message), ex);
            }
        }

        private static string ScriptCreateTable(
            TableConfig tableConfig,
            string tableName,
            TableSchema schema,
            List<string> ignoreColumns,
            DataColumnCollection columnCollection)
        {
            // Example: a column Placa of type varchar with size 10 and a collation yields "[Placa]
            // varchar(10) COLLATE" plus the collation and ",\r\n"; the doubled brackets leave one
            // pair around the name once [COLUNA] is replaced.
            string script = "CREATE TABLE [Table] (\r\n[COLUMNS])";
            string columns = "[[COLUNA]] [TIPO][COLLATE],\r\n";
            string scriptColumns = string.Empty;

            foreach (DataColumn dataCol in columnCollection)
            {
                // Only DataTable columns that also exist in the target schema, matched
                // case-insensitively, are scripted, and the schema's spelling of the name is used.
                if (schema.Columns.Exists(e => e.Name.Equals(dataCol.ColumnName, StringComparison.CurrentCultureIgnoreCase)))
                {
                    ColumnSchema columnSchema = schema.Columns.Find(
                            e => e.Name.Equals(dataCol.ColumnName, StringComparison.CurrentCultureIgnoreCase));

                    if (ignoreColumns == null || !ignoreColumns.Contains(columnSchema.Name))
                    {
                        // Ignore the group column if it is NOT the PK.
                        if (!string.IsNullOrEmpty(tableConfig.GroupKeyColumnName) && columnSchema.Name.Equals(tableConfig.GroupKeyColumnName)
                            && tableConfig.GroupKeyColumnName != tableConfig.PrimaryKeyColumnName)
                        {
                            continue;
                        }

                        // Do not re-script the Magic columns.
                        if (!columnSchema.Name.Equals(tableConfig.DataChangedColumnName)
                         && !columnSchema.NativeTypeName.Equals("timestamp", StringComparison.CurrentCultureIgnoreCase))
                        {
                            string col = columns;
                            col = col.Replace("[COLUNA]", columnSchema.Name);
                            col = col.Replace("[TIPO]", GetSqlColumnType(columnSchema));

                            if (!string.IsNullOrEmpty(columnSchema.CollationName))
                            {
                                col = col.Replace("[COLLATE]", string.Format(" COLLATE {0}", columnSchema.CollationName));
                            }
                            else
                            {
                                col = col.Replace("[COLLATE]", string.Empty);
                            }

                            scriptColumns += col;
                        }
                    }
                }
            }

            // Strips the trailing ",\r\n" of the last column; if no column was scripted the string
            // is empty and Remove throws ArgumentOutOfRangeException.
            scriptColumns = scriptColumns.Remove(scriptColumns.Length - 3, 3);
            script = script.Replace("[COLUMNS]", scriptColumns);
            script = script.Replace("[Table]", tableName);

            return script;
        }

        /// <summary>
        /// Appends length or precision to the native type name: varchar with size 50 gives
        /// "varchar(50)", size -1 or Int32.MaxValue gives "varchar(MAX)", size 0 leaves "varchar"
        /// bare, and decimal with precision 18 and scale 2 gives "decimal(18, 2)"; other types pass
        /// through unchanged.
        /// </summary>
        private static string GetSqlColumnType(ColumnSchema column)
        {
            string type = column.NativeTypeName;

            // The switch compares in lower case, but the appended text keeps the schema's original
            // casing of the type name.
            switch (column.NativeTypeName.ToLower())
            {
                case "binary":
                case "char":
                case "nchar":
                case "nvarchar":
                case "varbinary":
                case "varchar":
                    if (column.Size > 0 && column.Size < Int32.MaxValue)
                    {
                        type += "(" + column.Size.ToString() + ")";
                    }
                    else if (column.Size < 0 || column.Size == Int32.MaxValue)
                    {
                        type += "(MAX)";
                    }

                    break;
                case "numeric":
                case "decimal":
                    type += "(" + column.Precision.ToString() + ", " + column.Scale.ToString() + ")";
                    break;
            }

            return type;
        }
    }
}
