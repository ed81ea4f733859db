using System;

namespace SIV.Library.NotasFiscais
{
    /// <summary>
    /// Enum de Tipos de Emiss√µes Fiscais
    /// </summary>
    public enum TipoEmissaoNotaEnum
    {
        /// <summary>
        /// Explicit values 0 and 1; renumbering changes the stored codes.
        /// </summary>
        NO = 0, //Nota de Otimiza
        NP = 1 //Nota Prefeitura.
    };
}
