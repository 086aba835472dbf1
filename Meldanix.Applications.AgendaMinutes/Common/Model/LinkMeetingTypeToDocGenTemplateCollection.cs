/*
 * List of meeting type to document generation template links, built empty, from given links, or
 * one link per element-list row that backs it.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingTypeToDocGenTemplateCollection : AmModelListBase<LinkMeetingTypeToDocGenTemplate> {
        public LinkMeetingTypeToDocGenTemplateCollection() { }
        public LinkMeetingTypeToDocGenTemplateCollection(IEnumerable<LinkMeetingTypeToDocGenTemplate> collection) : base(collection) { }
        public LinkMeetingTypeToDocGenTemplateCollection(ElementList elements) : base(elements) { }
    }
}
