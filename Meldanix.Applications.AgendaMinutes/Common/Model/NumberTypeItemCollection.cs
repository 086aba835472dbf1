/*
 * A list of NumberTypeItem entries, made empty, from a sequence of items, or from an ElementList.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class NumberTypeItemCollection : AmModelListBase<NumberTypeItem> {
        public NumberTypeItemCollection() { }
        public NumberTypeItemCollection(IEnumerable<NumberTypeItem> collection) : base(collection) { }
        public NumberTypeItemCollection(ElementList elements) : base(elements) { }
    }
}
