using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingType : AmModelBase {
        public override string TableName {
            get { return "ammeetingtype"; }
        }
        public long MediaTypeId { get; set; }
        public long MeetingBodyNum { get; set; }
        // The lists the meeting type entity sets on its element: the agenda item types, document
        // templates and packet templates the type may use and those it has selected.
        public AgendaItemTypeCollection AvailableAgendaItems {
            get { return new AgendaItemTypeCollection(BackingElement.GetRequestProperty("AvailableAgendaItems", new ElementList())); }
        }
        public AgendaItemTypeCollection SelectedAgendaItems {
            get { return new AgendaItemTypeCollection(BackingElement.GetRequestProperty("SelectedAgendaItems", new ElementList())); }
        }
        public AgendaDocumentTemplateItemCollection AvailableDocumentTemplates {
            get { return new AgendaDocumentTemplateItemCollection(BackingElement.GetRequestProperty("AvailableDocumentTemplates", new ElementList())); }
        }
        public AgendaDocumentTemplateItemCollection SelectedDocumentTemplates {
            get { return new AgendaDocumentTemplateItemCollection(BackingElement.GetRequestProperty("SelectedDocumentTemplates", new ElementList())); }
        }
        public PacketTemplateItemCollection AvailablePacketTemplates {
            get { return new PacketTemplateItemCollection(BackingElement.GetRequestProperty("AvailablePacketTemplates", new ElementList())); }
        }
        public PacketTemplateItemCollection SelectedPacketTemplates {
            get { return new PacketTemplateItemCollection(BackingElement.GetRequestProperty("SelectedPacketTemplates", new ElementList())); }
        }
    }
}
