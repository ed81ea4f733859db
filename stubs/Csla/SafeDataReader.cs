// Stands in for CSLA.NET 3.x: Csla.Data.SafeDataReader and Csla.Data.DataMapper.
using System;
using System.Data;

namespace Csla.Data
{
    /// <summary>
    /// Leitor que devolve o valor padrão do tipo quando a coluna é nula e converte tipos
    /// próximos do provedor (TINYINT/BIT em bool, CHAR(36) em Guid, DECIMAL em double...).
    /// </summary>
    public partial class SafeDataReader : IDataReader
    {
        private readonly IDataReader _dataReader;

        public SafeDataReader(IDataReader dataReader) { _dataReader = dataReader; }

        protected IDataReader DataReader { get { return _dataReader; } }

        /// <summary>Valor da coluna, ou null quando nula.</summary>
        private object Value(int i)
        {
            object value = _dataReader.GetValue(i);
            return value == DBNull.Value ? null : value;
        }

        public string GetString(string name) { return GetString(GetOrdinal(name)); }
        public string GetString(int i)
        {
            object v = Value(i);
            return v == null ? string.Empty : v as string ?? Convert.ToString(v);
        }

        public Guid GetGuid(string name) { return GetGuid(GetOrdinal(name)); }
        public Guid GetGuid(int i)
        {
            object v = Value(i);
            if (v == null) return Guid.Empty;
            if (v is Guid) return (Guid)v;
            if (v is byte[]) return new Guid((byte[])v);
            string s = v.ToString();
            return s.Length == 0 ? Guid.Empty : Guid.Parse(s);
        }

        public bool GetBoolean(string name) { return GetBoolean(GetOrdinal(name)); }
        public bool GetBoolean(int i)
        {
            object v = Value(i);
            if (v == null) return false;
            if (v is string) return (string)v == "1" || bool.Parse((string)v);
            if (v is byte[]) return ((byte[])v).Length > 0 && ((byte[])v)[0] != 0;
            return Convert.ToBoolean(v);
        }

        public int GetInt32(string name) { return GetInt32(GetOrdinal(name)); }
        public int GetInt32(int i) { object v = Value(i); return v == null ? 0 : Convert.ToInt32(v); }

        public long GetInt64(string name) { return GetInt64(GetOrdinal(name)); }
        public long GetInt64(int i) { object v = Value(i); return v == null ? 0 : Convert.ToInt64(v); }

        public short GetInt16(string name) { return GetInt16(GetOrdinal(name)); }
        public short GetInt16(int i) { object v = Value(i); return v == null ? (short)0 : Convert.ToInt16(v); }

        public byte GetByte(string name) { return GetByte(GetOrdinal(name)); }
        public byte GetByte(int i) { object v = Value(i); return v == null ? (byte)0 : Convert.ToByte(v); }

        public decimal GetDecimal(string name) { return GetDecimal(GetOrdinal(name)); }
        public decimal GetDecimal(int i) { object v = Value(i); return v == null ? 0 : Convert.ToDecimal(v); }

        public double GetDouble(string name) { return GetDouble(GetOrdinal(name)); }
        public double GetDouble(int i) { object v = Value(i); return v == null ? 0 : Convert.ToDouble(v); }

        public float GetFloat(string name) { return GetFloat(GetOrdinal(name)); }
        public float GetFloat(int i) { object v = Value(i); return v == null ? 0 : Convert.ToSingle(v); }

        public char GetChar(string name) { return GetChar(GetOrdinal(name)); }
        public char GetChar(int i)
        {
            object v = Value(i);
            if (v == null) return char.MinValue;
            string s = v as string;
            return s != null ? (s.Length == 0 ? char.MinValue : s[0]) : Convert.ToChar(v);
        }

        public DateTime GetDateTime(string name) { return GetDateTime(GetOrdinal(name)); }
        public DateTime GetDateTime(int i) { object v = Value(i); return v == null ? DateTime.MinValue : Convert.ToDateTime(v); }

