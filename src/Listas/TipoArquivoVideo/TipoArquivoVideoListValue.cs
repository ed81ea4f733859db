/*
 * Read-only list of video file extensions, each key a dotted lower-case extension such as ".avi"
 * and each label its upper-case name.
 */
using System;
using Csla;

namespace SIV.Library.Listas.TipoArquivoVideo
{
    [Serializable()]
    public class TipoArquivoVideoListValue : NameValueListBase<string, string>
	{
		#region Construtores
        private TipoArquivoVideoListValue(string inicial)
		{
			AddItems(inicial);
		}

        public static TipoArquivoVideoListValue Get()
		{
            return new TipoArquivoVideoListValue(string.Empty);
		}
		
        public static TipoArquivoVideoListValue Get(string inicial)
		{
            return new TipoArquivoVideoListValue(inicial);
		}
		#endregion

		#region AddItems
		private void AddItems(string inicial)
		{
            RaiseListChangedEvents = false;
			IsReadOnly = false;

			// An inicial text adds a first entry with an empty key, so choosing it yields no
			// extension; without one the list holds exactly three entries.
			if(inicial != string.Empty)
				Add(new NameValuePair(string.Empty, inicial));
	
            Add(new NameValuePair(".avi", "AVI"));
            Add(new NameValuePair(".asf", "ASF"));
            Add(new NameValuePair(".wmv", "WMV"));
			
			IsReadOnly = true;
            RaiseListChangedEvents = true;
		}
		#endregion

	}
}
