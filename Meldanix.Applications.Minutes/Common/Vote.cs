using System;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Applications.Minutes.Common {
    public class Vote {
        /// <summary>A vote loaded from its stored row.</summary>
        public Vote(long id) {
            ID = id;
        }

        public long ID { get; set; }
        public long Flags { get; set; }
        public VoteChoice Choice { get; set; }
        public long MemberID { get; set; }
        public long TypeID { get; set; }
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
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
    }
}
