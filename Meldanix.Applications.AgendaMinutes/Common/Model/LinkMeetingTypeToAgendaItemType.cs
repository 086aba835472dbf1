namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A meeting type's link to an agenda item type it allows. The values are kept in the backing element under the
    /// link table's column names, so the row is saved and found by them.</summary>
    public class LinkMeetingTypeToAgendaItemType : AmModelBase {
        public override string TableName {
            get { return "ammeettypexit"; }
        }

        public long MeetingTypeId {
            get { return BackingElement.GetRequestProperty("ammeetingtypenum", 0L); }
            set { BackingElement.SetProperty("ammeetingtypenum", value); }
        }
        public long AgendaItemTypeId {
            get { return BackingElement.GetRequestProperty("agendaitemtypenum", 0L); }
            set { BackingElement.SetProperty("agendaitemtypenum", value); }
        }
    }
}
