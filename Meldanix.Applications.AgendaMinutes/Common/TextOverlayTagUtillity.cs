using System.Globalization;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>
    /// The tags that a text overlay of an agenda document may hold, each replaced by its value when
    /// the document is generated. Field tags name the field they stand for after a colon, e.g.
    /// "[ItemField:12]"; the RegString members find them in an overlay's text.
    /// </summary>
    public class TextOverlayTagUtillity {
        public const string MeetingNameTag = "[MeetingName]";
        public const string MeetingDateTag = "[MeetingDate]";
        public const string MeetingTimeTag = "[MeetingTime]";
        public const string MeetingLocationTag = "[MeetingLocation]";
        public const string MeetingTypeNameTag = "[MeetingTypeName]";
        public const string SectionNameTag = "[SectionName]";
        public const string SectionTextTag = "[SectionText]";
        public const string ItemNameTag = "[ItemName]";
        public const string ItemShortTitleTag = "[ItemShortTitle]";
        public const string ItemTypeNameTag = "[ItemTypeName]";
        public const string ItemNumberTag = "[ItemNumber]";
        public const string ItemPageTag = "[ItemPage]";
        public const string ItemTotalPagesTag = "[ItemTotalPages]";
        public const string RunningPageTag = "[RunningPage]";
        public const string PacketTotalPagesTag = "[PacketTotalPages]";
        public const string DateDocumentGeneratedTag = "[DateDocumentGenerated]";

        private const string SectionFieldTagName = "SectionField";
        private const string ItemFieldTagName = "ItemField";
        private const string UnityFormFieldTagName = "FormField";

        public const string SectionFieldTagRegString = @"\[" + SectionFieldTagName + @":\d+\]";
        public const string ItemFieldTagRegString = @"\[" + ItemFieldTagName + @":\d+\]";
        public const string UnityFormFieldRegString = @"\[" + UnityFormFieldTagName + @":[^\]]+\]";

        /// <summary>The section text type ID that a section field tag names.</summary>
        public static long GetSectionFieldIdFromTag(string tag) {
            return long.Parse(GetTagValue(tag), CultureInfo.InvariantCulture);
        }

        /// <summary>The item text type ID that an item field tag names.</summary>
        public static long GetItemFieldIdFromTag(string tag) {
            return long.Parse(GetTagValue(tag), CultureInfo.InvariantCulture);
        }

        /// <summary>The Unity form field ID that a form field tag names.</summary>
        public static string GetUnityFormFieldIdFromTag(string tag) {
            return GetTagValue(tag);
        }

        /// <summary>The part of a field tag between its colon and its closing bracket.</summary>
        private static string GetTagValue(string tag) {
            int start = tag.IndexOf(':') + 1;
            return tag.Substring(start, tag.LastIndexOf(']') - start);
        }
    }
}
