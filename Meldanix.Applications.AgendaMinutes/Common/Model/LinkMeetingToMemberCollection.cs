using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingToMemberCollection {
        public LinkMeetingToMemberCollection(object arg1) { }
        public object Find(object arg1) { throw new NotImplementedException(); }
    }
}
