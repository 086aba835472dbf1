using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class Meeting : AmModelBase {
        public override string TableName {
            get { return "ammeeting"; }
        }

        public string Name { get; set; }
        public object Location { get; set; }
        public object Organizer { get; set; }
        public long MeetingTypeId { get; set; }
        public DateTime Time { get; set; }
        public long NextMeetingTypeId { get; set; }
        public long SeriesId { get; set; }
        public long Flags { get; set; }
        public string MeetingTypeName { get; set; }
        public bool HasBeenRun { get; set; }
        public bool IsRecurring { get; set; }
        public bool UseAutoOutlineNumbering { get; set; }
        /// <summary>The current user's meeting type privileges for the meeting.</summary>
        public long Privileges { get; set; }
        public bool HasClosedSessionAccess {
            get { return ((MeetingTypePrivileges)Privileges).HasClosedSessionAccess(); }
        }
    }
}
