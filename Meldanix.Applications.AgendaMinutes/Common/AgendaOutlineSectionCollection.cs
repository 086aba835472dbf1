using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaOutlineSectionCollection {
        public AgendaOutlineSectionCollection(object arg1) { }
    }
}
