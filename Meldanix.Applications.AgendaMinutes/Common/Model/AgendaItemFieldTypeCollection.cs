/*
 * The field type list that AgendaItemType's AvailableFields and SelectedFields build from element
 * rows; it can also start empty or copy entries.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemFieldTypeCollection : AmModelListBase<AgendaItemFieldType> {
        public AgendaItemFieldTypeCollection() { }
        public AgendaItemFieldTypeCollection(IEnumerable<AgendaItemFieldType> collection) : base(collection) { }
        public AgendaItemFieldTypeCollection(ElementList elements) : base(elements) { }
    }
}
