using System;

namespace SIV.Library.Servicos
{
    [Serializable()]
    public enum StatusInspecao
    {
        /// <summary>
        /// Explicit codes. The members marked unused still hold their numbers, so keep them to
        /// avoid reuse.
        /// </summary>
        Aberta = 0,
        Aprovada = 1,
        Reprovada = 2,
        Cancelada = 3,
        Vencida = 4, //Status nao utilizado pq Inspecoes nao ficam abertas
        EmCorrecao = 5,
        Corrigida = 6, //status nao utilizado: cliente pediu para apagar essa possibilidade
        ReprovadaSisCsv = 7
    }
}
