using System;

namespace Meldanix.Common.Core.Scheduler {
    public class ExecutionWindowInfo {
        public ExecutionWindowInfo(object arg1, object arg2, object arg3, object arg4) { }
        public void Validate() { throw new NotImplementedException(); }
        public string Name { get; set; }
        public long ID { get; set; }
        public long TaskGroupID { get; set; }
        public object TaskType { get; set; }
        public object DataObject { get; set; }
        public object Items { get; set; }
        public bool IsAdHoc { get; set; }
        public object StopImmediatelyAtEnd { get; set; }
        public string Description { get; set; }
    }
}
