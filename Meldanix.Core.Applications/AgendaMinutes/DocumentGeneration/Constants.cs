using System;

namespace Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration
{
    /// <summary>
    /// A collection of constant values for members of this namespace.
    /// </summary>
    internal class Constants
    {
        /// <summary>
        /// A collection of constant values related to Meeting and Conference Document templates.
        /// </summary>
        public static class MeetingDocumentTemplate
        {
            /// <summary>
            /// A collection of constant values related to Closed Session tags in a Meeting or Conference Document template.
            /// </summary>
            public static class ClosedSession
            {
                /// <summary>
                /// These are bare names without angle brackets, so they can fill the {0} slot of
                /// the General patterns.
                /// </summary>
                public const String CLOSED_SESSION = "closed_session";
                public const String SECTIONS = "sections";
                public const String ITEMS = "items";
            }

            /// <summary>
            /// A collection of constant values related to general tags in a Meeting or Conference Document template.
            /// </summary>
            public static class General
            {
                /// <summary>
                /// {0} in these patterns is a tag name filled by string.Format. Any braces meant
                /// literally would need to be doubled.
                /// </summary>
                public const String SINGLE_SPACE_STRING = " ";
                /// <summary>
                /// Matches the opening tag with or without attributes. With {0} = "minutes", both
                /// "&lt;minutes&gt;" and "&lt;minutes format=\"x\"&gt;" match. The lazy .*? stops
                /// at the first closing '&gt;'.
                /// </summary>
                public const String TAG_REGEX = @"<{0}(>|\s+.*?>)";
                public const String TEXT_TAG_REGEX = @"<{0}>(.*?)</{0}>";
                public const String TAG_START_REGEX = "<{0}>";
                public const String TAG_END_REGEX = "</{0}>";
                /// <summary>
                /// Unlike TAG_REGEX, this matches only the form that carries attributes, so a bare
                /// "&lt;x&gt;" does not match.
                /// </summary>
                public const String SETTINGS_TAG_REGEX = @"<{0}\s+.*?>";
                /// <summary>
                /// Group 1 captures the quoted value. With {0} = "delimiter", the text delimiter=",
                /// " yields ", ".
                /// </summary>
                public const String ATTRIBUTE_REGEX = @"{0}=""(.*?)""";
                /// <summary>
                /// These are attribute names, used as {0} in ATTRIBUTE_REGEX.
                /// </summary>
                public const String ATTRIBUTE_EXCLUDE = "exclude";
                public const String ATTRIBUTE_FORMAT = "format";
                public const String ATTRIBUTE_VOTING = "voting";
                public const String ATTRIBUTE_DELIMITER = "delimiter";
                public const String END_FORMATTING = "<end_formatting>";
                public const String MEETING_BODY = "<meeting_body>";
            }

            /// <summary>
            /// A collection of constant values related to specific tags in a Meeting or Conference Document template.
            /// </summary>
            public static class Tags
            {
                /// <summary>
                /// A collection of constant values related to specific Content Control tags for use in the Agenda Item Coversheet template.
                /// </summary>
                public static class ItemCoversheetContentControls
                {
                    /// <summary>
                    /// These are content control tag names. They are plain upper-case words without
                    /// angle brackets, unlike the document tags below.
                    /// </summary>
                    public const string NUMBER = "NUMBER";
                    public const string TITLE = "TITLE";
                    public const string ITEM_TYPE = "ITEM_TYPE";
                    public const string MEETING_DATE = "MEETING_DATE";
                    public const string MEETING_TYPE = "MEETING_TYPE";
                    public const string MEETING_NAME = "MEETING_NAME";
                    public const string MEETING_LOCATION = "MEETING_LOCATION";
                    public const string NEXT_MEETING_DATE = "NEXT_MEETING_DATE";
                    public const string NEXT_MEETING_TYPE = "NEXT_MEETING_TYPE";
                    public const string NEXT_MEETING_NAME = "NEXT_MEETING_NAME";
                    public const string NEXT_MEETING_LOCATION = "NEXT_MEETING_LOCATION";
                }
                /// <summary>
                /// A collection of constant values related to specific meeting tags in a Meeting or Conference Document template.
                /// </summary>
                public static class Meeting
                {
                    /// <summary>
                    /// Bracketed values are literal tags. The *_TEXT names are bare so they can be
                    /// used inside the patterns.
                    /// </summary>
                    public const String NAME = "<meeting_name>";
                    public const String TYPE = "<meeting_type>";
                    public const String DATE = "<meeting_date>";
                    public const String DATE_TEXT = "meeting_date";
                    public const String TIME = "<meeting_time>";
                    public const String TIME_TEXT = "meeting_time";
                    public const String LOCATION = "<meeting_location>";
                }

                /// <summary>
                /// A collection of constant values related to specific member tags in a Meeting or Conference Document template.
                /// </summary>
                public static class Member
                {
                    /// <summary>
                    /// These square-bracket tokens are separate from the angle-bracket tags.
                    /// </summary>
                    public const String FORMAT_TITLE = "[title]";
                    public const String FORMAT_FIRST_NAME = "[firstname]";
                    public const String FORMAT_LAST_NAME = "[lastname]";
                    public const String FORMAT_FULL_NAME = "[fullname]";
                    public const String FORMAT_ROLE = "[role]";
                    public const String FORMAT_STATUS = "[status]";
                }

