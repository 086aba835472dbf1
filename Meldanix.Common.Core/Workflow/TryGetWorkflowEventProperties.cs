using Meldanix.Types;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// Fills the properties of a workflow event; returns false when the event does not apply.
    /// </summary>
    public delegate bool TryGetWorkflowEventProperties(long eventid, PropertyBag props);
}
