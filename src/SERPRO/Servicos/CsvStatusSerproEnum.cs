using System;

namespace SIV.Library.SERPRO.Servicos
{
    /// <summary>
    /// Status do CSV SERPRO
    /// 0-Inexistente,
    /// 1-Nao Emitido,
    /// 2-Emitido,
    /// 3-Cancelado,
    /// 4-Consumido,
    /// 5-Desistido,
    /// 6-Reavaliado.
    /// </summary>
    [Serializable()]
    public enum CsvStatusSerproEnum
    {
        /// <summary>
        /// 0-Inexistente
        /// </summary>
        INEXISTENTE,
        /// <summary>
        /// 1-Nao Emitido.
        /// </summary>
        NAO_EMITIDO,
        /// <summary>
        /// 2-Emitido.
        /// </summary>
        EMITIDO,
        /// <summary>
        /// 3-Cancelado.
        /// </summary>
        CANCELADO,
        /// <summary>
        /// 4-Consumido.
        /// </summary>
        CONSUMIDO,
        /// <summary>
        /// 5-Desistido.
        /// </summary>
        DESISTIDO,
        /// <summary>
        /// 6-Reavaliado.
        /// </summary>
        REAVALIADO,

        NAO_CONFIRMADO
    }
}
