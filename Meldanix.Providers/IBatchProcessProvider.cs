/*
 * Looks up a batch process by its long ID within a session.
 */
using Meldanix.Batch;

namespace Meldanix.Providers
{
    public interface IBatchProcessProvider
    {
        IBatchProcess GetBatchProcess(ISession session, long id);
    }
}
