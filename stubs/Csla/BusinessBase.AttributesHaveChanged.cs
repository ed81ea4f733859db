// Stands in for CSLA.NET (Csla.Core.BusinessBase), with what the callers use that stock CSLA
// lacks: AttributesHaveChanged tells of fields set directly, "once for all of them": the object is
// marked changed (its next Save runs the update, a heartbeat for ControleExecucao.VerificarMaster),
// its rules are checked again and a change of every property is raised.
namespace Csla.Core
{
    public abstract partial class BusinessBase
    {
        protected void AttributesHaveChanged()
        {
            MarkDirty();
            ValidationRules.CheckRules();
            OnPropertyChanged(string.Empty);
        }
    }
}
