using System;

namespace SIV.Library
{
    /// <summary>
    /// Enum dos M√≥dulos existentes no sistema Otimiza.
    /// </summary>
    public enum ModulosTalberia
    {
        /// <summary>
        /// M√≥dulo do SivWin
        /// Valor: 0
        /// </summary>
        SivWin,
        /// <summary>
        /// M√≥dulo Financeiro
        /// Valor: 1
        /// </summary>
        Financeiro,
        /// <summary>
        /// M√≥dulo Historico
        /// Valor: 2
        /// </summary>
        Historico
    };
}
