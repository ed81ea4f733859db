using System;

namespace SIV.Library.SERPRO.ProcedimentosEscopos
{
    /// <summary>
    /// Regras para calculo de procedimentos de hora.
    /// </summary>
    [Serializable()]
    public enum RegraCalculoProcedimentoEscopoSerpro
    {
        /// <summary>
        /// Same codes 0 to 3 as RegraCalculoProcedimentoEscopo.
        /// </summary>
        NaoUtilizado = 0,
        SomarEscopos = 1,
        MaiorEscopo = 2,
        MaiorEscopoPercentual = 3
    }
}
