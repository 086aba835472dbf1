using System;

namespace Meldanix.Common.Core.Scheduler {
    public class ScheduleInfo {
        public ScheduleInfo(object arg1, object arg2, object arg3) { }
        public void Validate() { throw new NotImplementedException(); }
        public string Name { get; set; }
        public long ID { get; set; }
        public long TaskGroupID { get; set; }
        public object TaskType { get; set; }
        public object DataObject { get; set; }
        public object Items { get; set; }
        public void AddItem(object arg1) { throw new NotImplementedException(); }
        public long CalendarID { get; set; }
        public object ScheduleType { get; set; }
        public bool IsAdHoc { get; set; }
        public string Description { get; set; }
    }
}
