using System;

namespace SIV.Library.Servicos
{
    /// <summary>
    /// Enum para a situacao do veiculo apos a emissao da Inspecao ou inclusao do Resultado Inspecao:<br></br>
    /// <br></br>
    /// 0 - ND<br></br>
    /// 1 - Aprovado<br></br>
    /// 2 - Reprovado
    /// </summary>
    [Serializable()]
    public enum SituacaoVeiculoInspecao
    {
        /// <summary>
        /// Nãp definida
        /// </summary>
        ND = 0,

        /// <summary>
        /// Aprovado
        /// </summary>
        Aprovado = 1,

        /// <summary>
        /// Reprovado
        /// </summary>
        Reprovado = 2
    }
}
