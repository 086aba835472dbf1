using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaTextCollection : List<AgendaText> {
        public AgendaTextCollection() { }
        public AgendaTextCollection(IEnumerable<AgendaText> collection) : base(collection) { }
    }
}
