using System;

namespace SIV.Library.SisLit
{
    /// <summary>
    /// Situac0es de um Projeto do Sislit
    /// 0 - Nao Definido
    /// 1 - Ativo
    /// 2 - Bloqueado
    /// </summary>
    [Serializable()]
    public enum SituacaoProjetoEnum
    {
        /// <summary>
        /// "ND"
        /// </summary>
        ND = 0,
        
        /// <summary>
        /// "Ativo"
        /// </summary>
        Ativo = 1,
        
        /// <summary>
        /// "Bloqueado"
        /// </summary>
        Bloqueado = 2
    }
}
