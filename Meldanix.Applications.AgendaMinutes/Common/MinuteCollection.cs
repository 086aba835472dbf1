using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class MinuteCollection : List<Minute> {
        public MinuteCollection() { }
        public MinuteCollection(IEnumerable<Minute> collection) : base(collection) { }
    }
}
