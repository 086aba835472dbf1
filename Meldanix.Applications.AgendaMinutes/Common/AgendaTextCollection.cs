/*
 * An AmModelListBase list of AgendaText models, made empty, from a sequence, or from an
 * ElementList.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaTextCollection : AmModelListBase<AgendaText> {
        public AgendaTextCollection() { }
        public AgendaTextCollection(IEnumerable<AgendaText> collection) : base(collection) { }
        public AgendaTextCollection(ElementList elements) : base(elements) { }
    }
}
