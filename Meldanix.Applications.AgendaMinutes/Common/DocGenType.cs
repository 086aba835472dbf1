namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum DocGenType {
        None = 0,
        Agenda = 1,
        Minutes = 2,
        // Named by the document generation and compile callers; no caller or data gives their
        // numbers, so they take the next ones.
        Summary = 3,
        TentativeAgenda = 4,
        TentativeMinutes = 5,
        AgendaToGo = 6,
        PublicAgendaPacket = 7,
        PublicMeetingPacket = 8,
    }
}
