/*
 * Builds a fixed list of four calculation-rule codes, each paired with its Portuguese description,
 * with an optional blank first entry. Static helpers convert between
 * RegraCalculoProcedimentoEscopoSerpro and these codes by position. Each call builds a new list.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

using SI = OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.SERPRO.ProcedimentosEscopos
{
    [Serializable()]
    public class RegraCalculoProcedimentoEscopoSerproListValue : NameValueListBase<string, string>
    {
        #region Factory Methods

        private RegraCalculoProcedimentoEscopoSerproListValue(string valorInicial)
		{
            AddItems(valorInicial);
		}

        public static RegraCalculoProcedimentoEscopoSerproListValue Get()
		{
			return new RegraCalculoProcedimentoEscopoSerproListValue(string.Empty);
		}

        #endregion

        #region Data Access

		private void AddItems(string valorInicial)
		{
			RaiseListChangedEvents = false;
			IsReadOnly = false;

            // A non-empty valorInicial adds a first entry with an empty key and shifts every later
            // index by one. Get() passes empty text, so no such entry is added.
            if (valorInicial != string.Empty)
            {
                Add(new NameValuePair(string.Empty, valorInicial));
            }
            // The order of these additions sets the indexes that the enum helpers rely on: NU is
            // 0, SE 1, ME 2, MP 3.
            Add(new NameValuePair("NU", "Não Utilizar"));
            Add(new NameValuePair("SE", "Somar Escopos Selecionados"));
            Add(new NameValuePair("ME", "Utilizar Maior Escopo Selecionado"));
            Add(new NameValuePair("MP", "Utilizar Maior Escopo Selecionado Acrescentando Percentual"));

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}
		#endregion
		#region Interface

		public static string GetCodigo(RegraCalculoProcedimentoEscopoSerpro tipo)
		{
			// Uses the enum value as a list index, so the enum order must match the order of the
			// additions above.
			return Get()[(int)tipo].Key;
		}

		public static string GetValor(RegraCalculoProcedimentoEscopoSerpro tipo)
		{
			return Get()[(int)tipo].Value;
		}

        public static RegraCalculoProcedimentoEscopoSerpro GetEnum(string codigo)
        {
            RegraCalculoProcedimentoEscopoSerproListValue lista = Get();

            for (int i = 0; i < lista.Count; i++)
            {
                if (lista[i].Key == codigo)
                {
                    // Returns the position of the matching code as the enum value, for example
                    // "ME" gives 2. An unknown code falls through to NaoUtilizado.
                    return (RegraCalculoProcedimentoEscopoSerpro)i;
                }
            }

            return RegraCalculoProcedimentoEscopoSerpro.NaoUtilizado;
        }

		#endregion
	}
}
