using System;
using System.Globalization;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// A meeting (an ammeeting row). The stored values are kept in the backing element under the
    /// table's column names; the meeting type name, series and privileges are carried alongside.
    /// </summary>
    public class Meeting : AmModelBase {
        public Meeting() {
        }

        public Meeting(Element element) {
            SetBackingElement(element);
        }

        public override string TableName {
            get { return "ammeeting"; }
        }

        protected override string IdColumn {
            get { return "ammeetingnum"; }
        }

        public string Name {
            get { return BackingElement.GetRequestProperty("ammeetingname", string.Empty); }
            set { BackingElement.SetProperty("ammeetingname", value); }
        }
        public string Location {
            get { return BackingElement.GetRequestProperty("ammeetingloc", string.Empty); }
            set { BackingElement.SetProperty("ammeetingloc", value); }
        }
        public string Organizer {
            get { return BackingElement.GetRequestProperty("ammeetingorgan", string.Empty); }
            set { BackingElement.SetProperty("ammeetingorgan", value); }
        }
        public long MeetingTypeId {
            get { return BackingElement.GetRequestProperty("ammeetingtypenum", 0L); }
            set { BackingElement.SetProperty("ammeetingtypenum", value); }
        }
        public DateTime Time {
            get { return BackingElement.GetRequestProperty("ammeetingtime", DateTime.MinValue); }
            set { BackingElement.SetProperty("ammeetingtime", value); }
        }
        public long NextMeetingTypeId {
            get { return BackingElement.GetRequestProperty("amnextmtgtypenum", 0L); }
            set { BackingElement.SetProperty("amnextmtgtypenum", value); }
        }
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
        public long SeriesId { get; set; }
        public string MeetingTypeName { get; set; }
        public bool HasBeenRun { get; set; }
        public bool IsRecurring { get; set; }
        /// <summary>The recurrence a recurring meeting is saved with.</summary>
        public MeetingSeries Series { get; set; } = new MeetingSeries();
        public bool UseAutoOutlineNumbering { get; set; }
        /// <summary>The current user's meeting type privileges for the meeting.</summary>
        public long Privileges { get; set; }
        public bool HasClosedSessionAccess {
            get { return ((MeetingTypePrivileges)Privileges).HasClosedSessionAccess(); }
        }

        /// <summary>The meeting's date and time in the current culture's short formats.</summary>
        public string ShortDateTimeString {
            get { return Time.ToShortDateString() + " " + Time.ToShortTimeString(); }
        }

        /// <summary>
        /// The meeting's value for a meeting field, as text (dates and times in the current
        /// culture); empty for None and for fields the meeting does not hold.
        /// </summary>
        public string GetMeetingFieldValue(MeetingField field) {
            switch (field) {
                case MeetingField.Date:
                    return Time.ToShortDateString();
                case MeetingField.Time:
                    return Time.ToShortTimeString();
                case MeetingField.DateTime:
                    return Time.ToString(CultureInfo.CurrentCulture);
                case MeetingField.DateTimeLong:
                    return Time.ToString("F", CultureInfo.CurrentCulture);
                case MeetingField.Location:
                    return Location;
                case MeetingField.Name:
                    return Name;
                case MeetingField.Organizer:
                    return Organizer;
                case MeetingField.Type:
                    return MeetingTypeName ?? string.Empty;
                default:
                    return string.Empty;
            }
        }
    }
}
