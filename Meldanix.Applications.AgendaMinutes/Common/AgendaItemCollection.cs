using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaItemCollection : List<AgendaItem> {
        public AgendaItemCollection() { }
        public AgendaItemCollection(IEnumerable<AgendaItem> collection) : base(collection) { }
    }
}
