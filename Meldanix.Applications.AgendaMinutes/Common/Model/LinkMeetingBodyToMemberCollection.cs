/*
 * Holds meeting-body membership links, created empty, from existing links, or from an element list
 * where each row backs one new link.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingBodyToMemberCollection : AmModelListBase<LinkMeetingBodyToMember> {
        public LinkMeetingBodyToMemberCollection() { }
        public LinkMeetingBodyToMemberCollection(IEnumerable<LinkMeetingBodyToMember> collection) : base(collection) { }
        public LinkMeetingBodyToMemberCollection(ElementList elements) : base(elements) { }
    }
}
