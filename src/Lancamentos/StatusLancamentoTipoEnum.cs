using System;

namespace SIV.Library.Lancamentos
{
    /// <summary>
    /// Status para o OtimizaSivBD.Lancamentos.LancamentoTipo (0) Ativo; (1) Bloqueado; (2) Cancelado; (3) Inativo
    /// </summary>
    [Serializable()]
    public enum StatusLancamentoTipoEnum
    {
        /// <summary>
        /// Lancamento Tipo Ativo
        /// </summary>
        Ativo = 0,

        /// <summary>
        /// Lancamento Tipo Bloqueado
        /// </summary>
        Bloqueado = 1,

        /// <summary>
        /// Lancamento Tipo Cancelado
        /// </summary>
        Cancelado = 2,

        /// <summary>
        /// Lancamento Tipo Inativo
        /// </summary>
        Inativo = 3
    }
}
