using System;

namespace Meldanix.Common.Core.Scheduler {
    public class AddMoveWorkItemsConfiguration {
        public long SourceQueueID { get; set; }
        public long DestinationQueueID { get; set; }
        public bool AddWorkItems { get; set; }
        public object OwnershipSelection { get; set; }
        public object LoadBalancingSelection { get; set; }
        public object ExecuteSystemWork { get; set; }
        public bool SameEntryToQueueDate { get; set; }
        public bool IncludePersistentProperties { get; set; }
        public bool DisplayVerificationReport { get; set; }
        public bool IsLifeCycle { get; set; }
        public long LifeCycleOrQueueID { get; set; }
        public object RemoveLoadBalancing { get; set; }
        public object RemovePersistentProperties { get; set; }
        public object ToElement() { throw new NotImplementedException(); }
    }
}
