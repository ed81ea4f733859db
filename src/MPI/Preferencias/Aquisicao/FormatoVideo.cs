using System;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    /// <summary>
    /// Dominio para VIDEOSOURCE
    /// Camera Defumador
    /// </summary>
    [Serializable()]
    public enum FormatoVideo
    {
        /// <summary>
        /// Explicit values 0 and 1; renumbering changes the stored codes.
        /// </summary>
        ASF = 0,
        AVI = 1
    }
}
