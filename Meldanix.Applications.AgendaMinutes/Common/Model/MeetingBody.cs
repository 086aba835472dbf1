using System;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingBody : AmModelBase {
        public override string TableName {
            get { return "amorganization"; }
        }

        public bool AreAppliedToFutureMeetings { get; set; }

        /// <summary>
        /// The members assigned to the body, as the entity hands them out on load
        /// ("AssignedMembers") and the client sends them back.
        /// </summary>
        public MeetingBodyMemberCollection SelectedMembers {
            get { return new MeetingBodyMemberCollection(BackingElement.GetRequestProperty("AssignedMembers", new ElementList())); }
        }
    }
}
