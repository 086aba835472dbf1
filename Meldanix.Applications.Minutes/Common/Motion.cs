using System;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Applications.Minutes.Common {
    public class Motion : IItemEvent {
        /// <summary>A motion loaded from its stored row.</summary>
        public Motion(long id) {
            ID = id;
        }

        public string TypeName { get; set; }
        public MotionResult Result { get; set; }
        public string Text { get; set; }
        public DateTime EventTime { get; set; }
        public long TypeID { get; set; }
        public long MovedBy { get; set; }
        public long SecondBy { get; set; }
        public MotionVoteType VoteType { get; set; }
        public long ResultTypeID { get; set; }
        public bool IsDeleted { get; set; }
        public long ID { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public MotionVote MotionVote { get; set; }
        public EventOrder EventOrder { get; set; }
        /// <summary>True once the motion has an event time: it has taken place in the meeting.</summary>
        public bool IsActivated() {
            return EventTime != DateTime.MinValue;
        }
        public long MotionSeriesID { get; set; }
        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }
        public long ParentID { get; set; }
        /// <summary>True when a vote has been recorded on the motion.</summary>
        public bool HasVote() {
            return MotionVote != null;
        }
    }
}
