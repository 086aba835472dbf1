using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaItemCollection {
        public AgendaItemCollection() { }
        public AgendaItemCollection(object arg1) { }
        public void Add(object arg1) { throw new NotImplementedException(); }
    }
}
