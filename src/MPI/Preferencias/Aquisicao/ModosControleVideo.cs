using System;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    /// <summary>
    /// Modos de controle do video
    /// </summary>
    [Serializable()]
    public enum ModosControleVideo
    {
        /// <summary>
        /// Na entrada
        /// </summary>
        NaEntrada = 0,

        /// <summary>
        /// Na saida
        /// </summary>
        NaSaida = 1
    }
}
