using System;

namespace Meldanix.Applications.Minutes.Common {
    public class PublicItemSpeaker {
        public long ConstituentId { get; set; }
        public DateTime RemainingTime { get; set; }
        public DateTime ElapsedTime { get; set; }
        public DateTime OriginalTime { get; set; }
        public DateTime EventTime { get; set; }
        public object DateCreated { get; set; }
        public object Notes { get; set; }
        public object Position { get; set; }
        public void SetId(object arg1) { throw new NotImplementedException(); }
        public void Clean() { throw new NotImplementedException(); }
        public bool IsDeleted { get; set; }
        public long ID { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        public long MemberID { get; set; }
        public object Flags { get; set; }
        public object Sequence { get; set; }
        public static object PositionEnum { get; set; }
    }
}
