using System;
using System.Globalization;

namespace OtimizaCsla
{
    /// <summary>
    /// Prepara textos digitados pelo usuário para entrar nos filtros (cláusulas WHERE / ORDER BY)
    /// montados como texto: aspas simples são duplicadas e o curinga '*' vira o '%' do LIKE.
    /// </summary>
    public static partial class FilterParser
    {
        /// <summary>Texto pronto para ficar entre aspas simples num filtro; nulo vira vazio.</summary>
        public static string Parse(string value)
        {
            if (value == null)
                return string.Empty;
            return value.Replace("'", "''").Replace('*', '%');
        }

        /// <summary>
        /// string.Format em que cada argumento texto passa por <see cref="Parse"/>; os demais são
        /// escritos na cultura invariante (ex. "Id = '{0}'").
        /// </summary>
        public static string Format(string format, params object[] args)
        {
            object[] valores = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                valores[i] = args[i] is string ? Parse((string)args[i]) : args[i];
            }
            return string.Format(CultureInfo.InvariantCulture, format, valores);
        }
    }
}
