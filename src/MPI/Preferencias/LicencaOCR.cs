using System;

namespace SIV.Library.MPI.Preferencias
{
    /// <summary>
    /// Enum para o Campo OCRLicencaTipoId conforme a Tabela PreferenciaOCRLicencaTipo
    /// 0 - LookCar
    /// 1 - OtimizaOCR
    /// </summary>
    public enum LicencaOCR
    {
        /// <summary>
        /// Implicit values 0 and 1 must match OCRLicencaTipoId; keep this order.
        /// </summary>
        LookCar,
        OtimizaOCR
    }
}
