/*
 * A typed list of roll call item models, built empty, from existing items, or from element rows
 * through the base list.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class RollCallItemCollection : AmModelListBase<RollCallItem> {
        public RollCallItemCollection() { }
        public RollCallItemCollection(IEnumerable<RollCallItem> collection) : base(collection) { }
        public RollCallItemCollection(ElementList elements) : base(elements) { }
    }
}
