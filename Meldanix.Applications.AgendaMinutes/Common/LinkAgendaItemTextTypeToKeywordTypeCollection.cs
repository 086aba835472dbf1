using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class LinkAgendaItemTextTypeToKeywordTypeCollection : AmModelListBase<LinkAgendaItemTextTypeToKeywordType> {
        public LinkAgendaItemTextTypeToKeywordTypeCollection() { }
        public LinkAgendaItemTextTypeToKeywordTypeCollection(IEnumerable<LinkAgendaItemTextTypeToKeywordType> collection) : base(collection) { }
        /// <summary>The mappings of the given rows; no rows (null) give an empty list.</summary>
        public LinkAgendaItemTextTypeToKeywordTypeCollection(ElementList elements) : base(elements ?? new ElementList()) { }

        /// <summary>The table the mappings are stored in.</summary>
        public string TableName {
            get { return new LinkAgendaItemTextTypeToKeywordType().TableName; }
        }
    }
}
