/*
 * Builds a read-only list of plate-recognition modes and translates between code, description and
 * ModoReconhecimentoPlacaEnum. Every lookup uses the full list, which holds NI, VT, CO and OS at
 * positions 0 to 3, and treats an enum value as that position. The selection variant keeps only VT
 * and CO.
 */
namespace SIV.Library.Listas.ModoReconhecimentoPlaca {
    using System;
    using Csla;
    public class ModoReconhecimentoPlacaListValue : NameValueListBase<string, string> {

        private ModoReconhecimentoPlacaListValue(bool selecao) {
            this.AddItems(selecao);
        }

        /// <summary>
        /// With selecao true only VT and CO remain, at positions 0 and 1.
        /// </summary>
        public static ModoReconhecimentoPlacaListValue GetListValue(bool selecao) {
            return new ModoReconhecimentoPlacaListValue(selecao);
        }

        public static ModoReconhecimentoPlacaListValue GetListValue() {
            return new ModoReconhecimentoPlacaListValue(false);
        }

        private void AddItems(bool selecao) {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            // NI comes first and OS last in the full list, so dropping both leaves VT and CO in
            // their original order.
            if (!selecao) {
                this.Add(new NameValuePair("NI", "Nao Informado"));
            }
            this.Add(new NameValuePair("VT", "Votação"));
            this.Add(new NameValuePair("CO", "Confiança"));
            if (!selecao) {
                this.Add(new NameValuePair("OS", "Ordem de Serviço"));
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        public static string GetCodigo(ModoReconhecimentoPlaca.ModoReconhecimentoPlacaEnum tipoEnum) {
            // The enum value cast to Int16 is the index into the full list, so an enum value of 2
            // gives CO.
            return GetListValue()[(Int16)tipoEnum].Key;
        }

        public static string GetValor(ModoReconhecimentoPlaca.ModoReconhecimentoPlacaEnum tipoEnum) {
            return GetListValue()[(Int16)tipoEnum].Value;
        }

        /// <summary>
        /// Retorna descrição do tipo
        /// </summary>
        /// <param name="codigo"></param>
        /// <returns></returns>
        public static string GetValor(string codigo) {
            // A code with no match, such as "XX", returns an empty string instead of throwing.
            ModoReconhecimentoPlacaListValue ReconhecimentoPlaca = GetListValue();
            for (Int16 i = 0; i < ReconhecimentoPlaca.Count; i++) {
                if (ReconhecimentoPlaca[i].Key == codigo) {
                    return ReconhecimentoPlaca[i].Value;
                }
            }

            return string.Empty;

        }

        /// <summary>
        /// Retorna enum do modo de reconhecimento
        /// </summary>
        /// <param name="codigo"></param>
        /// <returns></returns>
        public static ModoReconhecimentoPlaca.ModoReconhecimentoPlacaEnum GetEnum(string codigo) {
            // The matching position is cast to the enum, so "OS" gives value 3; unmatched codes
            // give NaoInformado.
            ModoReconhecimentoPlacaListValue listValue = GetListValue();
            for (Int16 i = 0; i < listValue.Count; i++) {
                if (listValue[i].Key == codigo) {
                    return (ModoReconhecimentoPlaca.ModoReconhecimentoPlacaEnum)i;
                }

            }

            return ModoReconhecimentoPlaca.ModoReconhecimentoPlacaEnum.NaoInformado;

        }
    }
}
