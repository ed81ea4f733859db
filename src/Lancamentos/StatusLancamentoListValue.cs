namespace SIV.Library.Lancamentos {
	using Csla;

    /// <summary>
    /// Status gravado em Lancamentos.StatusLancamento; a posição de cada item dá o seu StatusLancamentoTipoEnum.
    /// </summary>
    public class StatusLancamentoListValue : NameValueListBase<string, string> {
        private StatusLancamentoListValue() {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            Add(new NameValuePair("A", "ATIVO"));
            Add(new NameValuePair("B", "BLOQUEADO"));
            Add(new NameValuePair("C", "CANCELADO"));
            Add(new NameValuePair("I", "INATIVO"));
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        public static StatusLancamentoListValue Get() {
            return new StatusLancamentoListValue();
        }

		/// <summary>
		/// Um código desconhecido (ou vazio) dá Ativo.
		/// </summary>
		public static StatusLancamentoTipoEnum GetEnum(string status) {
			StatusLancamentoListValue lista = Get();
			for (int i = 0; i < lista.Count; i++) {
				if (lista[i].Key == status) {
					return (StatusLancamentoTipoEnum)i;
				}
			}

			return StatusLancamentoTipoEnum.Ativo;
		}
    }
}
