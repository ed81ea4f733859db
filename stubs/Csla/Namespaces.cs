// Stands in for CSLA.NET 3.x: Csla.Core.IReportTotalRowCount and the namespaces the callers import.
namespace Csla.Core
{
    /// <summary>Lista paginada que informa o total de linhas da consulta.</summary>
    public partial interface IReportTotalRowCount
    {
        int TotalRowCount { get; }
    }
}

namespace Csla.Security
{
    /// <summary>Marca o namespace (importado pelos chamadores, sem tipos usados).</summary>
    internal static partial class CslaSecurityNamespace { }
}

namespace Csla.Serialization
{
    /// <summary>Marca o namespace (importado pelos chamadores, sem tipos usados).</summary>
    internal static partial class CslaSerializationNamespace { }
}

namespace Csla.Serialization.Mobile
{
    /// <summary>Marca o namespace (importado pelos chamadores, sem tipos usados).</summary>
    internal static partial class CslaSerializationMobileNamespace { }
}
