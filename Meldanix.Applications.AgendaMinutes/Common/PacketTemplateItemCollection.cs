using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class PacketTemplateItemCollection {
        public PacketTemplateItemCollection(object arg1) { }
    }
}
