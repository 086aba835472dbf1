using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Applications.Minutes.Common {
    public class RollCall : IItemEvent {
        /// <summary>A roll call loaded from its stored row.</summary>
        public RollCall(long id) {
            ID = id;
        }

        public long ID { get; set; }
        public DateTime EventTime { get; set; }
        public EventOrder EventOrder { get; set; }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public List<RollCallItem> RollCallItems { get; } = new List<RollCallItem>();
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
