// Stands in for CSLA.NET 3.x Csla.SmartDate: comparison with a DateTime.
using System;

namespace Csla
{
    public partial struct SmartDate
    {
        public static bool operator >(SmartDate a, DateTime b) { return a.CompareTo(new SmartDate(b, a.EmptyIsMin)) > 0; }
        public static bool operator <(SmartDate a, DateTime b) { return a.CompareTo(new SmartDate(b, a.EmptyIsMin)) < 0; }
    }
}
