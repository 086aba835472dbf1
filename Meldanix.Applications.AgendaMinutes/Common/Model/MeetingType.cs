namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public enum MeetingType {
    }
}
