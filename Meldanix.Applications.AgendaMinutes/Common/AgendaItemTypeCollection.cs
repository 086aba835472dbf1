using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaItemTypeCollection : List<AgendaItemType> {
        public AgendaItemTypeCollection() { }
        public AgendaItemTypeCollection(IEnumerable<AgendaItemType> collection) : base(collection) { }
    }
}
