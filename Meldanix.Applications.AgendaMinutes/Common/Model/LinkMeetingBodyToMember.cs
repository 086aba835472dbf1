using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingBodyToMember : AmModelBase {
        public override string TableName {
            get { return "amorganxmember"; }
        }

    }
}
