namespace SIV.Library.Relatorios.Impressao2Via
{
    /// <summary>
    /// 0-Todos
    /// 1-CSV
    /// 2-CI
    /// 3-ANTT
    /// </summary>
    public enum TipoDocumento
    {
        /// <summary>
        /// Implicit values 0 to 3 as in the summary; order matters.
        /// </summary>
        Todos,
        CSV,
        CI,
        ANTT
    }
}
