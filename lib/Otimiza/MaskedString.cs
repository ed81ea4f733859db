using System;
using System.Text;

namespace Otimiza
{
    /// <summary>
    /// Máscaras de exibição ('#' marca cada posição de um caractere do valor), ex. CPF
    /// "###.###.###-##", CEP "#####-###", placa "###-####".
    /// </summary>
    public static partial class MaskedString
    {
        /// <summary>Tira a máscara: mantém só letras e dígitos ("123.456.789-01" -> "12345678901"). Nulo vira vazio.</summary>
        public static string RemoveMask(this string value)
        {
            if (value == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (char.IsLetterOrDigit(c))
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Aplica a primeira máscara cujo número de posições '#' é igual ao tamanho do valor
        /// ("12345678901" com "###.###.###-##" -> "123.456.789-01"). Sem máscara do tamanho, o
        /// valor volta como está; nulo vira vazio.
        /// </summary>
        public static string RenderMask(string value, params string[] masks)
        {
            if (value == null)
                return string.Empty;
            foreach (string mask in masks)
            {
                int posicoes = 0;
                foreach (char c in mask)
                {
                    if (c == '#')
                        posicoes++;
                }
                if (posicoes != value.Length)
                    continue;

                StringBuilder sb = new StringBuilder(mask.Length);
                int i = 0;
                foreach (char c in mask)
                    sb.Append(c == '#' ? value[i++] : c);
                return sb.ToString();
            }
            return value;
        }
    }
}
