using System;

namespace Meldanix.Applications.Minutes.Common {
    public class ItemFormInstance {
        public ItemFormInstance(bool isNew) {
            IsNew = isNew;
        }

        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        public long FormID { get; set; }
        public long FormInstanceType { get; set; }
        public long FormRevisionNumber { get; set; }
        public long FormItemType { get; set; }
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
