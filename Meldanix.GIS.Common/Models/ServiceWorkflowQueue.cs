namespace Meldanix.GIS.Common.Models
{
    /// <summary>
    /// A workflow queue a document sits in, with its life cycle.
    /// </summary>
    public class ServiceWorkflowQueue
    {
        public ServiceWorkflowQueue()
        {
        }

        public ServiceWorkflowQueue(string name, long id, string lifeCycleName, long lifeCycleId)
        {
            Name = name;
            Id = id;
            LifeCycleName = lifeCycleName;
            LifeCycleId = lifeCycleId;
        }

        public string Name { get; set; }

        public long Id { get; set; }

        public string LifeCycleName { get; set; }

        public long LifeCycleId { get; set; }
    }
}
