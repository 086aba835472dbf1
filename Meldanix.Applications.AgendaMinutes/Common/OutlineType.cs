namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum OutlineType {
        PRIMARY_OUTLINE = 0,
        MINUTES_OUTLINE = 1,
        Minutes = 2,
        Full = 3,
        Public = 4,
        None = 5,
        FinalOutline = 6,
        PreMeeting = 7,
        New = 8,
        Old = 9,
        Agenda = 10,
        Outline = 11,
        // The agenda item adapter's name of the agenda outline.
        AgendaOutline = Agenda,
    }
}
