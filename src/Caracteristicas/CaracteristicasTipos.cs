namespace SIV.Library.Caracteristicas
{
    /// <summary>
    /// 0-Anteriores.
    /// 1-Atuais.
    /// </summary>
    public enum CaracteristicasTipos
    {
        /// <summary>
        /// 0-Anteriores.
        /// </summary>
        Anteriores,
        /// <summary>
        /// 1-Atuais.
        /// </summary>
        Atuais
    }
}
