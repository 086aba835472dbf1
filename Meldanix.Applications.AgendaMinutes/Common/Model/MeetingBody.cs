using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingBody : AmModelBase {
        public override string TableName {
            get { return "amorganization"; }
        }

        public bool AreAppliedToFutureMeetings { get; set; }
    }
}
