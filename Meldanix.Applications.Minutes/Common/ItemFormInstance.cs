using System;

namespace Meldanix.Applications.Minutes.Common {
    public class ItemFormInstance {
        public long FormID { get; set; }
        public object FormInstanceType { get; set; }
        public object FormRevisionNumber { get; set; }
        public object FormItemType { get; set; }
        public void SetAsSaved() { throw new NotImplementedException(); }
        public void Clean() { throw new NotImplementedException(); }
    }
}
