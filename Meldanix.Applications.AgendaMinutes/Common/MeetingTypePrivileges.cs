namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum MeetingTypePrivileges {
        FindOthersAgendaItems = 0,
        WriteMeetingAttendee = 1,
        ViewClosedSession = 2,
        Read = 3,
        Retrieve = 4,
        Write = 5,
        CreateItem = 6,
        EditMeeting = 7,
    }
}
