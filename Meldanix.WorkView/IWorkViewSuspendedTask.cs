/*
 * Wraps a workflow ISuspendedTask behind one read-only property.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.WorkView
{
    public partial interface IWorkViewSuspendedTask
    {
        ISuspendedTask SuspendedTask { get; }
    }
}
