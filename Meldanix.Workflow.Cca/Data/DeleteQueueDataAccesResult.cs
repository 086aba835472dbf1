/*
 * Result of a queue delete; SuccessResult returns a new instance on each read with Success true
 * and both other flags false, so callers can change it freely.
 */
namespace Meldanix.Workflow.Cca.Data
{
    internal class DeleteQueueDataAccesResult
    {
        public static DeleteQueueDataAccesResult SuccessResult => new DeleteQueueDataAccesResult()
        {
            Success = true,
        };

        public bool Success { get; set; }
        public bool QueueContainsWorkItems { get; set; }
        public bool IsFinalQueueOfInProgressChildWorkItems { get; set; }
    }
}
