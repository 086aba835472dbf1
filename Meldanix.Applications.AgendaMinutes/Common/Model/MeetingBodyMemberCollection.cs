using System;
using System.Collections.Generic;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingBodyMemberCollection : List<MeetingBodyMember> {
        public MeetingBodyMemberCollection() { }
        public MeetingBodyMemberCollection(IEnumerable<MeetingBodyMember> collection) : base(collection) { }
        public object BackingElementList { get; set; }
    }
}
