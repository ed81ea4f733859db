/*
 * Builds a fixed read-only list of charge-origin codes and descriptions, and converts between
 * code, description and CobrarDe by list position, so enum values must follow the order used in
 * AddItems.
 */
namespace SIV.Library.Lancamentos {
	using Csla;

    public class CobrarDeListValue : NameValueListBase<string, string> {
        private CobrarDeListValue(string inicial) {
            AddItems(inicial);
        }

        public static CobrarDeListValue Get() {
            return new CobrarDeListValue(string.Empty);
        }

        public static CobrarDeListValue Get(string inicial) {
            return new CobrarDeListValue(inicial);
        }        

        private void AddItems(string inicial) {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;           

            if (inicial != string.Empty) 
                Add(new NameValuePair(string.Empty, inicial));

            Add(new NameValuePair("I","INDICAÇÃO"));
            Add(new NameValuePair("C","CONTATO"));

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

		public static string GetCodigo(CobrarDe cobranca) {
			return Get()[(int)cobranca].Key;
		}

		public static string GetValor(CobrarDe cobranca) {
			return Get()[(int)cobranca].Value;
		}

		/// <summary>
		/// Builds a fresh list on each call and returns the matching position cast to CobrarDe; an
		/// unmatched code such as "X" yields Indicacao.
		/// </summary>
		public static CobrarDe GetEnum(string cobranca) {
			CobrarDeListValue cv = Get();
			for (int i = 0; i < cv.Count; i++) {
				if (cv[i].Key == cobranca) {
					return (CobrarDe)i;
				}
			}

			return CobrarDe.Indicacao;
		}       
    }
}
