using System;

namespace Meldanix.Common.Core.WorkView {
    public class FilterObjectModelBase {
        public object ColumnValue { get; set; }
        public object CompositeKey { get; set; }
        public void Add(object arg1) { throw new NotImplementedException(); }
        public long TypesByFilterViewAttributeID { get; set; }
        /// <summary>
        /// The object models of one filter page, in result order.
        /// </summary>
        public class FilterObjectModelBaseList : System.Collections.Generic.List<FilterObjectModelBase> {
        }
    }
}
