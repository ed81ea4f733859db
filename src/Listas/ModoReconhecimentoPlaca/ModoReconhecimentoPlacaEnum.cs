using System;

namespace SIV.Library.Listas.ModoReconhecimentoPlaca
{
    /// <summary>
    /// Enum para formatar os modos de Reconhecimento de Placa com OCR como em PreferenciaInfo:
    /// 0 - N√£o Informado
    /// 1 - Vota√ß√£o
    /// 2 - Confian√ßa
    /// 3 - OrdemServico
    /// </summary>
    public enum ModoReconhecimentoPlacaEnum
    {
        /// <summary>
        /// Values follow the PreferenciaInfo codes listed in the summary; 0 means not informed.
        /// </summary>
        NaoInformado = 0,
        Votacao = 1,
        Confianca = 2,
        OrdemServico = 3
    }
}
