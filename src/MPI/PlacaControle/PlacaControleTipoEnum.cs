using System;

namespace SIV.Library.MPI.PlacaControle
{
    /// <summary>
    /// Enum para a propriedade Tipo do OtimizaMPIBD.PlacaControle.PlacaControleInfo
    /// </summary>
    public enum PlacaControleTipoEnum
    { 
        /// <summary>
        /// N√£o definido
        /// </summary>
        ND = 0,

        /// <summary>
        /// M√≥dulo Placa Control Laser de 6.4'
        /// </summary>
        PCL = 1,

        /// <summary>
        /// M√≥dulo LAB - Placa Control do PCL
        /// </summary>
        LAB = 2,
    }
}
