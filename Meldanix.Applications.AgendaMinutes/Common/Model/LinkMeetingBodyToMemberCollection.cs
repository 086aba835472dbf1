using System;
using System.Collections.Generic;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingBodyToMemberCollection : List<LinkMeetingBodyToMember> {
        public LinkMeetingBodyToMemberCollection() { }
        public LinkMeetingBodyToMemberCollection(IEnumerable<LinkMeetingBodyToMember> collection) : base(collection) { }
    }
}
