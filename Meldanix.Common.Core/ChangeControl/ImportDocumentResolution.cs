namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// The import decision for one document a package item refers to: the document, what to do with
    /// it, the id the decision gives with it, and the document it is mapped to.
    /// </summary>
    public class ImportDocumentResolution {
        public ImportDocumentResolution(long documentID, ImportAction action, long targetDocumentID) {
            DocumentID = documentID;
            Action = action;
            TargetDocumentID = targetDocumentID;
        }

        public long DocumentID { get; }

        public ImportAction Action { get; }

        public long TargetDocumentID { get; }

        public long MappedDocumentID { get; set; }
    }
}
