using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Applications.Minutes.Common {
    public class Meeting {
        public Meeting() {
        }

        /// <summary>A meeting loaded from its stored row.</summary>
        public Meeting(long id) {
            ID = id;
        }

        public long NextMeetingTypeID { get; set; }
        public MeetingState State { get; set; }
        /// <summary>True once the meeting has been run (it is completed).</summary>
        public bool HasBeenRun { get; set; }
        public MeetingVoteState Voting { get; set; }
        /// <summary>The items and sections of the meeting, each section followed by its subtree.</summary>
        public Items Items { get; } = new Items();
        public List<Attendee> Attendees { get; } = new List<Attendee>();
        public Speakers Speakers { get; } = new Speakers();
        public ItemTypes ItemTypes { get; } = new ItemTypes();
        public string Name { get; set; }
        public string Location { get; set; }
        public string Organizer { get; set; }
        public long MeetingTypeId { get; set; }
        public DateTime Time { get; set; }
        public long Id { get; set; }
        public long NextMeetingTypeId { get; set; }
        public long ID { get; set; }
        /// <summary>The meeting's media: its stream and the media publisher server.</summary>
        public IMeetingMedia Media { get; set; }
        public MeetingType Type { get; set; }
        /// <summary>The items at the top of the meeting: those under no other item.</summary>
        public IEnumerable<Item> GetRootItems() {
            return Items.Where(item => item.ParentID == 0);
        }
        public MeetingOutline Outline { get; set; }
        /// <summary>The items directly under the given item.</summary>
        public IEnumerable<Item> GetChildrenForItem(long itemId) {
            return Items.Where(item => item.ParentID == itemId);
        }
        public long MeetingTypeID { get; set; }
        public long Flags { get; set; }
        public static object GetMeeting(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetItemTypesAssociatedWithMeetingType(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetAgendaSectionList(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object GetAgendaItemList(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object GetMeetingItemTitleOverrideText(object arg1, ref object arg2) { throw new NotImplementedException(); }
        public static object GetAgendaOutlineList(object arg1, object arg2) { throw new NotImplementedException(); }
        public long SeriesId { get; set; }

        /// <summary>
        /// The meeting as XML: its data contract serialization, the form the JSON of the meeting
        /// takes too.
        /// </summary>
        public XmlDocument Serialize() {
            var document = new XmlDocument();
            using (XmlWriter writer = document.CreateNavigator().AppendChild()) {
                new DataContractSerializer(typeof(Meeting)).WriteObject(writer, this);
            }
            return document;
        }
    }
}
