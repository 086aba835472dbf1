/*
 * Holds one roll call entry: the member, role, attendance status and its ID, order in the list,
 * and the roll call it belongs to. IsNew, IsDeleted and IsAltered carry save state. Clean clears
 * only IsAltered, while SetAsSaved also clears IsNew. Setters never set IsAltered themselves.
 */
using System;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Applications.Minutes.Common {
    public class RollCallItem {
        /// <summary>
        /// Leaves IsNew false, so the entry counts as already stored.
        /// </summary>
        public RollCallItem() { }
        public RollCallItem(bool isNew) {
            IsNew = isNew;
        }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public long MemberID { get; set; }
        public long RoleID { get; set; }
        public AttendanceStatus AttendanceType { get; set; }
        public long Sequence { get; set; }
        public bool IsNew { get; set; }
        /// <summary>Marks the object as stored: no longer new, not altered since.</summary>
        public void SetAsSaved() {
            IsNew = false;
            IsAltered = false;
        }
        public bool IsDeleted { get; set; }
        public bool IsAltered { get; set; }
        public static object Add(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object DeleteList(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object AddList(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object UpdateList(object arg1, object arg2) { throw new NotImplementedException(); }
        /// <summary>
        /// AttendanceType and AttendanceTypeID are separate properties; setting one never changes
        /// the other.
        /// </summary>
        public long AttendanceTypeID { get; set; }
        public long RollCallID { get; set; }
    }
}
