using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    /// <summary>The rows of one nested table in a form instance.</summary>
    public class NestedTableInstance
    {
        public NestedTableInstance()
        {
        }

        public NestedTableInstance(NestedTableFormField nestedTableField)
        {
            NestedTableField = nestedTableField;
        }

        /// <summary>The table's field in the form template.</summary>
        public NestedTableFormField NestedTableField { get; }

        /// <summary>The table's rows, and delete markers for stored rows that were removed.</summary>
        public List<NestedTableItemInstance> Items { get; } = new List<NestedTableItemInstance>();

        /// <summary>The ID the next new row takes; callers step it on as they add rows.</summary>
        public long ItemIDCounter { get; set; }
    }
}
