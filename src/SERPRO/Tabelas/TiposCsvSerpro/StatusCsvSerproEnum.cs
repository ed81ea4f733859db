using System;

namespace SIV.Library.SERPRO.Tabelas.TiposCsvSerpro
{
    /// <summary>
    /// Status da Natureza SERPRO
    /// 0-Inexistente
    /// 1-Nao Emitido
    /// 2-Emitido
    /// 3-Cancelado
    /// 4-Consumido
    /// </summary>
    [Serializable()]
    public enum StatusCsvSerproEnum
    {
        /// <summary>
        /// Implicit values 0 to 4, the same as the first five of CsvStatusSerproEnum.
        /// </summary>
        INEXISTENTE,
        NAO_EMITIDO,
        EMITIDO,
        CANCELADO,
        CONSUMIDO
    }
}
