using System.Collections.Generic;
using System.Data.SqlClient;
using CoreLibrary;

namespace ReplicacaoLibrary.Schema
{
    /// <summary>
    /// Esquema de uma tabela do banco: suas colunas na ordem em que foram declaradas, lidas do
    /// catálogo (information_schema) do banco da conexão.
    /// </summary>
    public class TableSchema
    {
        private readonly List<ColumnSchema> _columns = new List<ColumnSchema>();

        public string Name { get; private set; }

        public List<ColumnSchema> Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// Lê o esquema de <paramref name="tableName"/> na conexão (e transação) informada. Uma tabela
        /// que não existe volta sem colunas.
        /// </summary>
        public static TableSchema GetTableSchema(OtmSqlConnection connection, string tableName)
        {
            TableSchema schema = new TableSchema { Name = tableName };
            using (OtmSqlCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT COLUMN_NAME, DATA_TYPE, COLLATION_NAME, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE " +
                                      "FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @TableName ORDER BY ORDINAL_POSITION";
                command.Parameters.AddWithValue("@TableName", tableName);
                using (SqlDataReader dr = command.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        schema._columns.Add(new ColumnSchema
                        {
                            Name = dr.GetString(0),
                            NativeTypeName = dr.GetString(1),
                            CollationName = dr.IsDBNull(2) ? string.Empty : dr.GetString(2),
                            Size = dr.IsDBNull(3) ? 0 : (int)System.Math.Min(System.Convert.ToInt64(dr.GetValue(3)), int.MaxValue),
                            Precision = dr.IsDBNull(4) ? 0 : System.Convert.ToInt32(dr.GetValue(4)),
                            Scale = dr.IsDBNull(5) ? 0 : System.Convert.ToInt32(dr.GetValue(5))
                        });
                    }
                }
            }
            return schema;
        }
    }

    /// <summary>Uma coluna do esquema: nome, tipo nativo, collation, tamanho, precisão e escala.</summary>
    public class ColumnSchema
    {
        public string Name { get; set; }

        public string NativeTypeName { get; set; }

        public string CollationName { get; set; }

        public int Size { get; set; }

        public int Precision { get; set; }

        public int Scale { get; set; }
    }
}
