using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Applications.Minutes.Common {
    public class MotionVote : IItemEvent {
        public MotionVote(bool isNew) {
            IsNew = isNew;
        }

        /// <summary>True once the vote has an event time: it has taken place in the meeting.</summary>
        public bool IsActivated() {
            return EventTime != DateTime.MinValue;
        }
        public DateTime EventTime { get; set; }
        public EventOrder EventOrder { get; set; }
        public bool IsDeleted { get; set; }
        public long MotionID { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public List<Vote> Votes { get; } = new List<Vote>();
        public long Sequence { get; set; }
        public long EventOrderID { get; set; }
        public long ParentID { get; set; }
    }
}
