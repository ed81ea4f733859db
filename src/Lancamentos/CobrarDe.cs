using System;

namespace SIV.Library.Lancamentos
{
    /// <summary>
    /// Inform para quem deve ser cobrado via SMS informando parada
    /// </summary>
    [Serializable()]
    public enum CobrarDe
    {
        /// <summary>
        /// Cobrar o indica√ß√£o
        /// </summary>
        Indicacao = 0, 

        /// <summary>
        /// Cobrar o contato
        /// </summary>
        Contato = 1
    }
}
