/*
 * Holds an agenda or minutes item, or a section, with its stored IDs, tree links, state flags and
 * child collections. The two-argument constructor chains to the one-argument constructor, so a
 * section keeps both its hidden item's ID and its section ID and is flagged IsSection. SetId
 * stores the ID and clears IsNew. Clean clears only IsAltered. The Has methods test child lists or
 * references. Fields, Attachments, Motions, Sponsors, MemberSpeakers and Minutes start as empty
 * lists. RollCall, EventPoint and PublicSpeakers start as null.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Applications.Minutes.Common {
    public class Item {
        /// <summary>An item loaded from its stored row.</summary>
        public Item(long id) {
            ID = id;
        }

        /// <summary>A section loaded from its stored rows: its hidden item and its section.</summary>
        public Item(long id, long sectionId) : this(id) {
            // These run after the chained constructor has stored the ID, so a section has both IDs
            // and IsSection is true.
            SectionID = sectionId;
            IsSection = true;
        }
        public long OutlineID { get; set; }
        public long ParentSectionID { get; set; }
        public long SectionID { get; set; }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            // Only this item's flag changes; child objects such as motions or minutes keep their
            // own IsAltered.
            IsAltered = false;
        }
        public bool HasField() {
            // Fields starts as an empty list, so this returns false until a field is added;
            // setting Fields to null makes it throw.
            return Fields.Count > 0;
        }
        public List<ItemField> Fields { get; set; } = new List<ItemField>();
        public long ID { get; set; }
        public bool HasAttachment() {
            return Attachments.Count > 0;
        }
        public List<ItemAttachment> Attachments { get; set; } = new List<ItemAttachment>();
        public bool IsDeleted { get; set; }
        public bool IsSection { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        public long OriginalParentSectionID { get; set; }
        public long Sequence { get; set; }
        public string Number { get; set; }
        public string ShortTitle { get; set; }
        public long TypeID { get; set; }
        /// <summary>True once the item has an event time: it has been taken up in the meeting.</summary>
        public bool IsActivated() {
            // EventTime defaults to DateTime.MinValue, so an item whose time was never set counts
            // as not activated; any other value counts as activated.
            return EventTime != DateTime.MinValue;
        }
        public DateTime EventTime { get; set; }
        /// <summary>
        /// No constructor creates an event point, so this is false until one is assigned.
        /// </summary>
        public bool HasEventPoint() {
            return EventPoint != null;
        }
        public ItemFormInstance ItemFormInstance { get; set; }
        public MediaEventPoint EventPoint { get; set; }
        public object ObjectDetail { get; set; }
        public long NewParentId { get; set; }
        public object NewSequence { get; set; }
        public Item Copy(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public long UnityFormDocumentId { get; set; }
        public bool IsBackedByUnityForm { get; set; }
        public long ParentID { get; set; }
        public long Flags { get; set; }
        /// <summary>Gives the section the ID of its stored section row.</summary>
        public void SetSectionId(long sectionId) {
            // Only SectionID changes; IsSection, ID and IsNew stay as they are.
            SectionID = sectionId;
        }
        public long ClosedSession { get; set; }
        /// <summary>True when the item is taken up in closed session.</summary>
        public bool IsClosedSession {
            // Any nonzero value counts, negative values included; only 0 means an open session.
            get { return ClosedSession != 0; }
        }
        public long EFormID { get; set; }
        public long MeetingTypeID { get; set; }
        public long Status { get; set; }
        public long Submitter { get; set; }
        public long TargetMeetingID { get; set; }
        public long UserGroupID { get; set; }
        public long CopySourceId { get; set; }
        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            // Neither constructor sets IsNew, so a newly built Item already reads as not new
            // before this runs.
            IsNew = false;
        }
        public bool HasPublicSpeakers { get; set; }
        public PublicItemSpeakers PublicSpeakers { get; set; }
        public bool HasRollCall() {
            // No constructor creates a roll call, so this is false until one is assigned.
            return RollCall != null;
        }
        public RollCall RollCall { get; set; }
        public bool HasMotion() {
            // Motions starts empty, so this is false until a motion is added.
            return Motions.Count > 0;
        }
        public Motions Motions { get; set; } = new Motions();
        public bool HasSponsor() {
            return Sponsors.Count > 0;
        }
        public ItemSponsors Sponsors { get; set; } = new ItemSponsors();
        public bool HasMemberSpeakers { get; set; }
        public MemberItemSpeakers MemberSpeakers { get; set; } = new MemberItemSpeakers();
        public long MemberID { get; set; }
        public Minutes Minutes { get; set; } = new Minutes();
        public long RollCallID { get; set; }
        public long RoleID { get; set; }
        public int AttendanceTypeID { get; set; }
        public string LongTitle { get; set; }
    }
}
