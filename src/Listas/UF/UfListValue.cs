/*
 * Read-only list of the 27 Brazilian federative unit abbreviations in alphabetical order, each
 * used as both key and label. It can be preceded by an entry with an empty key and the inicial
 * text as its label.
 */
using System;
using Csla;

namespace SIV.Library.Listas.UF
{
	[Serializable()]
	public class UfListValue : NameValueListBase<string, string>
	{
		#region Construtores
		/// <summary>
		/// Private; GetUfListValue is the only way to get an instance, and each call builds a new
		/// list.
		/// </summary>
		private UfListValue(string inicial)
		{
			AddItems(inicial);
		}

		public static UfListValue GetUfListValue()
		{
			return new UfListValue(string.Empty);
		}
		
		public static UfListValue GetUfListValue(string inicial)
		{
			return new UfListValue(inicial);
		}
		#endregion

		#region AddItems
		private void AddItems(string inicial)
		{
			// Events stay off and the list stays unlocked only while the Add calls run, and both
			// are restored afterwards.
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

			// The test compares against string.Empty, so a null inicial also adds the leading
			// entry, with a null label.
			if(inicial != string.Empty)
				Add(new NameValuePair(string.Empty, inicial));
	
			Add(new NameValuePair("AC","AC"));
			Add(new NameValuePair("AL","AL"));
			Add(new NameValuePair("AM","AM"));
			Add(new NameValuePair("AP","AP"));
			Add(new NameValuePair("BA","BA"));
			Add(new NameValuePair("CE","CE"));
			Add(new NameValuePair("DF","DF"));
			Add(new NameValuePair("ES","ES"));
			Add(new NameValuePair("GO","GO"));
			Add(new NameValuePair("MA","MA"));
			Add(new NameValuePair("MG","MG"));
			Add(new NameValuePair("MS","MS"));
			Add(new NameValuePair("MT","MT"));
			Add(new NameValuePair("PA","PA"));
			Add(new NameValuePair("PB","PB"));
			Add(new NameValuePair("PE","PE"));
			Add(new NameValuePair("PI","PI"));
			Add(new NameValuePair("PR","PR"));
			Add(new NameValuePair("RJ","RJ"));
			Add(new NameValuePair("RN","RN"));
			Add(new NameValuePair("RO","RO"));
			Add(new NameValuePair("RR","RR"));
			Add(new NameValuePair("RS","RS"));
			Add(new NameValuePair("SC","SC"));
			Add(new NameValuePair("SE","SE"));
			Add(new NameValuePair("SP","SP"));
			Add(new NameValuePair("TO","TO"));
			
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
		#endregion
	}
}
