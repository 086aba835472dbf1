/*
 * Lists an agenda item's event order entries; it starts empty, copies existing entries, or takes
 * element rows through the base list.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemEventOrderCollection : AmModelListBase<AgendaItemEventOrder> {
        public AgendaItemEventOrderCollection() { }
        public AgendaItemEventOrderCollection(IEnumerable<AgendaItemEventOrder> collection) : base(collection) { }
        public AgendaItemEventOrderCollection(ElementList elements) : base(elements) { }
    }
}
