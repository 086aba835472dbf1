using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaOutlineCollection {
        public AgendaOutlineCollection(object arg1) { }
        public int Count { get; set; }
    }
}
