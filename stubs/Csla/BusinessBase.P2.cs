// Stands in for CSLA.NET (Csla.Core.BusinessBase), with what the callers use that stock CSLA
// lacks: AttributesHaveChanged marks the object changed though no property changed, so its next
// Save runs the update (used as a heartbeat by ControleExecucao.VerificarMaster).
namespace Csla.Core
{
    public abstract partial class BusinessBase
    {
        protected void AttributesHaveChanged()
        {
            MarkDirty();
        }
    }
}
