/*
 * Lists the meeting-to-item outline links; it can start empty, copy existing links, or be built by
 * the base list from element rows.
 */
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class LinkMeetingToAgendaItemCollection : AmModelListBase<LinkMeetingToAgendaItem> {
        public LinkMeetingToAgendaItemCollection() { }
        public LinkMeetingToAgendaItemCollection(IEnumerable<LinkMeetingToAgendaItem> collection) : base(collection) { }
        public LinkMeetingToAgendaItemCollection(ElementList elements) : base(elements) { }
    }
}
