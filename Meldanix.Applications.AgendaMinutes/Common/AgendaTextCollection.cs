using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaTextCollection {
        public AgendaTextCollection(object arg1) { }
    }
}
