using System;

namespace Meldanix.Applications.Minutes.Common {
    public class Item {
        public Item(object arg1) { }
        public long OutlineID { get; set; }
        public long ParentSectionID { get; set; }
        public long SectionID { get; set; }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public bool HasField() { throw new NotImplementedException(); }
        public object Fields { get; set; }
        public long ID { get; set; }
        public bool HasAttachment() { throw new NotImplementedException(); }
        public object Attachments { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsSection { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        public long OriginalParentSectionID { get; set; }
        public object Sequence { get; set; }
        public object Number { get; set; }
        public string ShortTitle { get; set; }
        public long TypeID { get; set; }
        public bool IsActivated() { throw new NotImplementedException(); }
        public DateTime EventTime { get; set; }
        public bool HasEventPoint() { throw new NotImplementedException(); }
        public object ItemFormInstance { get; set; }
        public long EventPoint { get; set; }
        public object ObjectDetail { get; set; }
        public long NewParentId { get; set; }
        public object NewSequence { get; set; }
        public Item Copy(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public int UnityFormDocumentId { get; set; }
        public bool IsBackedByUnityForm { get; set; }
        public long ParentID { get; set; }
        public object Flags { get; set; }
        public void SetSectionId(object arg1) { throw new NotImplementedException(); }
        public object ClosedSession { get; set; }
        public long EFormID { get; set; }
        public long MeetingTypeID { get; set; }
        public object Status { get; set; }
        public object Submitter { get; set; }
        public long TargetMeetingID { get; set; }
        public long UserGroupID { get; set; }
        public long CopySourceId { get; set; }
        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }
        public bool HasPublicSpeakers { get; set; }
        public PublicItemSpeakers PublicSpeakers { get; set; }
        public bool HasRollCall() { throw new NotImplementedException(); }
        public object RollCall { get; set; }
        public bool HasMotion() { throw new NotImplementedException(); }
        public object Motions { get; set; }
        public bool HasSponsor() { throw new NotImplementedException(); }
        public object Sponsors { get; set; }
        public bool HasMemberSpeakers { get; set; }
        public object MemberSpeakers { get; set; }
        public long MemberID { get; set; }
        public object Minutes { get; set; }
        public long RollCallID { get; set; }
        public long RoleID { get; set; }
        public int AttendanceTypeID { get; set; }
        public string LongTitle { get; set; }
    }
}
