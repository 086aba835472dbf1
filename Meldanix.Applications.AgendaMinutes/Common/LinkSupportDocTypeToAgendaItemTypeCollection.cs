/*
 * Lists an item type's supporting document type links, starting empty, from existing links, or
 * from element rows handed to the base list.
 */
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class LinkSupportDocTypeToAgendaItemTypeCollection : AmModelListBase<LinkSupportDocTypeToAgendaItemType> {
        public LinkSupportDocTypeToAgendaItemTypeCollection() { }
        public LinkSupportDocTypeToAgendaItemTypeCollection(IEnumerable<LinkSupportDocTypeToAgendaItemType> collection) : base(collection) { }
        public LinkSupportDocTypeToAgendaItemTypeCollection(ElementList elements) : base(elements) { }
    }
}
