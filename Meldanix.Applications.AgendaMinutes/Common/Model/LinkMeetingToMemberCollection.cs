/*
 * Holds a meeting's member seats: empty, from given seats, or one seat per element-list row, which
 * becomes that seat's backing element.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingToMemberCollection : AmModelListBase<LinkMeetingToMember> {
        public LinkMeetingToMemberCollection() { }
        public LinkMeetingToMemberCollection(IEnumerable<LinkMeetingToMember> collection) : base(collection) { }
        public LinkMeetingToMemberCollection(ElementList elements) : base(elements) { }
    }
}
