using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// A member's place in a meeting body (amorganxmember). The stored values are kept in the
    /// backing element under the link table's column names, so the row is saved by them; the
    /// member's names and title and the role's name and flags are read from the columns joined in
    /// through ammembernum and amrolenum.
    /// </summary>
    public class LinkMeetingBodyToMember : AmModelBase {
        public override string TableName {
            get { return "amorganxmember"; }
        }

        public long MeetingBodyId {
            get { return BackingElement.GetRequestProperty("amorgannum", 0L); }
            set { BackingElement.SetProperty("amorgannum", value); }
        }
        public long MemberId {
            get { return BackingElement.GetRequestProperty("ammembernum", 0L); }
            set { BackingElement.SetProperty("ammembernum", value); }
        }
        public long RoleId {
            get { return BackingElement.GetRequestProperty("amrolenum", 0L); }
            set { BackingElement.SetProperty("amrolenum", value); }
        }
        public long SequenceNumber {
            get { return BackingElement.GetRequestProperty("seqnum", 0L); }
            set { BackingElement.SetProperty("seqnum", value); }
        }
        public long RoleFlags {
            get { return BackingElement.GetRequestProperty("amrolenum.flags", 0L); }
            set { BackingElement.SetProperty("amrolenum.flags", value); }
        }
        public string FirstName {
            get { return BackingElement.GetRequestProperty("ammembernum.firstname", string.Empty); }
            set { BackingElement.SetProperty("ammembernum.firstname", value); }
        }
        public string LastName {
            get { return BackingElement.GetRequestProperty("ammembernum.lastname", string.Empty); }
            set { BackingElement.SetProperty("ammembernum.lastname", value); }
        }
        public string MiddleName {
            get { return BackingElement.GetRequestProperty("ammembernum.middlename", string.Empty); }
            set { BackingElement.SetProperty("ammembernum.middlename", value); }
        }
        public string RoleName {
            get { return BackingElement.GetRequestProperty("amrolenum.amrolename", string.Empty); }
            set { BackingElement.SetProperty("amrolenum.amrolename", value); }
        }
        public string Title {
            get { return BackingElement.GetRequestProperty("ammembernum.membertitle", string.Empty); }
            set { BackingElement.SetProperty("ammembernum.membertitle", value); }
        }
    }
}
