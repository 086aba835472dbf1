/*
 * Meeting values to choose from; None is 7, so an unset value of 0 means Date.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum MeetingField {
        Date = 0,
        DateTimeLong = 1,
        Location = 2,
        Name = 3,
        Organizer = 4,
        Time = 5,
        Type = 6,
        None = 7,
        DateTime = 8,
        MediaId = 9,
    }
}
