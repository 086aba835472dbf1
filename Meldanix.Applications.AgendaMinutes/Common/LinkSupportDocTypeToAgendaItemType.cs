using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class LinkSupportDocTypeToAgendaItemType {
        public long AgendaItemTypeId { get; set; }
        public long SupportDocTypeId { get; set; }
    }
}
