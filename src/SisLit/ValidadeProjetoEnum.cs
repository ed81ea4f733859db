using System;

namespace SIV.Library.SisLit
{
    /// <summary>
    /// Tipos de Validades do Projeto
    /// 0 = dias,
    /// 1 = meses,
    /// 2 = anos,
    /// 3 = Tempo de fabricacao
    /// </summary>
    [Serializable()]
    public enum ValidadeProjetoEnum
    {
        /// <summary>
        /// ValidadeProjetoEnum.Dias
        /// </summary>
        Dias = 0,
        
        /// <summary>
        /// ValidadeProjetoEnum.Meses
        /// </summary>
        Meses = 1,
        
        /// <summary>
        /// ValidadeProjetoEnum.Anos
        /// </summary>
        Anos = 2,
        ////Inclusao nova to 12.10.2017 
        TempoDeFabricacao = 3
    }
}
