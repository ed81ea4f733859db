/*
 * Provides a read-only list of the 24 one-hour slots of a day, keyed 1 to 24, with an optional
 * placeholder entry keyed 0 for use as an unselected choice.
 */
namespace SIV.Library.Listas.Horarios {
    using Csla;
    public class HorarioListValue : NameValueListBase<int, string> {
        private HorarioListValue(string inicial) {
            AddItems(inicial);
        }

        public static HorarioListValue Get() {
            return new HorarioListValue(string.Empty);
        }

        public static HorarioListValue Get(string inicial) {
            return new HorarioListValue(inicial);
        }        

        /// <summary>
        /// Change notifications are suspended and the read-only flag is lifted only while the list
        /// is filled, then both are restored, so no change event fires for each added entry.
        /// </summary>
        private void AddItems(string inicial) {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;           

            // Only a non-empty inicial adds key 0; Get() leaves it out.
            if (inicial != string.Empty) 
                Add(new NameValuePair(0, inicial));

            // Key k stands for the hour starting at k-1, so key 9 is 08:00 às 09:00.
            Add(new NameValuePair(1, "00:00 às 01:00"));
            Add(new NameValuePair(2, "01:00 às 02:00"));
            Add(new NameValuePair(3, "02:00 às 03:00"));
            Add(new NameValuePair(4, "03:00 às 04:00"));
            Add(new NameValuePair(5, "04:00 às 05:00"));

            Add(new NameValuePair(6, "05:00 às 06:00"));
            Add(new NameValuePair(7, "06:00 às 07:00"));
            Add(new NameValuePair(8, "07:00 às 08:00"));
            Add(new NameValuePair(9, "08:00 às 09:00"));

            Add(new NameValuePair(10, "09:00 às 10:00"));
            Add(new NameValuePair(11, "10:00 às 11:00"));
            Add(new NameValuePair(12, "11:00 às 12:00"));

            Add(new NameValuePair(13, "12:00 às 13:00"));
            Add(new NameValuePair(14, "13:00 às 14:00"));
            Add(new NameValuePair(15, "14:00 às 15:00"));

            Add(new NameValuePair(16, "15:00 às 16:00"));
            Add(new NameValuePair(17, "16:00 às 17:00"));
            Add(new NameValuePair(18, "17:00 às 18:00"));

            Add(new NameValuePair(19, "18:00 às 19:00"));
            Add(new NameValuePair(20, "19:00 às 20:00"));
            Add(new NameValuePair(21, "20:00 às 21:00"));

            Add(new NameValuePair(22, "21:00 às 22:00"));
            Add(new NameValuePair(23, "22:00 às 23:00"));
            // The last slot, key 24, runs to midnight and ends at 00:00.
            Add(new NameValuePair(24, "23:00 às 00:00"));            

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
    }
}
