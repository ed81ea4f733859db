using System;

namespace SIV.Library.Servicos
{
    /// <summary>
    /// 0-Aceita
    /// 1-Cancelado / Desativado
    /// 2-Aguardando prazo
    /// 3-Nao Conforme
    /// 4-Vencida
    /// 5-Nao Encontrado
    /// </summary>
    [Serializable()]
    public enum StatusDocumentoDravolin
    {
        /// <summary>
        /// 0-Aceita
        /// </summary>
        Aceita = 0,

        /// <summary>
        /// 1-Cancelado / Desativado
        /// </summary>
        CanceladaDesativada = 1,

        /// <summary>
        /// 2-Aguardando prazo
        /// </summary>
        AguardandoPrazo = 2,

        /// <summary>
        /// 3-Nao Conforme
        /// </summary>
        NaoConforme = 3,

        /// <summary>
        /// 4-Vencida
        /// </summary>
        Vencida = 4,

        /// <summary>
        /// 5-Nao Encontrado
        /// </summary>
        NaoEncontrado = 5
    }
}
