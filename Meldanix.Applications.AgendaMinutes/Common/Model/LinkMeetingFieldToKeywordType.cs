namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A meeting type's mapping of a meeting field to a keyword type (amkeywordmap). The values are kept in
    /// the backing element under the table's column names, so the row is saved and found by them.</summary>
    public class LinkMeetingFieldToKeywordType : AmModelBase {
        public override string TableName {
            get { return "amkeywordmap"; }
        }

        public long MeetingTypeId {
            get { return BackingElement.GetRequestProperty("ammeetingtypenum", 0L); }
            set { BackingElement.SetProperty("ammeetingtypenum", value); }
        }
        public long KeywordTypeId {
            get { return BackingElement.GetRequestProperty("keytypenum", 0L); }
            set { BackingElement.SetProperty("keytypenum", value); }
        }
        /// <summary>The keyword type number, as the document storage code names it.</summary>
        public long KeyTypeNum {
            get { return KeywordTypeId; }
            set { KeywordTypeId = value; }
        }
        public MeetingField MeetingField {
            get { return (MeetingField)BackingElement.GetRequestProperty("meetingfieldid", 0L); }
            set { BackingElement.SetProperty("meetingfieldid", (long)value); }
        }
        /// <summary>The localized name of the field, shown beside the mapping; not stored.</summary>
        public string MeetingFieldName {
            get { return BackingElement.GetProperty("MeetingFieldName") as string; }
            set { BackingElement.SetProperty("MeetingFieldName", value); }
        }
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
    }
}
