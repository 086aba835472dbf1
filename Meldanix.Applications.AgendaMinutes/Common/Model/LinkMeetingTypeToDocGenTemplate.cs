namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A meeting type's link to a document generation template. The values are kept in the backing element under the
    /// link table's column names, so the row is saved and found by them.</summary>
    public class LinkMeetingTypeToDocGenTemplate : AmModelBase {
        public override string TableName {
            get { return "ammtgtypexdocgentmpl"; }
        }

        public long MeetingTypeId {
            get { return BackingElement.GetRequestProperty("ammeetingtypenum", 0L); }
            set { BackingElement.SetProperty("ammeetingtypenum", value); }
        }
        public long DocumentGenTemplateId {
            get { return BackingElement.GetRequestProperty("docgennum", 0L); }
            set { BackingElement.SetProperty("docgennum", value); }
        }
    }
}
