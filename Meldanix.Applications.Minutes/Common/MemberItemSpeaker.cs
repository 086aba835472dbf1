using System;

namespace Meldanix.Applications.Minutes.Common {
    public class MemberItemSpeaker {
        public MemberItemSpeaker() {
            IsNew = true;
        }

        /// <summary>A speaker loaded from its stored row.</summary>
        public MemberItemSpeaker(long id) {
            ID = id;
        }

        public bool IsDeleted { get; set; }
        public long ID { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public long ConstituentId { get; set; }
        public TimeSpan RemainingTime { get; set; }
        public TimeSpan ElapsedTime { get; set; }
        public TimeSpan OriginalTime { get; set; }
        public DateTime EventTime { get; set; }
        public DateTime DateCreated { get; set; }
        public string Notes { get; set; }
        public object Position { get; set; }
        public long MemberID { get; set; }
        public long Flags { get; set; }
        public long Sequence { get; set; }
        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }
        public long ParentID { get; set; }
    }
}
