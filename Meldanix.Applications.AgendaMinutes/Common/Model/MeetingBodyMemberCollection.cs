using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingBodyMemberCollection {
        public MeetingBodyMemberCollection(object arg1) { }
        public MeetingBodyMemberCollection(object arg1, bool arg2) { }
        public void Add(object arg1) { throw new NotImplementedException(); }
        public object BackingElementList { get; set; }
    }
}
