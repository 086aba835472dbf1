using System;
using System.Collections.Generic;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView {
    /// <summary>
    /// One result row of a filter: the object it stands for and its column values, each keyed by
    /// the display column's filter view attribute ID.
    /// </summary>
    public class FilterObjectModelBase {
        public long ObjectID { get; set; }
        public long DeleteID { get; set; }
        public long ClassID { get; set; }
        public string ObjectName { get; set; }
        /// <summary>
        /// The object's key when it has no numeric ID.
        /// </summary>
        public string CompositeKey { get; set; }
        public List<Tuple<long, object>> ColumnValue { get; set; }
        public Dictionary<long, AttributeType> TypesByFilterViewAttributeID { get; set; }
        /// <summary>
        /// The object models of one filter page, in result order.
        /// </summary>
        public class FilterObjectModelBaseList : System.Collections.Generic.List<FilterObjectModelBase> {
        }
    }
}
