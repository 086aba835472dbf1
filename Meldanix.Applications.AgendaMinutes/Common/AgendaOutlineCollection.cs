/*
 * A typed list of AgendaOutline models over AmModelListBase, built empty, from a sequence, or from
 * an ElementList.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaOutlineCollection : AmModelListBase<AgendaOutline> {
        public AgendaOutlineCollection() { }
        public AgendaOutlineCollection(IEnumerable<AgendaOutline> collection) : base(collection) { }
        public AgendaOutlineCollection(ElementList elements) : base(elements) { }
    }
}
