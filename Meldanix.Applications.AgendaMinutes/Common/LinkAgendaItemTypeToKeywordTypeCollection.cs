using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class LinkAgendaItemTypeToKeywordTypeCollection : AmModelListBase<LinkAgendaItemTypeToKeywordType> {
        public LinkAgendaItemTypeToKeywordTypeCollection() { }
        public LinkAgendaItemTypeToKeywordTypeCollection(IEnumerable<LinkAgendaItemTypeToKeywordType> collection) : base(collection) { }
        /// <summary>The mappings of the given rows; no rows (null) give an empty list.</summary>
        public LinkAgendaItemTypeToKeywordTypeCollection(ElementList elements) : base(elements ?? new ElementList()) { }

        /// <summary>The table the mappings are stored in.</summary>
        public string TableName {
            get { return new LinkAgendaItemTypeToKeywordType().TableName; }
        }
    }
}
