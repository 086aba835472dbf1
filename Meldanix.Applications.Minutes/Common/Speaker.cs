using System;

namespace Meldanix.Applications.Minutes.Common {
    public class Speaker {
        public object Constituent { get; set; }
        public DateTime RemainingTime { get; set; }
        public DateTime ElapsedTime { get; set; }
        public long ID { get; set; }
        public long ParentID { get; set; }
    }
}
