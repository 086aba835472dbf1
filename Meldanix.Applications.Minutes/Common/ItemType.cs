namespace Meldanix.Applications.Minutes.Common {
    /// <summary>An agenda item type that the meeting's type allows.</summary>
    public class ItemType {
        public long ID { get; set; }
        public string Name { get; set; }
        public long Flags { get; set; }
        /// <summary>The Unity form the item type is entered with, its item type and latest revision.</summary>
        public long FormID { get; set; }
        public long FormItemType { get; set; }
        public long FormRevisionNumber { get; set; }
    }
}
