using System;

namespace SIV.Library.Servicos
{
    /// <summary>
    /// 0-Ativa
    /// 1-Conclu√≠da
    /// 2-Cancelada
    /// 3-Vencida
    /// </summary>
    [Serializable()]
    public enum StatusServico
    {
        /// <summary>
        /// 0-Ativa
        /// </summary>
        Ativa = 0, //quando o servico esta pronto e pode ser pego na Inspecao

        /// <summary>
        /// 1-Conclu√≠da
        /// </summary>
        Concluída = 1, //quando o servico esta finalizado ap√≥s a emiss√£o do digitado

        /// <summary>
        /// 2-Cancelada
        /// </summary>
        Cancelada = 2, //quando o servico esta cancelado. Ex. quando o cliente desiste de fazer uma inspecao

        /// <summary>
        /// 3-Vencida
        /// </summary>
        Vencida = 3 //quando o servico nao pode ser terminado por estar com alguma pendencia. Ex. vistoriador n√£o emite o resultado da inspecao
    }
}
