/*
 * Read-only list built from StatusServico: each member's integer value is the key and its
 * upper-cased name is the label.
 */
using System;
using Csla;
using SIV.Library.Servicos;


namespace SIV.Library.Listas.ServicoStatus
{
	[Serializable()]
	public class ServicoStatusListValue : NameValueListBase<int, string>
	{
		#region Construtores
		private ServicoStatusListValue(string inicial)
		{
			AddItems(inicial);
		}

		public static ServicoStatusListValue GetTipoMontaListValue()
		{
			return new ServicoStatusListValue(string.Empty);
		}
		
		public static ServicoStatusListValue GetTipoMontaListValue(string inicial)
		{
			return new ServicoStatusListValue(inicial);
		}
		#endregion

		#region AddItems
		private void AddItems(string inicial)
		{
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

			// Key -1 marks the optional leading entry.
			if(inicial != string.Empty)
				Add(new NameValuePair(-1, inicial));

			// Parsing each name back yields its value, so entries follow the order Enum.GetNames
			// returns, and new enum members show up without edits here.
			foreach(string value in Enum.GetNames(typeof(StatusServico)))
				Add(new NameValuePair((int) Enum.Parse(typeof(StatusServico), value), value.ToUpper()));
			
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
		#endregion
	}
}
