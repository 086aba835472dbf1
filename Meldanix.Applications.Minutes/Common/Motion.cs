using System;

namespace Meldanix.Applications.Minutes.Common {
    public class Motion {
        public string Text { get; set; }
        public DateTime EventTime { get; set; }
        public long TypeID { get; set; }
        public object MovedBy { get; set; }
        public object SecondBy { get; set; }
        public object VoteType { get; set; }
        public long ResultTypeID { get; set; }
        public bool IsDeleted { get; set; }
        public long ID { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public object MotionVote { get; set; }
        public long EventOrder { get; set; }
        public object IsActivated() { throw new NotImplementedException(); }
        public long MotionSeriesID { get; set; }
        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }
        public long ParentID { get; set; }
    }
}
