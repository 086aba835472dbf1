using System;

namespace Meldanix.Common.Core.Scheduler {
    public class TaskGroupInfo {
        public TaskGroupInfo(object arg1) { }
        public void Validate() { throw new NotImplementedException(); }
        public string Name { get; set; }
        public long ID { get; set; }
        public long TaskGroupID { get; set; }
        public object TaskType { get; set; }
    }
}
