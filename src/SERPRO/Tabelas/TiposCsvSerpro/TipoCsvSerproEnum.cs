using System;

namespace SIV.Library.SERPRO.Tabelas.TiposCsvSerpro
{
    /// <summary>
    /// Tipos de Natureza SERPRO - Nao Utilizado
    /// </summary>
    [Serializable()]
    public enum TipoCsvSerproEnum
    {
        /// <summary>
        /// Explicit values start at 1, so 0 matches no member.
        /// </summary>
        NORMAL = 1,
        ANTT = 2,
        MERCOSUL = 3,
        SINISTRADO = 4,
        GNV_PERIODICO = 5,
        ARTESANAL = 6,
        PROTOTIPO = 7,
        IMPORTACAO = 8,
        BASCULANTE_PERIODICO = 9
    }
}
