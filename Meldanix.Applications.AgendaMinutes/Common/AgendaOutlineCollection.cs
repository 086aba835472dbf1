using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaOutlineCollection : List<AgendaOutline> {
        public AgendaOutlineCollection() { }
        public AgendaOutlineCollection(IEnumerable<AgendaOutline> collection) : base(collection) { }
    }
}
