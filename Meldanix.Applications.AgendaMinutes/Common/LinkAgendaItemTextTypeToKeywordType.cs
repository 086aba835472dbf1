using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class LinkAgendaItemTextTypeToKeywordType {
        public int KeywordTypeId { get; set; }
        public object BackingElement { get; set; }
        public long AgendaItemTypeId { get; set; }
    }
}
