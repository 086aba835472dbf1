/*
 * List of a meeting type's allowed agenda item type links, built empty, from given links, or one
 * link per element-list row backing it.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingTypeToAgendaItemTypeCollection : AmModelListBase<LinkMeetingTypeToAgendaItemType> {
        public LinkMeetingTypeToAgendaItemTypeCollection() { }
        public LinkMeetingTypeToAgendaItemTypeCollection(IEnumerable<LinkMeetingTypeToAgendaItemType> collection) : base(collection) { }
        public LinkMeetingTypeToAgendaItemTypeCollection(ElementList elements) : base(elements) { }
    }
}
