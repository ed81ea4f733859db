/*
 * Supplies a read-only list of biometric licence codes (G, N) with descriptions, and maps
 * LicencaBiometricaTipoEnum to a code or description by using its integer value as the list index.
 */
namespace SIV.Library.LicencaBiometrica {
	using System;
	using Csla;

	[Serializable]
	public class LicencaBiometricaListValue : NameValueListBase<string, string> {

		private LicencaBiometricaListValue(string valorInicial) {
			AddItems(valorInicial);
		}

		public static LicencaBiometricaListValue Get() {
			return new LicencaBiometricaListValue(string.Empty);
		}

		private void AddItems(string valorInicial) {
			RaiseListChangedEvents = false;
			IsReadOnly = false;

			if (valorInicial != string.Empty) {
				Add(new NameValuePair(string.Empty, valorInicial));
			}

			Add(new NameValuePair("G", "GRIAULE"));
			Add(new NameValuePair("N", "NITGEN"));

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		/// <summary>
		/// Indexes a list built without a placeholder, so G is at 0 and N is at 1.
		/// </summary>
		public static string GetCodigo(LicencaBiometricaTipoEnum tipo) {
			return Get()[(int)tipo].Key;
		}

		public static string GetValor(LicencaBiometricaTipoEnum tipo) {
			return Get()[(int)tipo].Value;
		}

		/// <summary>
		/// The position of the first matching key becomes the enum value, so "N" gives 1; unknown
		/// codes fall back to Griaule.
		/// </summary>
		public static LicencaBiometricaTipoEnum GetEnum(string codigo) {
			LicencaBiometricaListValue lb = Get();
			for (int i = 0; i < lb.Count; i++) {
				if (lb[i].Key == codigo) {
					return (LicencaBiometricaTipoEnum)i;
				}
			}

			return LicencaBiometricaTipoEnum.Griaule;
		}

	}
}
