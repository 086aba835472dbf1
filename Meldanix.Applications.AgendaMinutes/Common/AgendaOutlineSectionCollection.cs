using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaOutlineSectionCollection : List<AgendaOutlineSection> {
        public AgendaOutlineSectionCollection() { }
        public AgendaOutlineSectionCollection(IEnumerable<AgendaOutlineSection> collection) : base(collection) { }
    }
}
