/*
 * List of item-type-to-field links: empty, copied from given links, or one link per element-list
 * row, with that row as the link's backing element.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkAgendaItemTypeToFieldsCollection : AmModelListBase<LinkAgendaItemTypeToFields> {
        public LinkAgendaItemTypeToFieldsCollection() { }
        public LinkAgendaItemTypeToFieldsCollection(IEnumerable<LinkAgendaItemTypeToFields> collection) : base(collection) { }
        public LinkAgendaItemTypeToFieldsCollection(ElementList elements) : base(elements) { }
    }
}
