namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    /// <summary>
    /// Modo de visualÁ?o de v√≠deos
    /// </summary>
    public enum VideosModoVisualizacao
    {
        /// <summary>
        /// Explicit values 0 and 1; renumbering changes the stored codes.
        /// </summary>
        Captura = 0,
        Video = 1
    }
}
