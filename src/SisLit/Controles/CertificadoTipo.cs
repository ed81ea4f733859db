using System;

namespace SIV.Library.SisLit.Controles
{
    /// <summary>
    /// Tipos de Certificados
    /// NA-Nenhum
    /// CIV -Certificado de Inspeção Veicular
    /// CIPP-Certificado de inspe√ß√£o de transporte de produto perigoso
    /// Selo-Selo
    /// PlacaInspecao-Placa de Inspe√ß√£o
    /// </summary>
    [Serializable()]
    public enum CertificadoTipo
    {
        /// <summary>
        /// Explicit codes 0 to 4; NA, the default, means none.
        /// </summary>
        NA=0,
        CIV=1,
        CIPP=2,
        Selo=3,
        PlacaInspecao = 4
    }
}
