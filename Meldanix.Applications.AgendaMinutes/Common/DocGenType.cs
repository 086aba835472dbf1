namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum DocGenType {
        None = 0,
        Agenda = 1,
        Minutes = 2,
    }
}
