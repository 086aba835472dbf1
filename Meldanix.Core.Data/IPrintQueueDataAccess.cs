/*
 * Returns print queues, either unfiltered or for one user ID.
 */
namespace Meldanix.Core.Data {
    public interface IPrintQueueDataAccess {
        PrintQueueList GetPrintQueues();

        PrintQueueList GetPrintQueuesForUser(long userID);
    }
}
