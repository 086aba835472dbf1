using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaOutlineTempSectionCollection : List<AgendaOutlineTempSection> {
        public AgendaOutlineTempSectionCollection() { }
        public AgendaOutlineTempSectionCollection(IEnumerable<AgendaOutlineTempSection> collection) : base(collection) { }
        public object BackingElementList { get; set; }
    }
}
