using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkMeetingFieldToKeywordTypeCollection : AmModelListBase<LinkMeetingFieldToKeywordType> {
        public LinkMeetingFieldToKeywordTypeCollection() { }
        public LinkMeetingFieldToKeywordTypeCollection(IEnumerable<LinkMeetingFieldToKeywordType> collection) : base(collection) { }
        public LinkMeetingFieldToKeywordTypeCollection(ElementList elements) : base(elements) { }

        /// <summary>
        /// The mappings of the given rows. With includeUnmapped false, rows with no keyword type
        /// (0 or less) are left out.
        /// </summary>
        public LinkMeetingFieldToKeywordTypeCollection(ElementList elements, bool includeUnmapped) : base(elements) {
            if (!includeUnmapped) {
                RemoveAll(link => link.KeywordTypeId <= 0);
            }
        }
    }
}
