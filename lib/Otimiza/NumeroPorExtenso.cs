/*
 * Turns a decimal amount of reais into Portuguese words. The constructor stores the rounded
 * absolute value; ToString splits it into whole reais and cents, spells the whole part with
 * Inteiro and the cents with Centena, and picks the currency words for each.
 */
using System;
using System.Collections.Generic;

namespace Otimiza
{
    /// <summary>
    /// Valor em reais por extenso, em português: 1234.5M dá "mil, duzentos e trinta e quatro reais
    /// e cinquenta centavos".
    /// </summary>
    public class NumeroPorExtenso
    {
        private static readonly string[] Unidades = { "zero", "um", "dois", "três", "quatro", "cinco", "seis", "sete", "oito", "nove", "dez",
            "onze", "doze", "treze", "quatorze", "quinze", "dezesseis", "dezessete", "dezoito", "dezenove" };
        private static readonly string[] Dezenas = { "", "", "vinte", "trinta", "quarenta", "cinquenta", "sessenta", "setenta", "oitenta", "noventa" };
        private static readonly string[] Centenas = { "", "cento", "duzentos", "trezentos", "quatrocentos", "quinhentos", "seiscentos", "setecentos", "oitocentos", "novecentos" };
        /// <summary>
        /// Row index is the thousands group position (0 = units, 1 = mil, 2 = milhão...); column 0
        /// is singular and column 1 is plural.
        /// </summary>
        private static readonly string[,] Grupos = { { "", "" }, { "mil", "mil" }, { "milhão", "milhões" }, { "bilhão", "bilhões" }, { "trilhão", "trilhões" } };

        private readonly decimal _valor;

        public NumeroPorExtenso(decimal valor)
        {
            // The sign is dropped, and rounding to two places keeps the cents below 100 (1234.567
            // becomes 1234.57).
            _valor = Math.Round(Math.Abs(valor), 2);
        }

        public override string ToString()
        {
            long inteiro = (long)Math.Truncate(_valor);
            int centavos = (int)((_valor - inteiro) * 100);
            if (inteiro == 0 && centavos == 0)
                return "zero reais";
            string texto = string.Empty;
            if (inteiro > 0)
                texto = Inteiro(inteiro) + (inteiro % 1000000 == 0 ? " de reais" : inteiro == 1 ? " real" : " reais");
            if (centavos > 0)
                texto += (texto.Length > 0 ? " e " : string.Empty) + Centena(centavos) + (centavos == 1 ? " centavo" : " centavos");
            return texto;
        }

        private static string Inteiro(long numero)
        {
            List<int> grupos = new List<int>();
            // Groups are stored lowest first: 1234 becomes [234, 1].
            for (; numero > 0; numero /= 1000)
                grupos.Add((int)(numero % 1000));
            List<string> partes = new List<string>();
            for (int i = grupos.Count - 1; i >= 0; i--)
            {
                int grupo = grupos[i];
                if (grupo == 0)
                    continue;
                // One thousand is written as "mil", never "um mil".
                string parte = i == 1 && grupo == 1 ? "mil" : Centena(grupo) + (i > 0 ? " " + Grupos[i, grupo == 1 ? 0 : 1] : string.Empty);
                // O último grupo entra com "e" quando é menor que cem ou centena exata.
                if (partes.Count > 0 && i == 0 && (grupo < 100 || grupo % 100 == 0))
                    parte = "e " + parte;
                partes.Add(parte);
            }
            // For 1100, the parts "mil" and "e cem" join as "mil, e cem", and the Replace turns
            // this into "mil e cem".
            return string.Join(", ", partes).Replace(", e ", " e ");
        }

        private static string Centena(int numero)
        {
            // 100 alone is "cem", while 101–199 use "cento" ("cento e um").
            if (numero == 100)
                return "cem";
            List<string> partes = new List<string>();
            if (numero >= 100)
                partes.Add(Centenas[numero / 100]);
            int resto = numero % 100;
            if (resto >= 20)
            {
                partes.Add(Dezenas[resto / 10]);
                if (resto % 10 > 0)
                    partes.Add(Unidades[resto % 10]);
            }
            else if (resto > 0)
                partes.Add(Unidades[resto]);
            return string.Join(" e ", partes);
        }
    }
}
