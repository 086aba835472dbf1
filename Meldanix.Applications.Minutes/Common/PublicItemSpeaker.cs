using System;

namespace Meldanix.Applications.Minutes.Common {
    public class PublicItemSpeaker {
        public PublicItemSpeaker() {
            IsNew = true;
        }

        /// <summary>A speaker loaded from its stored row.</summary>
        public PublicItemSpeaker(long id) {
            ID = id;
        }

        public long ParentID { get; set; }
        /// <summary>Where a public speaker stands on the item; stored as its integer value.</summary>
        public enum PositionEnum {
            None = 0,
        }

        public long ConstituentId { get; set; }
        public TimeSpan RemainingTime { get; set; }
        public TimeSpan ElapsedTime { get; set; }
        public TimeSpan OriginalTime { get; set; }
        public DateTime EventTime { get; set; }
        public DateTime DateCreated { get; set; }
        public string Notes { get; set; }
        public PositionEnum Position { get; set; }
        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public bool IsDeleted { get; set; }
        public long ID { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        public long MemberID { get; set; }
        public long Flags { get; set; }
        public long Sequence { get; set; }
    }
}
