using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class LinkAgendaItemTextTypeToKeywordTypeCollection {
        public LinkAgendaItemTextTypeToKeywordTypeCollection() { }
        public LinkAgendaItemTextTypeToKeywordTypeCollection(object arg1) { }
        public string TableName { get; set; }
    }
}
