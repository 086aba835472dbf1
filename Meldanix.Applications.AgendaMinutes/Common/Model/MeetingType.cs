using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingType : AmModelBase {
        public override string TableName {
            get { return "ammeetingtype"; }
        }

        protected override string IdColumn {
            get { return "ammeetingtypenum"; }
        }
        /// <summary>The media type the entity sets on its element (MediaTypeId); 0 for none.</summary>
        public long MediaTypeId {
            get { return BackingElement.GetRequestProperty("MediaTypeId", 0L); }
            set { BackingElement.SetProperty("MediaTypeId", value); }
        }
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
        // The field-to-keyword mappings, compile options and publish maps the entity sets on its
        // element and saves back from it.
        public LinkMeetingFieldToKeywordTypeCollection FieldMappings {
            get { return new LinkMeetingFieldToKeywordTypeCollection(BackingElement.GetRequestProperty("FieldMappings", new ElementList())); }
        }
        public CompileOptionCollection CompileOptions {
            get { return new CompileOptionCollection(BackingElement.GetRequestProperty("AvailableCompileOptions", new ElementList())); }
        }
        public PublishMapCollection PublishMappings {
            get { return new PublishMapCollection(BackingElement.GetRequestProperty("PublishMappings", new ElementList())); }
        }
        public PacketTemplateItemCollection SelectedPacketTemplates {
            get { return new PacketTemplateItemCollection(BackingElement.GetRequestProperty("SelectedPacketTemplates", new ElementList())); }
        }
    }
}
