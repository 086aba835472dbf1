using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// A document attached to an agenda item (an amagendaitemxid row): the document, the item and
    /// what kind of document it is for the item (AgendaItemDocumentType).
    /// </summary>
    public class AgendaItemAttachment : AmModelBase {
        public AgendaItemAttachment() {
        }

        public AgendaItemAttachment(Element element) {
            SetBackingElement(element);
        }

        public override string TableName {
            get { return "amagendaitemxid"; }
        }

        public long DocumentId {
            get { return BackingElement.GetRequestProperty("itemnum", 0L); }
            set { BackingElement.SetProperty("itemnum", value); }
        }
        public long AgendaItemId {
            get { return BackingElement.GetRequestProperty("agendaitemnum", 0L); }
            set { BackingElement.SetProperty("agendaitemnum", value); }
        }
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
        /// <summary>The attachment's place among the item's attachments (seqnum).</summary>
        public long SequenceNumber {
            get { return BackingElement.GetRequestProperty("seqnum", 0L); }
            set { BackingElement.SetProperty("seqnum", value); }
        }
        public long AgendaItemDocumentType {
            get { return BackingElement.GetRequestProperty("aidoctypeenum", 0L); }
            set { BackingElement.SetProperty("aidoctypeenum", value); }
        }
    }
}
