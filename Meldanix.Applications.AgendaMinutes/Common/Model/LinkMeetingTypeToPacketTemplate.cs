namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A meeting type's link to a packet template. The values are kept in the backing element under the
    /// link table's column names, so the row is saved and found by them.</summary>
    public class LinkMeetingTypeToPacketTemplate : AmModelBase {
        public override string TableName {
            get { return "ammtgtypxpktmpl"; }
        }

        public long MeetingTypeId {
            get { return BackingElement.GetRequestProperty("ammeetingtypenum", 0L); }
            set { BackingElement.SetProperty("ammeetingtypenum", value); }
        }
        public long TemplateId {
            get { return BackingElement.GetRequestProperty("amtemplatenum", 0L); }
            set { BackingElement.SetProperty("amtemplatenum", value); }
        }
    }
}
