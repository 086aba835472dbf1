using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingBodyMember : AmModelBase {
        public override string TableName {
            get { return "amcontactinfo"; }
        }

        public long RoleId { get; set; }
        public long SequenceNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string Title { get; set; }
    }
}
