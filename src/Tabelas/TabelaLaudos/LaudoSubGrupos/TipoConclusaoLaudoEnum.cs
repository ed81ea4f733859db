using System;

namespace SIV.Library.Tabelas.TabelaLaudos.LaudoSubGrupos
{
    /// <summary>
    /// Tipos de Conclusoes dos Criterios de Avaliacao.
    /// </summary>
    [Serializable()]
    public enum TipoConclusaoLaudoEnum
    {
        /// <summary>
        /// Impressao do Laudo
        /// </summary>
        ImpressaoLaudo,
        /// <summary>
        /// Resultado do Laudo
        /// </summary>
        ResultadoLaudo
    }
}
