using System;

namespace SIV.Library.Servicos
{
    /// <summary>
    /// Portarias (TabelaPortarias.Id) que o serviço trata por identificador.
    /// 8-Acessibilidade Consolidado IV (urbano)
    /// 9-Acessibilidade Consolidado XVIII (rodoviário)
    /// </summary>
    [Serializable()]
    public enum PortaraEnum
    {
        Acessibilidade_ConsolidadoIV = 8,
        Acessibilidade_ConsolidadoXVIII = 9
    }
}
