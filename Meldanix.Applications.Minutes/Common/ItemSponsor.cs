using System;

namespace Meldanix.Applications.Minutes.Common {
    public class ItemSponsor {
        public long MemberID { get; set; }
        public void SetAsSaved() { throw new NotImplementedException(); }
        public void Clean() { throw new NotImplementedException(); }
    }
}
