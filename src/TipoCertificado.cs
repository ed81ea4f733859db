using System;

namespace SIV.Library
{
    /// <summary>
    /// Enum Tipo dos Certificados existentes no SivWin.
    /// </summary>
    public enum TipoCertificado
    {
        /// <summary>
        /// Certificado CVC
        /// Valor: 0
        /// </summary>
        CVC,
        /// <summary>
        /// Certificado CPSV
        /// Valor: 1
        /// </summary>
        CPSV
    }

}
