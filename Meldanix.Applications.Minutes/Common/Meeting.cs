using System;
using System.Collections.Generic;

namespace Meldanix.Applications.Minutes.Common {
    public class Meeting {
        public string Name { get; set; }
        public object Location { get; set; }
        public object Organizer { get; set; }
        public long MeetingTypeId { get; set; }
        public DateTime Time { get; set; }
        public long Id { get; set; }
        public long NextMeetingTypeId { get; set; }
        public long ID { get; set; }
        public object Media { get; set; }
        public object GetRootItems() { throw new NotImplementedException(); }
        public object Outline { get; set; }
        public IEnumerable<Item> GetChildrenForItem(object arg1) { throw new NotImplementedException(); }
        public long MeetingTypeID { get; set; }
        public object Flags { get; set; }
        public static object GetMeeting(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetItemTypesAssociatedWithMeetingType(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetAgendaSectionList(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object GetAgendaItemList(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object GetMeetingItemTitleOverrideText(object arg1, ref object arg2) { throw new NotImplementedException(); }
        public static object GetAgendaOutlineList(object arg1, object arg2) { throw new NotImplementedException(); }
        public long SeriesId { get; set; }
    }
}
