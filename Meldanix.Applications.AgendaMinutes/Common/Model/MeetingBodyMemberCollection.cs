using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingBodyMemberCollection : AmModelListBase<MeetingBodyMember> {
        public MeetingBodyMemberCollection() { }
        public MeetingBodyMemberCollection(IEnumerable<MeetingBodyMember> collection) : base(collection) { }
        public MeetingBodyMemberCollection(ElementList elements) : base(elements) { }
    }
}
