using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingBodyToMemberCollection {
        public LinkMeetingBodyToMemberCollection() { }
        public LinkMeetingBodyToMemberCollection(object arg1) { }
        public object OrderBy(Delegate arg1) { throw new NotImplementedException(); }
        public object Select(Delegate arg1) { throw new NotImplementedException(); }
    }
}
