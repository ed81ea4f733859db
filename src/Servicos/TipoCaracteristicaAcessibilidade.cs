using System;

namespace SIV.Library.Servicos
{
    /// <summary>
    /// Enum para o Tipo de Inspecao de Acessibilidade(Rodoviario x Urbano).
    /// </summary>
    public enum TipoCaracteristicaAcessibilidade
    {
        /// <summary>
        /// Urbano is 1 and ND is 2 implicitly. ND comes last, not at 0.
        /// </summary>
        Rodoviario = 0,
        Urbano,
        ND //Nao Definido. Usado para identificar quando tipo de caracteristica nao existe caracteristica de acessibilidade
    };
}
