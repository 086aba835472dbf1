namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum MinuteType {
        None = 0,
    }
}
