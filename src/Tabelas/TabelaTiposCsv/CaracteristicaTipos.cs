using System;

namespace SIV.Library.Tabelas.TabelaTiposCsv
{
    /// <summary>
    /// Enum para identificar o tipo de caracter√≠stica que est√° relacionado com o tipo de csv.
    /// </summary>
    [Serializable()]
    public enum CaracteristicaTipos
    {
        /// <summary>
        /// N√£o se aplica.
        /// </summary>
        NaoAplicavel,

        /// <summary>
        /// Sistema GNV.
        /// </summary>
        Gnv,

        /// <summary>
        /// Inspe√ß√£o de sinistro.
        /// </summary>
        Sinistrado
    }
}
