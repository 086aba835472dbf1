using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingBodyToMember : AmModelBase {
        public override string TableName {
            get { return "amorganxmember"; }
        }

        public long MemberId { get; set; }
        public long RoleId { get; set; }
        public long SequenceNumber { get; set; }
        public long RoleFlags { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string RoleName { get; set; }
        public string Title { get; set; }
    }
}
