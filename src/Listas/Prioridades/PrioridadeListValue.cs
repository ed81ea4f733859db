/*
 * Read-only list of priority levels 1 to 10, keyed by the integer and labelled so that 1 reads
 * high, 5 medium and 10 low.
 */
using Csla;

namespace SIV.Library.Listas.Prioridades
{
	public class PrioridadeListValue : NameValueListBase<int, string>
	{
		#region Construtores
		private PrioridadeListValue(string inicial)
		{
			AddItems(inicial);
		}

		public static PrioridadeListValue Get()
		{
			return new PrioridadeListValue(string.Empty);
		}
		
		public static PrioridadeListValue Get(string inicial)
		{
			return new PrioridadeListValue(inicial);
		}
		#endregion

		#region AddItems
		private void AddItems(string inicial)
		{
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

			// Any non-empty inicial adds a leading entry with key 0 and an empty label; the
			// inicial text itself is not stored.
			if(inicial != string.Empty)
				Add(new NameValuePair(0,string.Empty));
	
			Add(new NameValuePair(1, "1 - Alta"));
			Add(new NameValuePair(2, "2"));
			Add(new NameValuePair(3, "3"));
			Add(new NameValuePair(4, "4"));
			Add(new NameValuePair(5, "5 - Média"));
			Add(new NameValuePair(6, "6"));
			Add(new NameValuePair(7, "7"));
			Add(new NameValuePair(8, "8"));
			Add(new NameValuePair(9, "9"));
			Add(new NameValuePair(10, "10 - Baixa"));
			
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
		#endregion
	}
}
