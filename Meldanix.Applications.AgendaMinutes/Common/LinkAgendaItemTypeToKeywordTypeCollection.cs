using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class LinkAgendaItemTypeToKeywordTypeCollection {
        public LinkAgendaItemTypeToKeywordTypeCollection(object arg1) { }
        public string TableName { get; set; }
    }
}
