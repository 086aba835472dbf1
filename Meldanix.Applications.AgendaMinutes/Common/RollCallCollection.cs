using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class RollCallCollection : List<RollCall> {
        public RollCallCollection() { }
        public RollCallCollection(IEnumerable<RollCall> collection) : base(collection) { }
    }
}
