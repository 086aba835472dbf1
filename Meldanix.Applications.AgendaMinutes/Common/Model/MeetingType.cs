namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingType : AmModelBase {
        public override string TableName {
            get { return "ammeetingtype"; }
        }
        public long MediaTypeId { get; set; }
        public long MeetingBodyNum { get; set; }
    }
}
