using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// The life cycle and queue a scrape event opens (WORKFLOW element).
    /// </summary>
    public class WorkflowInfo
    {
        public WorkflowInfo(long lifeCycleID, long queueID, bool selectFirstDocument)
        {
            LifeCycleID = lifeCycleID;
            QueueID = queueID;
            SelectFirstDocument = selectFirstDocument;
        }

        public long LifeCycleID { get; private set; }
        public long QueueID { get; private set; }
        public bool SelectFirstDocument { get; private set; }
        public string LifeCycleName { get; set; }
        public string QueueName { get; set; }
    }
}
