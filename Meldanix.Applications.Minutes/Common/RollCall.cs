using System;

namespace Meldanix.Applications.Minutes.Common {
    public class RollCall {
        public RollCall(object arg1) { }
        public long ID { get; set; }
        public DateTime EventTime { get; set; }
        public long EventOrder { get; set; }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public object RollCallItems { get; set; }
        public bool IsDeleted { get; set; }
        public long ParentID { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }
        public static object UpdateSequence(object arg1, object arg2, int arg3) { throw new NotImplementedException(); }
        public static object GetMeetingRollCallList(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object Add(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object UpdateRollCallEventTime(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
    }
}
