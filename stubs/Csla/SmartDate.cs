// Stands in for CSLA.NET 3.x: Csla.SmartDate (a date that may be empty, with text form).
using System;
using System.Globalization;

namespace Csla
{
    /// <summary>
    /// Data que pode estar vazia: vazia vale DateTime.MinValue (EmptyIsMin) ou MaxValue.
    /// O texto segue o formato brasileiro (pt-BR), o do programa.
    /// </summary>
    [Serializable]
    public partial struct SmartDate : IComparable
    {
        private static readonly CultureInfo Cultura = new CultureInfo("pt-BR");
        private static readonly string[] Formatos = { "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss", "dd/MM/yyyy HH:mm", "d/M/yyyy", "ddMMyyyy", "dd/MM/yy" };

        private DateTime _date;
        private bool _emptyIsMax;
        private string _format;

        public SmartDate(bool emptyIsMin)
        {
            _emptyIsMax = !emptyIsMin;
            _date = emptyIsMin ? DateTime.MinValue : DateTime.MaxValue;
            _format = null;
        }

        public SmartDate(DateTime value) : this(value, true) { }

        public SmartDate(DateTime value, bool emptyIsMin)
        {
            _emptyIsMax = !emptyIsMin;
            _date = value;
            _format = null;
        }

        public SmartDate(DateTime value, DateTimeKind kind) : this(DateTime.SpecifyKind(value, kind), true) { }

        public SmartDate(string value) : this(value, true) { }

        public SmartDate(string value, bool emptyIsMin) : this(emptyIsMin)
        {
            Text = value;
        }

        public bool EmptyIsMin { get { return !_emptyIsMax; } }

        public bool IsEmpty { get { return _date == (_emptyIsMax ? DateTime.MaxValue : DateTime.MinValue); } }

        public DateTime Date { get { return _date; } set { _date = value; } }

        public string FormatString { get { return _format ?? "d"; } set { _format = value; } }

        public string Text
        {
            get { return IsEmpty ? string.Empty : _date.ToString(FormatString, Cultura); }
            set { _date = StringToDate(value, EmptyIsMin); }
        }

        /// <summary>Valor para parâmetro de banco: DBNull quando vazia.</summary>
        public object DBValue { get { return IsEmpty ? (object)DBNull.Value : _date; } }

        public override string ToString() { return Text; }

        public string ToString(string format) { return IsEmpty ? string.Empty : _date.ToString(format, Cultura); }

        public static SmartDate Parse(string value) { return new SmartDate(value); }

        /// <summary>Texto vazio dá data vazia; senão pt-BR, formatos fixos e por fim a cultura corrente.</summary>
        public static DateTime StringToDate(string value, bool emptyIsMin)
        {
            if (string.IsNullOrWhiteSpace(value)) return emptyIsMin ? DateTime.MinValue : DateTime.MaxValue;
            value = value.Trim();
            DateTime result;
            if (DateTime.TryParseExact(value, Formatos, Cultura, DateTimeStyles.None, out result)
                || DateTime.TryParse(value, Cultura, DateTimeStyles.None, out result)
                || DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
                return result;
            throw new ArgumentException("Value is not a valid date: " + value);
        }

        public override bool Equals(object obj)
        {
            if (obj is SmartDate) return CompareTo((SmartDate)obj) == 0;
            if (obj is DateTime) return _date.Equals((DateTime)obj);
            if (obj is string) return CompareTo(new SmartDate((string)obj, EmptyIsMin)) == 0;
            return false;
        }

        public override int GetHashCode() { return _date.GetHashCode(); }

        public int CompareTo(SmartDate value)
        {
            if (IsEmpty && value.IsEmpty) return 0;
            return _date.CompareTo(value._date);
        }

        int IComparable.CompareTo(object obj)
        {
            if (obj is SmartDate) return CompareTo((SmartDate)obj);
            throw new ArgumentException("Value is not a SmartDate");
        }

        public static bool operator ==(SmartDate a, DateTime b) { return a.Equals(b); }
        public static bool operator !=(SmartDate a, DateTime b) { return !a.Equals(b); }
        public static bool operator ==(SmartDate a, string b) { return a.Equals(b); }
        public static bool operator !=(SmartDate a, string b) { return !a.Equals(b); }
    }
}
