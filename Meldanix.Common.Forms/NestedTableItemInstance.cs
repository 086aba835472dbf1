using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    /// <summary>One row of a nested table: its field values and its own subtable.</summary>
    public class NestedTableItemInstance
    {
        public NestedTableItemInstance(NestedTableFormField nestedTableField, long id, IList<RepeaterFieldValue> values, NestedTableInstance subTable)
        {
            NestedTableField = nestedTableField;
            ID = id;
            Values = values ?? new List<RepeaterFieldValue>();
            SubTable = subTable;
        }

        /// <summary>The table's field in the form template.</summary>
        public NestedTableFormField NestedTableField { get; }

        /// <summary>The row's ID in its table.</summary>
        public long ID { get; }

        public IList<RepeaterFieldValue> Values { get; }

        /// <summary>The row's child table; null when the row has none.</summary>
        public NestedTableInstance SubTable { get; set; }

        /// <summary>True for a marker that removes the stored row with the same ID.</summary>
        public bool Deleted { get; set; }

        /// <summary>A new row with the given values and child table.</summary>
        public static NestedTableItemInstance CreateAddedItem(NestedTableFormField nestedTableField, long id, IList<RepeaterFieldValue> values, NestedTableInstance subTable)
        {
            return new NestedTableItemInstance(nestedTableField, id, values, subTable);
        }

        /// <summary>A marker that removes the stored row with the given ID.</summary>
        public static NestedTableItemInstance CreateDeletedItem(NestedTableFormField nestedTableField, long id)
        {
            return new NestedTableItemInstance(nestedTableField, id, null, null) { Deleted = true };
        }

        /// <summary>The value of the field in this row; false when the row holds none.</summary>
        public bool TryGetFieldValue(FormField field, out FieldValue value)
        {
            value = null;
            if (field == null)
            {
                return false;
            }
            foreach (RepeaterFieldValue candidate in Values)
            {
                if (candidate.Field != null && candidate.Field.ID == field.ID)
                {
                    value = candidate.Value;
                    break;
                }
            }
            return value != null;
        }
    }
}
