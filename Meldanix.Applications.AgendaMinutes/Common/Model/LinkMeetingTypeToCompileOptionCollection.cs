/*
 * List of meeting-type compile option links; the element-list constructor wraps each row, so any
 * amcompilenum.* columns in the rows stay readable through the link's option properties.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingTypeToCompileOptionCollection : AmModelListBase<LinkMeetingTypeToCompileOption> {
        public LinkMeetingTypeToCompileOptionCollection() { }
        public LinkMeetingTypeToCompileOptionCollection(IEnumerable<LinkMeetingTypeToCompileOption> collection) : base(collection) { }
        public LinkMeetingTypeToCompileOptionCollection(ElementList elements) : base(elements) { }
    }
}
