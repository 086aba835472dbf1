namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// A document of the target system that a package's backing document can be mapped to: its
    /// number, its name and its description (when it has one).
    /// </summary>
    public class DocumentMapTarget {
        private readonly string _description;

        public DocumentMapTarget(long documentID, string name, string description) {
            DocumentID = documentID;
            Name = name;
            _description = description;
        }

        public long DocumentID { get; }

        public string Name { get; }

        /// <summary>The description, when the document has a non-empty one.</summary>
        public bool TryGetDescription(out string description) {
            description = _description;
            return !string.IsNullOrEmpty(description);
        }
    }
}
