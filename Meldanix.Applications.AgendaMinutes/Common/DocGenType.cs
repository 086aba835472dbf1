namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum DocGenType {
        None = 0,
    }
}
