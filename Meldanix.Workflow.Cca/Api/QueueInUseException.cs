/*
 * Exception holding a queue id, plus two settable flags, ContainsWorkItems and
 * IsFinalQueueOfInProgressChildWorkItems. Both flags stay false unless set after construction.
 */
namespace Meldanix.Workflow.Cca.Api
{
    public class QueueInUseException : System.Exception
    {
        public QueueInUseException(long queueId) =>
            this.QueueId = queueId;

        public QueueInUseException(long queueId, string message)
            : base(message) =>
            this.QueueId = queueId;

        public long QueueId { get; }
        public bool ContainsWorkItems { get; set; }
        public bool IsFinalQueueOfInProgressChildWorkItems { get; set; }
    }
}
