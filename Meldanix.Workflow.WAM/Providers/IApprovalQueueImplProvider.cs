/*
 * Provider contract that builds an approval queue implementation from a given queue.
 */
namespace Meldanix.Workflow.WAM.Providers
{
    public interface IApprovalQueueImplProvider
    {
        IApprovalQueueImpl CreateApprovalQueueImpl(IQueue queue);
    }
}
