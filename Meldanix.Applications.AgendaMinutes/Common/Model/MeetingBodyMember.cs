using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingBodyMember : AmModelBase {
        public override string TableName {
            get { return "amcontactinfo"; }
        }

    }
}
