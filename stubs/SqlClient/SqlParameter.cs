// Stands in for SQL Server's client (System.Data.SqlClient): SqlParameter and
// SqlParameterCollection over MySqlConnector's MySqlParameter (MariaDB). Values go as they are
// (Guid as CHAR(36) with GuidFormat=Char36, byte[] row versions as BINARY(8)); an output
// parameter's value is read back into the same MySqlParameter after execution.
using System.Collections;
using System.Collections.Generic;
using MySqlConnector;

namespace System.Data.SqlClient
{
    internal partial class SqlParameter
    {
        internal readonly MySqlParameter Inner = new MySqlParameter();

        public SqlParameter()
        {
        }

        /// <summary>
        /// SqlDbType is not inferred from the value here and reads as BigInt, the enum's zero,
        /// where SqlClient infers it from the value.
        /// </summary>
        public SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public SqlParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
        }

        public SqlParameter(string parameterName, SqlDbType dbType, int size)
            : this(parameterName, dbType)
        {
            Size = size;
        }

        public string ParameterName { get; set; }

        // Kept for the callers; MySqlConnector takes the type from the value (input) or from the
        // procedure's declaration (output).
        public SqlDbType SqlDbType { get; set; }

        public DbType DbType
        {
            get { return Inner.DbType; }
            set { Inner.DbType = value; }
        }

        /// <summary>
        /// Size is kept only here and never reaches the MySqlParameter, so a longer input value is
        /// not cut to it as SqlClient cuts it.
        /// </summary>
        public int Size { get; set; }

        public bool IsNullable { get; set; }

        public ParameterDirection Direction
        {
            get { return Inner.Direction; }
            set { Inner.Direction = value; }
        }

        public object Value
        {
            get { return Inner.Value; }
            set { Inner.Value = value; }
        }

        // "@X" and "X" name the same parameter.
        internal static string Bare(string name)
        {
            return name == null ? string.Empty : name.TrimStart('@');
        }
    }

    internal partial class SqlParameterCollection : IEnumerable<SqlParameter>
    {
        private readonly List<SqlParameter> _items = new List<SqlParameter>();

        public int Count { get { return _items.Count; } }

        public SqlParameter this[int index] { get { return _items[index]; } }

        public SqlParameter this[string parameterName]
        {
            get
            {
                SqlParameter p = Find(parameterName);
                if (p == null)
                    throw new IndexOutOfRangeException(string.Format("An SqlParameter with ParameterName '{0}' is not contained by this SqlParameterCollection.", parameterName));
                return p;
            }
        }

        /// <summary>
        /// A null parameter is added without complaint, where SqlClient throws
        /// ArgumentNullException.
        /// </summary>
        public SqlParameter Add(SqlParameter value)
        {
            _items.Add(value);
            return value;
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType)
        {
            return Add(new SqlParameter(parameterName, sqlDbType));
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType, int size)
        {
            return Add(new SqlParameter(parameterName, sqlDbType, size));
        }

        public SqlParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlParameter(parameterName, value));
        }

        public bool Contains(string parameterName)
        {
            return Find(parameterName) != null;
        }

        public void Clear()
        {
            _items.Clear();
        }

        internal SqlParameter Find(string parameterName)
        {
            string bare = SqlParameter.Bare(parameterName);
            return _items.Find(p => string.Equals(SqlParameter.Bare(p.ParameterName), bare, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<SqlParameter> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
