namespace Meldanix.Applications.Minutes.Common {
    /// <summary>
    /// An agenda item and the Unity form document that holds its values, as copied items report
    /// them.
    /// </summary>
    public class ItemDocumentLink {
        public ItemDocumentLink() {
        }

        public ItemDocumentLink(long itemId, long documentId) {
            ItemID = itemId;
            DocumentID = documentId;
        }

        public long ItemID { get; set; }
        public long DocumentID { get; set; }
    }
}
