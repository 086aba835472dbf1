/*
 * A typed AmModelListBase list of AgendaItem models, built empty, from a sequence, or from an
 * ElementList.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaItemCollection : AmModelListBase<AgendaItem> {
        public AgendaItemCollection() { }
        public AgendaItemCollection(IEnumerable<AgendaItem> collection) : base(collection) { }
        public AgendaItemCollection(ElementList elements) : base(elements) { }
    }
}
