/*
 * Read-only list that maps URL scheme keys to upper-case labels. It can start with an entry whose
 * key is empty and whose label is the inicial text.
 */
using System;
using Csla;

namespace SIV.Library.Listas.Protocolos
{
	[Serializable()]
	public class ProtocolosListValue : NameValueListBase<string, string>
	{
		#region Construtores
		private ProtocolosListValue(string inicial)
		{
			AddItems(inicial);
		}

		public static ProtocolosListValue Get()
		{
			return new ProtocolosListValue(string.Empty);
		}
		
		public static ProtocolosListValue Get(string inicial)
		{
			return new ProtocolosListValue(inicial);
		}
		#endregion

		#region AddItems
		private void AddItems(string inicial)
		{
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

			// Get() passes string.Empty, so no leading entry is added then.
			if(inicial != string.Empty)
				Add(new NameValuePair(string.Empty, inicial));
	
			Add(new NameValuePair("http","HTTP"));
			Add(new NameValuePair("https","HTTPS"));
			
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
		#endregion
	}
}
