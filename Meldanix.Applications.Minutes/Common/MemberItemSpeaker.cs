using System;

namespace Meldanix.Applications.Minutes.Common {
    public class MemberItemSpeaker {
        public bool IsDeleted { get; set; }
        public long ID { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public long ConstituentId { get; set; }
        public DateTime RemainingTime { get; set; }
        public DateTime ElapsedTime { get; set; }
        public DateTime OriginalTime { get; set; }
        public DateTime EventTime { get; set; }
        public object DateCreated { get; set; }
        public object Notes { get; set; }
        public object Position { get; set; }
        public long MemberID { get; set; }
        public object Flags { get; set; }
        public object Sequence { get; set; }
        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }
        public long ParentID { get; set; }
    }
}
