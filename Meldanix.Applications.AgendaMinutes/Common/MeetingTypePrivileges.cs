using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    // Flags: the security rows of several groups are OR-ed together (amsecurity.amprivileges).
    [Flags]
    public enum MeetingTypePrivileges : long {
        None = 0,
        Read = 0x1,
        Retrieve = 0x2,
        Write = 0x4,
        Administrator = 0x8,
        CreateItem = 0x10,
        EditMeeting = 0x20,
        FindOthersAgendaItems = 0x40,
        WriteMeetingAttendee = 0x80,
        ViewClosedSession = 0x100,
        // Editing agenda items whose status type is read-only, and editing items of other owners;
        // no data shows their bits, so they take the next free ones.
        EditReadOnlyAgendaItems = 0x200,
        EditOthersAgendaItems = 0x400,
    }
}
