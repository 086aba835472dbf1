using System.Linq;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// The documents attached to an agenda item, or a selection of them.
    /// </summary>
    public class AgendaItemAttachmentCollection : AmModelListBase<AgendaItemAttachment> {
        public AgendaItemAttachmentCollection() {
        }

        public AgendaItemAttachmentCollection(ElementList elements) : base(elements) {
        }

        /// <summary>True when one of the attachments is the given document.</summary>
        public bool ContainsEntryForDocument(long documentId) {
            return this.Any(attachment => attachment.DocumentId == documentId);
        }
    }
}
