/*
 * Fixed two-entry list of invoice emission types, each with a code and a description. The list is
 * rebuilt on every Get call. Static helpers convert between TipoEmissaoNotaEnum values and list
 * entries by position.
 */
using System;

using Csla;
using Csla.Data;

namespace SIV.Library.NotasFiscais
{
	[Serializable()]
	public class TipoEmissaoNotaListValue : NameValueListBase<string, string>
	{
		#region Construtor

		private TipoEmissaoNotaListValue()
		{
			AddItems();
		}

		#endregion

		#region Diversos

		/// <summary>
		///  Adiciona os itens de NameValueList
		/// </summary>
		private void AddItems()
		{
			// Change events are turned off and the list is made writable while the items are
			// added; both are restored afterwards so callers get a read-only list.
			RaiseListChangedEvents = false;
			IsReadOnly = false;

			Add(new NameValuePair("NO", "Emissão de NFS-e"));
            Add(new NameValuePair("NP", "Emissão de nota fiscal em papel"));

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}
		#endregion

		#region Factory Methods

		/// <summary>
		///  Static method to retrieve the list
		/// </summary>
		/// <returns>A TipoEmissaoNotaListValue collection.</returns>
		public static TipoEmissaoNotaListValue Get()
		{
			return new TipoEmissaoNotaListValue();
		}
		#endregion

        #region GetCodigo

        public static string GetCodigo(TipoEmissaoNotaEnum nfTipo)
        {
            // Indexes by the enum's integer value, so value 0 maps to "NO" and value 1 to "NP".
            return Get()[(int)nfTipo].Key;
        }

        public static string GetValor(TipoEmissaoNotaEnum nfTipo)
        {
            return Get()[(int)nfTipo].Value;
        }

        public static TipoEmissaoNotaEnum GetEnum(string chave)
        {
            var lista = Get();

            // Searches linearly for an exact, case-sensitive key and casts the position it finds
            // back to the enum.
            for (int i = 0; i < lista.Count; i++)
            {
                if (lista[i].Key == chave)
                {
                    return (TipoEmissaoNotaEnum)i;
                }
            }

            // Any key not in the list, including null, throws.
            throw new Exception("Tipo de nota fiscal não permitido.");
        }
        #endregion
    }
}
