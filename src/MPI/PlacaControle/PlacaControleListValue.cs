/*
 * Builds a fixed read-only list of code/value pairs whose positions double as
 * PlacaControleTipoEnum values. Each static helper builds a fresh list with Get(). It then maps an
 * enum to the pair at its index, or a code back to the index where it sits.
 */
using System;

namespace SIV.Library.MPI.PlacaControle
{
    [Serializable]
    public class PlacaControleListValue : Csla.NameValueListBase<string, string>
    {
        private PlacaControleListValue(string valorInicial)
        {
            AddItems(valorInicial);
        }

        public static PlacaControleListValue Get()
        {
            return new PlacaControleListValue(string.Empty);
        }

        public static PlacaControleListValue Get(string valorInicial)
        {
            return new PlacaControleListValue(valorInicial);
        }

        private void AddItems(string valorInicial)
        {
            // Change events are off and the list is made writable only while it is filled, then
            // both are restored, so Add can run on the read-only Csla list.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            // A non-empty initial value is prepended with an empty key, shifting every later entry
            // by one. The static helpers use Get(), which skips this, so there index 0 is the
            // empty pair, 1 is PCL and 2 is LAB.
            if (valorInicial != string.Empty)
            {
                this.Add(new NameValuePair(string.Empty, valorInicial));
            }

            this.Add(new NameValuePair("", ""));

            this.Add(new NameValuePair("PCL", "PCL"));
            this.Add(new NameValuePair("LAB", "LAB"));

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        static public string GetCodigo(PlacaControleTipoEnum tipo)
        {
            PlacaControleListValue obj = Get();
            return obj[(int)tipo].Key;
        }

        static public string GetValor(PlacaControleTipoEnum tipo)
        {
            PlacaControleListValue obj = Get();
            return obj[(int)tipo].Value;
        }

        static public PlacaControleTipoEnum GetEnum(string codigo)
        {
            PlacaControleListValue obj = Get();

            for (int i = 0; i < obj.Count; i++)
            {
                // Returns the first index whose key matches; for example, "LAB" gives
                // (PlacaControleTipoEnum)2 and "" gives 0. A code with no match falls through to
                // ND.
                if (obj[i].Key == codigo)
                    return (PlacaControleTipoEnum)i;
            }

            return PlacaControleTipoEnum.ND;
        }
    }
}
