/*
 * Tests a meeting type privilege bit field, given as the enum or as a raw long, for single rights
 * or for access levels. The level checks chain: read-or-greater falls back to retrieve-or-greater,
 * which falls back to write-or-administrator, so a higher bit alone passes every lower check. The
 * long overloads only cast and call the enum versions.
 */
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>
    /// Checks on a meeting type privilege bit field. Read, Retrieve and Write are levels: a higher
    /// level (up to Administrator) also grants the lower ones.
    /// </summary>
    public static class MeetingTypePrivilegesExtensions {
        /// <summary>
        /// Requires every bit of flag: with Read|Write (0x5), IsFlagSet(Read|Retrieve) is false
        /// because 0x5 &amp; 0x3 = 0x1, and a flag of None always passes.
        /// </summary>
        public static bool IsFlagSet(this MeetingTypePrivileges privileges, MeetingTypePrivileges flag) {
            return (privileges & flag) == flag;
        }

        /// <summary>
        /// Takes raw masks and is true when any mask shares a bit with privileges; null or empty
        /// flags give false, while privileges 0x8 with {0x4, 0x8} gives true.
        /// </summary>
        public static bool HasAnyAccess(this MeetingTypePrivileges privileges, IEnumerable<long> flags) {
            return flags != null && flags.Any(f => ((long)privileges & f) != 0);
        }

        public static bool HasAdministratorAccess(this MeetingTypePrivileges privileges) {
            return (privileges & MeetingTypePrivileges.Administrator) != 0;
        }

        public static bool HasWriteOrAdministratorAccess(this MeetingTypePrivileges privileges) {
            return (privileges & (MeetingTypePrivileges.Write | MeetingTypePrivileges.Administrator)) != 0;
        }

        public static bool HasRetrieveOrGreaterAccess(this MeetingTypePrivileges privileges) {
            return (privileges & MeetingTypePrivileges.Retrieve) != 0 || privileges.HasWriteOrAdministratorAccess();
        }

        /// <summary>
        /// Example: Administrator alone (0x8) has neither the Read nor the Retrieve bit yet passes,
        /// through the write-or-administrator mask 0xC.
        /// </summary>
        public static bool HasReadOrGreaterAccess(this MeetingTypePrivileges privileges) {
            return (privileges & MeetingTypePrivileges.Read) != 0 || privileges.HasRetrieveOrGreaterAccess();
        }

        /// <summary>
        /// Checks only the ViewClosedSession bit, so Administrator alone does not grant it.
        /// </summary>
        public static bool HasClosedSessionAccess(this MeetingTypePrivileges privileges) {
            return (privileges & MeetingTypePrivileges.ViewClosedSession) != 0;
        }

        public static bool HasFindOthersAgendaItemsAccess(this MeetingTypePrivileges privileges) {
            return (privileges & MeetingTypePrivileges.FindOthersAgendaItems) != 0;
        }
        /// <summary>Write access to the meeting (its attendees and items), as WriteMeetingAttendee grants it.</summary>
        public static bool HasWriteMeetingAccess(this MeetingTypePrivileges privileges) {
            // Looks only at WriteMeetingAttendee (0x80); EditMeeting (0x20) alone gives false.
            return (privileges & MeetingTypePrivileges.WriteMeetingAttendee) != 0;
        }
        public static bool HasEditReadOnlyAgendaItemsAccess(this MeetingTypePrivileges privileges) {
            return (privileges & MeetingTypePrivileges.EditReadOnlyAgendaItems) != 0;
        }
        public static bool HasEditOthersAgendaItemsAccess(this MeetingTypePrivileges privileges) {
            return (privileges & MeetingTypePrivileges.EditOthersAgendaItems) != 0;
        }
        /// <summary>
        /// The raw long is cast straight to the enum; bits outside the named values stay set, but
        /// no check reads them.
        /// </summary>
        public static bool HasAdministratorAccess(this long privileges) {
            return ((MeetingTypePrivileges)privileges).HasAdministratorAccess();
        }

        public static bool HasWriteOrAdministratorAccess(this long privileges) {
            return ((MeetingTypePrivileges)privileges).HasWriteOrAdministratorAccess();
        }

        public static bool HasRetrieveOrGreaterAccess(this long privileges) {
            return ((MeetingTypePrivileges)privileges).HasRetrieveOrGreaterAccess();
        }

        public static bool IsFlagSet(this long privileges, MeetingTypePrivileges flag) {
            return ((MeetingTypePrivileges)privileges).IsFlagSet(flag);
        }

        public static bool HasReadOrGreaterAccess(this long privileges) {
            return ((MeetingTypePrivileges)privileges).HasReadOrGreaterAccess();
        }
    }
}
