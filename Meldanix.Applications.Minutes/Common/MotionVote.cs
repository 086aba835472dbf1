using System;

namespace Meldanix.Applications.Minutes.Common {
    public class MotionVote {
        public MotionVote(bool arg1) { }
        public object IsActivated() { throw new NotImplementedException(); }
        public DateTime EventTime { get; set; }
        public object EventOrder { get; set; }
        public bool IsDeleted { get; set; }
        public long MotionID { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public object Votes { get; set; }
        public object Sequence { get; set; }
        public long EventOrderID { get; set; }
        public long ParentID { get; set; }
    }
}
