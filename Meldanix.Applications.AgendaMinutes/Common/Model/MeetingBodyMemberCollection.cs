using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingBodyMemberCollection : AmModelListBase<MeetingBodyMember> {
        public MeetingBodyMemberCollection() { }
        public MeetingBodyMemberCollection(IEnumerable<MeetingBodyMember> collection) : base(collection) { }
        public MeetingBodyMemberCollection(ElementList elements) : base(elements) { }

        /// <summary>
        /// The meeting body entity's forms; every caller passes false, and the list has no
        /// setting that the flag would switch.
        /// </summary>
        public MeetingBodyMemberCollection(bool flag) { }
        public MeetingBodyMemberCollection(IEnumerable<MeetingBodyMember> collection, bool flag) : base(collection) { }
    }
}
