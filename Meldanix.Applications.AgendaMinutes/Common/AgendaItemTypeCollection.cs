using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaItemTypeCollection {
        public AgendaItemTypeCollection(object arg1) { }
    }
}
