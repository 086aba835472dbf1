using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.Import {
    /// <summary>
    /// A document carried in a package: its name, its document type and its keywords.
    /// </summary>
    public class PackageDocumentInstance {
        public PackageDocumentInstance(string itemName, long documentTypeId, IEnumerable<ArchivableKeyword> keywords) {
            ItemName = itemName;
            DocumentTypeId = documentTypeId;
            Keywords = keywords.ToList();
        }

        public string ItemName { get; }

        public long DocumentTypeId { get; }

        public IEnumerable<ArchivableKeyword> Keywords { get; }
    }
}
