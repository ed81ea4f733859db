using System;

namespace SIV.Library.SERPRO.Tabelas
{
    /// <summary>
    /// Indica o tipo do escopo adicional.
    /// 0-N/D
    /// 1-Desistencia
    /// 2-Reavaliacao
    /// </summary>
    [Serializable()]
    public enum EscopoAdicionalEnum
    {
        /// <summary>
        /// Implicit values 0 to 2; the spelling Reavalicao is the member name in use.
        /// </summary>
        ND,
        Desistencia,
        Reavalicao
    }
}
