using System;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// A member (an ammember row, read by "AM - Meeting Body Members"), its values kept in the
    /// backing element under the table's column names. Its place in a meeting body, the role and
    /// sequence number of the body's link, is kept there under the link's column names, so the
    /// assigned members carry it to the client and back.
    /// </summary>
    public class MeetingBodyMember : AmModelBase {
        public MeetingBodyMember() {
        }

        public MeetingBodyMember(Element element) {
            SetBackingElement(element);
        }

        public override string TableName {
            get { return "amcontactinfo"; }
        }

        protected override string IdColumn {
            get { return "ammembernum"; }
        }

        public long RoleId {
            get { return BackingElement.GetRequestProperty("amrolenum", 0L); }
            set { BackingElement.SetProperty("amrolenum", value); }
        }
        public long SequenceNumber {
            get { return BackingElement.GetRequestProperty("seqnum", 0L); }
            set { BackingElement.SetProperty("seqnum", value); }
        }
        public string RoleName {
            get { return BackingElement.GetRequestProperty("amrolenum.amrolename", string.Empty); }
            set { BackingElement.SetProperty("amrolenum.amrolename", value); }
        }
        public string FirstName {
            get { return BackingElement.GetRequestProperty("firstname", string.Empty); }
            set { BackingElement.SetProperty("firstname", value); }
        }
        public string LastName {
            get { return BackingElement.GetRequestProperty("lastname", string.Empty); }
            set { BackingElement.SetProperty("lastname", value); }
        }
        public string MiddleName {
            get { return BackingElement.GetRequestProperty("middlename", string.Empty); }
            set { BackingElement.SetProperty("middlename", value); }
        }
        public string Title {
            get { return BackingElement.GetRequestProperty("membertitle", string.Empty); }
            set { BackingElement.SetProperty("membertitle", value); }
        }
    }
}