        public SmartDate GetSmartDate(string name) { return GetSmartDate(GetOrdinal(name), true); }
        public SmartDate GetSmartDate(int i) { return GetSmartDate(i, true); }
        public SmartDate GetSmartDate(string name, bool minIsEmpty) { return GetSmartDate(GetOrdinal(name), minIsEmpty); }
        public SmartDate GetSmartDate(int i, bool minIsEmpty)
        {
            return IsDBNull(i) ? new SmartDate(minIsEmpty) : new SmartDate(GetDateTime(i), minIsEmpty);
        }

        /// <summary>Data com o Kind indicado (o banco não guarda o Kind).</summary>
        public SmartDate GetSmartDate(string name, bool minIsEmpty, DateTimeKind kind)
        {
            int i = GetOrdinal(name);
            return IsDBNull(i) ? new SmartDate(minIsEmpty) : new SmartDate(DateTime.SpecifyKind(GetDateTime(i), kind), minIsEmpty);
        }

        public object GetValue(string name) { return GetValue(GetOrdinal(name)); }
        public object GetValue(int i) { return Value(i); }

        public bool IsDBNull(string name) { return IsDBNull(GetOrdinal(name)); }
        public bool IsDBNull(int i) { return _dataReader.IsDBNull(i); }

        public long GetBytes(string name, long fieldOffset, byte[] buffer, int bufferOffset, int length)
        {
            return GetBytes(GetOrdinal(name), fieldOffset, buffer, bufferOffset, length);
        }

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length)
        {
            return IsDBNull(i) ? 0 : _dataReader.GetBytes(i, fieldOffset, buffer, bufferOffset, length);
        }

        public long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length)
        {
            return IsDBNull(i) ? 0 : _dataReader.GetChars(i, fieldOffset, buffer, bufferOffset, length);
        }

        public int GetOrdinal(string name) { return _dataReader.GetOrdinal(name); }
        public string GetName(int i) { return _dataReader.GetName(i); }
        public string GetDataTypeName(int i) { return _dataReader.GetDataTypeName(i); }
        public Type GetFieldType(int i) { return _dataReader.GetFieldType(i); }
        public int GetValues(object[] values) { return _dataReader.GetValues(values); }
        public IDataReader GetData(int i) { return _dataReader.GetData(i); }
        public DataTable GetSchemaTable() { return _dataReader.GetSchemaTable(); }
        public int FieldCount { get { return _dataReader.FieldCount; } }
        public object this[int i] { get { return Value(i); } }
        public object this[string name] { get { return Value(GetOrdinal(name)); } }
        public int Depth { get { return _dataReader.Depth; } }
        public bool IsClosed { get { return _dataReader.IsClosed; } }
        public int RecordsAffected { get { return _dataReader.RecordsAffected; } }
        public bool Read() { return _dataReader.Read(); }
        public bool NextResult() { return _dataReader.NextResult(); }
        public void Close() { _dataReader.Close(); }
        public void Dispose() { _dataReader.Dispose(); }
    }

    public static partial class DataMapper
    {
        /// <summary>Copia as propriedades de mesmo nome (leitura na origem, escrita no destino), menos as ignoradas.</summary>
        public static void Map(object source, object target, params string[] ignoreList)
        {
            var ignore = new System.Collections.Generic.List<string>(ignoreList);
            foreach (var sp in source.GetType().GetProperties())
            {
                if (ignore.Contains(sp.Name) || !sp.CanRead || sp.GetIndexParameters().Length > 0) continue;
                var tp = target.GetType().GetProperty(sp.Name);
                if (tp != null && tp.CanWrite && tp.GetSetMethod() != null && tp.GetIndexParameters().Length == 0)
                    tp.SetValue(target, sp.GetValue(source, null), null);
            }
        }
    }
}
