/*
 * Exception recording the id of a life cycle in LifeCycleId; the second constructor also passes a
 * message to the base exception.
 */
namespace Meldanix.Workflow.Cca.Api
{
    public class LifeCycleInUseException : System.Exception
    {
        public LifeCycleInUseException(long lifeCycleId) =>
            this.LifeCycleId = lifeCycleId;

        public LifeCycleInUseException(long lifeCycleId, string message)
            : base(message) =>
            this.LifeCycleId = lifeCycleId;

        public long LifeCycleId { get; }
    }
}
