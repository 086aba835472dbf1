using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class MinuteCollection {
        public MinuteCollection(object arg1) { }
    }
}
