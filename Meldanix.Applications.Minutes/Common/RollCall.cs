using System;

namespace Meldanix.Applications.Minutes.Common {
    public class RollCall {
        public RollCall(object arg1) { }
        public long ID { get; set; }
        public DateTime EventTime { get; set; }
        public long EventOrder { get; set; }
        public void Clean() { throw new NotImplementedException(); }
        public object RollCallItems { get; set; }
        public bool IsDeleted { get; set; }
        public long ParentID { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        public void SetId(object arg1) { throw new NotImplementedException(); }
        public static object UpdateSequence(object arg1, object arg2, int arg3) { throw new NotImplementedException(); }
        public static object GetMeetingRollCallList(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object Add(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object UpdateRollCallEventTime(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
    }
}
