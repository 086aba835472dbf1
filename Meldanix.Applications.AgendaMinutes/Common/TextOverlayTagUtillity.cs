using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class TextOverlayTagUtillity {
        public static object MeetingNameTag { get; set; }
        public static object MeetingDateTag { get; set; }
        public static object MeetingTimeTag { get; set; }
        public static object MeetingLocationTag { get; set; }
        public static object MeetingTypeNameTag { get; set; }
        public static object SectionNameTag { get; set; }
        public static object SectionTextTag { get; set; }
        public static object SectionFieldTagRegString { get; set; }
        public static object GetSectionFieldIdFromTag(object arg1) { throw new NotImplementedException(); }
        public static object ItemNameTag { get; set; }
        public static object ItemShortTitleTag { get; set; }
        public static object ItemTypeNameTag { get; set; }
        public static object ItemNumberTag { get; set; }
        public static object ItemFieldTagRegString { get; set; }
        public static object GetItemFieldIdFromTag(object arg1) { throw new NotImplementedException(); }
        public static object UnityFormFieldRegString { get; set; }
        public static object GetUnityFormFieldIdFromTag(object arg1) { throw new NotImplementedException(); }
        public static object ItemPageTag { get; set; }
        public static object ItemTotalPagesTag { get; set; }
        public static object RunningPageTag { get; set; }
        public static object PacketTotalPagesTag { get; set; }
        public static object DateDocumentGeneratedTag { get; set; }
    }
}
