using System;

namespace Meldanix.Applications.Minutes.Common {
    public class ItemSponsor {
        public ItemSponsor(bool isNew) {
            IsNew = isNew;
        }

        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        public bool IsDeleted { get; set; }
        public long MemberID { get; set; }
        /// <summary>Marks the object as stored: no longer new, not altered since.</summary>
        public void SetAsSaved() {
            IsNew = false;
            IsAltered = false;
        }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
    }
}