                /// <summary>
                /// A collection of constant values related to specific minute tags in a Meeting or Conference Document template.
                /// </summary>
                public static class Minute
                {
                    public const String MINUTES = "<minutes>";
                    public const String ACTION = "<action>";
                    public const String SPONSORS = "<sponsors>";
                    public const String SPONSORS_TEXT = "sponsors";
                    public const String TIMESTAMP = "<timestamp>";
                }

                /// <summary>
                /// A collection of constant values related to specific motion tags in a Meeting or Conference Document template.
                /// </summary>
                public static class Motion
                {
                    public const String TYPE = "<motiontype>";
                    public const String TEXT = "<motiontext>";
                    public const String STATUS = "<motionstatus>";
                }

                /// <summary>
                /// A collection of constant values related to specific next meeting tags in a Meeting or Conference Document template.
                /// </summary>
                public static class NextMeeting
                {
                    /// <summary>
                    /// This is a bare name meant for the {0} slot. The bracketed entries are
                    /// literal tags.
                    /// </summary>
                    public const String WRAPPER_TAG = "next_meeting";
                    public const String NAME = "<next_meeting_name>";
                    public const String TYPE = "<next_meeting_type>";
                    public const String DATE_TEXT = "next_meeting_date";
                    public const String TIME_TEXT = "next_meeting_time";
                    public const String LOCATION = "<next_meeting_location>";
                }

                /// <summary>
                /// A collection of constant values related to specific roll-call tags in a Meeting or Conference Document template.
                /// </summary>
                public static class RollCall
                {
                    /// <summary>
                    /// Bare names are used as tag names inside patterns. The attribute names are
                    /// the values looked for inside those tags.
                    /// </summary>
                    public const String ROLL_CALL_OPTIONS = "roll_call_options";
                    public const String ROLL_CALL_OPTIONS_SINGLE_TABLE_ATTRIBUTE = "singletable";
                    public const String ROLL_CALL = "<roll_call>";
                    public const String ATTENDEES = "attendees";
                    public const String ATTENDEE = "attendee";
                    public const String ABSENT_TEXT = "absent_text";
                    public const String PRESENT_ATTRIBUTE = "present";
                    public const String ABSENT_ATTRIBUTE = "absent";
                    public const String EXCUSED_ATTRIBUTE = "excused";
                    public const String REMOTE_ATTRIBUTE = "remote";
                }

                /// <summary>
                /// A collection of constant values related to specific section and item tags in a Meeting or Conference Document template.
                /// </summary>
                public static class SectionAndItem
                {
                    /// <summary>
                    /// These are short literal tags. "&lt;#&gt;" is the item number, and FIELD adds
                    /// an index to it.
                    /// </summary>
                    public const String NUMBER = "<#>";
                    public const String TITLE = "<c>";
                    public const String ITEM_TYPE = "<itemtype>";
                    /// <summary>
                    /// This is a format string. With {0} = 3 it gives "&lt;#3&gt;", and FIELD_TEXT
                    /// gives "#3_text".
                    /// </summary>
                    public const String FIELD = "<#{0}>";
                    public const String FIELD_TEXT = "#{0}_text";
                }

                /// <summary>
                /// A collection of constant values related to specific vote tags in a Meeting or Conference Document template.
                /// </summary>
                public static class Vote
                {
                    /// <summary>
                    /// The count tags are bracketed literals. The names and texts below are bare
                    /// names for use in patterns.
                    /// </summary>
                    public const String FOR_COUNT = "<forcount>";
                    public const String AGAINST_COUNT = "<againstcount>";
                    public const String ABSTAIN_COUNT = "<abstaincount>";
                    public const String ABSENT_COUNT = "<absentcount>";
                    public const String RECUSED_COUNT = "<recusedcount>";
                    public const String OFFDAIS_COUNT = "<offdaiscount>";
                    /// <summary>
                    /// These are bare tag names, not literal tags, so they can fill the {0} slot of
                    /// the General patterns.
                    /// </summary>
                    public const String MOVER = "mover";
                    public const String SECONDER = "seconder";
                    public const String SECONDER_TEXT = "seconder_text";
                    public const String FOR_TEXT = "for_text";
                    public const String AGAINST_TEXT = "against_text";
                    public const String ABSTAIN_TEXT = "abstain_text";
                    public const String ABSENT_TEXT = "absent_text";
                    public const String RECUSED_TEXT = "recused_text";
                    public const String OFFDAIS_TEXT = "offdais_text";
                    public const String NO_ABSENT_TEXT = "noabsent_text";
                    public const String UNANIMOUS_FOR_TEXT = "unanimous_for";
                    public const String UNANIMOUS_AGAINST_TEXT = "unanimous_against";
                    public const String DIVIDED_TEXT = "divided";
                    public const String FOR_NAMES = "fornames";
                    public const String AGAINST_NAMES = "againstnames";
                    public const String ABSTAIN_NAMES = "abstainnames";
                    public const String ABSENT_NAMES = "absentnames";
                    public const String RECUSED_NAMES = "recusednames";
                    public const String OFFDAIS_NAMES = "offdaisnames";
                }
            }
        }
    }
}
