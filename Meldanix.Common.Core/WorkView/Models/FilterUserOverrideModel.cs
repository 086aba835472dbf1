using System;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// Model form of a user's override of one filter column (IFilterUserOverride.ToModel).
    /// </summary>
    public class FilterUserOverrideModel : IFilterUserOverrideModel {
        public long ColumnWidth { get; set; }
        public long FilterViewAttributeID { get; set; }
        public Meldanix.WorkView.FilterViewAttributeFlags Flags { get; set; }
        public long GroupNum { get; set; }
        public long SequenceNum { get; set; }
        public long SortNum { get; set; }
        public bool Visible { get; set; }

        public static object CreateFromElementList(object arg1) { throw new NotImplementedException(); }
        public static object CreateElementList(object arg1) { throw new NotImplementedException(); }
    }
}
