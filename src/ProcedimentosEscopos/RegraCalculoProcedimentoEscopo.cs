using System;

namespace SIV.Library.ProcedimentosEscopos
{
    /// <summary>
    /// Regras para calculo de procedimentos de hora.
    /// </summary>
    [Serializable()]
    public enum RegraCalculoProcedimentoEscopo
    {
        /// <summary>
        /// Same codes 0 to 3 as RegraCalculoProcedimentoEscopoSerpro.
        /// </summary>
        NaoUtilizado = 0,
        SomarEscopos = 1,
        MaiorEscopo = 2,
        MaiorEscopoPercentual = 3
    }
}
