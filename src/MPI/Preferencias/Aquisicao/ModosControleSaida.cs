using System;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    /// <summary>
    /// Dominio para MODE
    /// Camera Defumador
    /// </summary>
    [Serializable()]
    public enum ModosControleSaida
    {
        /// <summary>
        /// Grava fun√ß√£o apenas na entrada
        /// </summary>
        NaEntrada = 0,
        
        /// <summary>
        /// Grava fun√ß√£o apenas na sa√≠da
        /// </summary>
        NaSaida = 1,

        /// <summary>
        /// Grava a fun√ß√£o na entrada e na sa√≠da
        /// </summary>
        NaEntradaSaida = 2
    }
}
