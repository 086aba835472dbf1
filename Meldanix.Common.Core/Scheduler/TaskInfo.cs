using System;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    public class TaskInfo {
        public TaskInfo() { }
        public TaskInfo(object arg1, object arg2, object arg3, object arg4) { }
        public long ID { get; set; }
        public object SchedulerTaskType { get; set; }
        public void Validate() { throw new NotImplementedException(); }
        public string Name { get; set; }
        public long TaskGroupID { get; set; }
        public object TaskType { get; set; }
        public object AdhocSchedules { get; set; }
        public object AdhocExecutionWindow { get; set; }
        public object AsignedUserGroupIDs { get; set; }
        public object ProviderTypeConfiguration { get; set; }
        public void SetNamedSchedules(object arg1) { throw new NotImplementedException(); }
        public schedulertask DataObject { get; set; }
        public object NamedScheduleIDs { get; set; }
        public long NamedExecutionWindowID { get; set; }
        public object RuntimeInfoList { get; set; }
        public string Description { get; set; }
    }
}
