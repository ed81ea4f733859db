using System;

namespace SIV.Library.SisLit.Controles
{
    /// <summary>
    /// Enum dos Status do Certificado
    /// </summary>
    [Serializable()]
    public enum StatusCertificado
    {
        /// <summary>
        /// Disponivel para uso pelas OS
        /// </summary>
        Disponivel = 0,
        /// <summary>
        /// Certificado j√° foi utilizado por uma OS e n√£o pode mais ser utilizado
        /// </summary>
        Utilizado = 1,
        /// <summary>
        /// Certificado Cancelado
        /// </summary>
        Cancelado = 2,
        /// <summary>
        /// Certificado "Excluido" pelo usuario do sistema
        /// </summary>
        Baixado = 3
    }
}
