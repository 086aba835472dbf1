namespace Meldanix.Applications.Minutes.Common {
    /// <summary>A supporting document attached to an item.</summary>
    public class ItemAttachment {
        public long DocumentID { get; set; }
        public long DocumentTypeID { get; set; }
        public string AutoName { get; set; }
        public long Flags { get; set; }
        public long Sequence { get; set; }
    }
}
