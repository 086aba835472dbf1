/*
 * Exposes one IWorkflowUtility through a read-only property.
 */
namespace Meldanix.WorkView
{
    public partial interface IWorkflowUtilityFactory
    {
        IWorkflowUtility WorkflowUtility { get; }
    }
}
