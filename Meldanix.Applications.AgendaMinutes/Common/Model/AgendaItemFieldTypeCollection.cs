using System;
using System.Collections.Generic;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemFieldTypeCollection : List<AgendaItemFieldType> {
        public AgendaItemFieldTypeCollection() { }
        public AgendaItemFieldTypeCollection(IEnumerable<AgendaItemFieldType> collection) : base(collection) { }
        public object BackingElementList { get; set; }
    }
}
