using System;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    /// <summary>
    /// Dominio SignalType
    /// Sinal eletro-eletr√¥nico
    /// </summary>
    [Serializable()]
    public enum SinalTipo
    {
        /// <summary>
        /// Explicit values 0 and 1; renumbering changes the stored codes.
        /// </summary>
        NA = 0,
        NF = 1,

        /// <summary>
        /// Saída por eletrodo de coleta (valor padrão das saídas)
        /// </summary>
        EletrodoColeta = 2
    }
}
