/*
 * A list of AgendaText entries, starting empty, from existing entries, or from element rows given
 * to the base list.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemFieldCollection : AmModelListBase<AgendaText> {
        public AgendaItemFieldCollection() { }
        public AgendaItemFieldCollection(IEnumerable<AgendaText> collection) : base(collection) { }
        public AgendaItemFieldCollection(ElementList elements) : base(elements) { }
    }
}
