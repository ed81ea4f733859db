namespace SIV.Library.LicencaBiometrica
{
    /// <summary>
    /// 0-Griaule 
    /// 1-Nitgen
    /// </summary>
    public enum LicencaBiometricaTipoEnum
    {
        /// <summary>
        /// Explicit values 0 and 1, matching the summary above.
        /// </summary>
        Griaule = 0,
        Nitgen = 1
    }
}
