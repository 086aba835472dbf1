using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class RollCallCollection {
        public RollCallCollection(object arg1) { }
    }
}
