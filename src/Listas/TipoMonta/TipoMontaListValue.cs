/*
 * Read-only list of size categories whose keys equal their labels, starting with "N/I"; an
 * optional first entry with an empty key carries the inicial text.
 */
using System;
using Csla;

namespace SIV.Library.Listas.TipoMonta
{
	[Serializable()]
	public class TipoMontaListValue : NameValueListBase<string, string>
	{
		#region Construtores
		private TipoMontaListValue(string inicial)
		{
			AddItems(inicial);
		}

		public static TipoMontaListValue GetTipoMontaListValue()
		{
			return new TipoMontaListValue(string.Empty);
		}
		
		public static TipoMontaListValue GetTipoMontaListValue(string inicial)
		{
			return new TipoMontaListValue(inicial);
		}
		#endregion

		#region AddItems
		private void AddItems(string inicial)
		{
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

			if(inicial != string.Empty)
				Add(new NameValuePair(string.Empty, inicial));

			// The keys keep the accented "MÉDIA" exactly, so stored values compared against them
			// must match that spelling and case.
			Add(new NameValuePair("N/I", "N/I"));
            Add(new NameValuePair("PEQUENA", "PEQUENA"));
            Add(new NameValuePair("MÉDIA", "MÉDIA"));
            Add(new NameValuePair("GRANDE", "GRANDE"));
			
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
		#endregion
	}
}
