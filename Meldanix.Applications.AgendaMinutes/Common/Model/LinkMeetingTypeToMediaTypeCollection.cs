/*
 * Media type link list, built empty, from given links, or one link per element-list row, with the
 * row as its backing element.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingTypeToMediaTypeCollection : AmModelListBase<LinkMeetingTypeToMediaType> {
        public LinkMeetingTypeToMediaTypeCollection() { }
        public LinkMeetingTypeToMediaTypeCollection(IEnumerable<LinkMeetingTypeToMediaType> collection) : base(collection) { }
        public LinkMeetingTypeToMediaTypeCollection(ElementList elements) : base(elements) { }
    }
}
