/*
 * A list of LinkMeetingTypeToPacketTemplate links, made empty, from an existing sequence or from
 * an ElementList; the last two constructors hand their input to AmModelListBase.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingTypeToPacketTemplateCollection : AmModelListBase<LinkMeetingTypeToPacketTemplate> {
        public LinkMeetingTypeToPacketTemplateCollection() { }
        public LinkMeetingTypeToPacketTemplateCollection(IEnumerable<LinkMeetingTypeToPacketTemplate> collection) : base(collection) { }
        public LinkMeetingTypeToPacketTemplateCollection(ElementList elements) : base(elements) { }
    }
}
