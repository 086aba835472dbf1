namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A packet template's link to a text overlay it stamps. The values are kept in the
    /// backing element under the link table's column names, so the row is saved by them.</summary>
    public class LinkPacketTemplateToOverlay : AmModelBase {
        public override string TableName {
            get { return "ampkttmplxoverlay"; }
        }

        public long TemplateId {
            get { return BackingElement.GetRequestProperty("amtemplatenum", 0L); }
            set { BackingElement.SetProperty("amtemplatenum", value); }
        }
        public long TextOverlayId {
            get { return BackingElement.GetRequestProperty("textoverlaynum", 0L); }
            set { BackingElement.SetProperty("textoverlaynum", value); }
        }
    }
}
