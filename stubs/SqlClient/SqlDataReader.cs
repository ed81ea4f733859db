// Stands in for SQL Server's client (System.Data.SqlClient): SqlDataReader, a DbDataReader
// (so an IDataReader, as Csla's SafeDataReader wants) over MySqlConnector's MySqlDataReader
// (MariaDB). The typed getters accept the column types MariaDB gives for SQL Server's
// (BIGINT for COUNT, TINYINT(1)/BIT for bit, CHAR(36) for uniqueidentifier, DECIMAL for money...)
// by converting the value when MySqlConnector's own getter refuses it. Closing reads the
// results left and throws the error of any later statement, as SQL Server's reader does
// (MySqlConnector's Close ignores it).
using System.Collections;
using System.Data.Common;
using System.Globalization;
using MySqlConnector;

namespace System.Data.SqlClient
{
    internal partial class SqlDataReader : DbDataReader
    {
        private readonly MySqlDataReader _reader;

        internal SqlDataReader(MySqlDataReader reader)
        {
            _reader = reader;
        }

        public override bool Read() { return SqlException.Run(_reader.Read); }
        public override bool NextResult() { return SqlException.Run(_reader.NextResult); }

        // Closing reads what is left, so a procedure's OUT parameters are set afterwards and a later
        // statement's error is thrown.
        public override void Close()
        {
            try { if (!_reader.IsClosed) while (NextResult()) { } }
            finally { SqlException.Run(_reader.Close); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        public override int Depth { get { return _reader.Depth; } }
        public override int FieldCount { get { return _reader.FieldCount; } }
        public override bool HasRows { get { return _reader.HasRows; } }
        public override bool IsClosed { get { return _reader.IsClosed; } }
        public override int RecordsAffected { get { return _reader.RecordsAffected; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        public override string GetName(int ordinal) { return _reader.GetName(ordinal); }
        public override int GetOrdinal(string name) { return _reader.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return _reader.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return _reader.GetFieldType(ordinal); }
        public override object GetValue(int ordinal) { return _reader.GetValue(ordinal); }
        public override int GetValues(object[] values) { return _reader.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return _reader.IsDBNull(ordinal); }
        public override DataTable GetSchemaTable() { return _reader.GetSchemaTable(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        public override bool GetBoolean(int ordinal) { return Get(ordinal, _reader.GetBoolean); }
        public override byte GetByte(int ordinal) { return Get(ordinal, _reader.GetByte); }
        public override char GetChar(int ordinal) { return Get(ordinal, _reader.GetChar); }
        public override short GetInt16(int ordinal) { return Get(ordinal, _reader.GetInt16); }
        public override int GetInt32(int ordinal) { return Get(ordinal, _reader.GetInt32); }
        public override long GetInt64(int ordinal) { return Get(ordinal, _reader.GetInt64); }
        public override float GetFloat(int ordinal) { return Get(ordinal, _reader.GetFloat); }
        public override double GetDouble(int ordinal) { return Get(ordinal, _reader.GetDouble); }
        public override decimal GetDecimal(int ordinal) { return Get(ordinal, _reader.GetDecimal); }
        public override DateTime GetDateTime(int ordinal) { return Get(ordinal, _reader.GetDateTime); }
        public override string GetString(int ordinal) { return Get(ordinal, _reader.GetString); }

        public override Guid GetGuid(int ordinal)
        {
            try { return _reader.GetGuid(ordinal); }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException)
            {
                object value = _reader.GetValue(ordinal);
                return value is byte[] ? new Guid((byte[])value) : new Guid(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        private T Get<T>(int ordinal, Func<int, T> get)
        {
            try { return get(ordinal); }
            catch (InvalidCastException)
            {
                return (T)Convert.ChangeType(_reader.GetValue(ordinal), typeof(T), CultureInfo.InvariantCulture);
            }
        }
    }
}
