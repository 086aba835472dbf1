namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemType : AmModelBase {
        public override string TableName {
            get { return "amagendaitemtype"; }
        }
        public string Name { get; set; }
        public long TemplateId { get; set; }
        // The field lists the item type entity sets on its element: the fields the type may carry
        // and those it has selected.
        public AgendaItemFieldTypeCollection AvailableFields {
            get { return new AgendaItemFieldTypeCollection(BackingElement.GetRequestProperty("AvailableFields", new Meldanix.Types.ElementList())); }
        }
        /// <summary>The supporting document types the item type has selected ("SelectDocTypes").</summary>
        public SupportingDocumentTypeCollection SelectedSuppDocTypes {
            get { return new SupportingDocumentTypeCollection(BackingElement.GetRequestProperty("SelectDocTypes", new Meldanix.Types.ElementList())); }
        }
        public AgendaItemFieldTypeCollection SelectedFields {
            get { return new AgendaItemFieldTypeCollection(BackingElement.GetRequestProperty("SelectedFields", new Meldanix.Types.ElementList())); }
        }
    }
}
