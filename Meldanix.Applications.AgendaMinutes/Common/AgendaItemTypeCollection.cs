/*
 * An AmModelListBase list of AgendaItemType models; the three constructors start it empty, from a
 * sequence, or from an ElementList.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaItemTypeCollection : AmModelListBase<AgendaItemType> {
        public AgendaItemTypeCollection() { }
        public AgendaItemTypeCollection(IEnumerable<AgendaItemType> collection) : base(collection) { }
        public AgendaItemTypeCollection(ElementList elements) : base(elements) { }
    }
}
