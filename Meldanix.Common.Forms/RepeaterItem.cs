using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    /// <summary>One item (row) of a repeater, with the values of the repeater's fields.</summary>
    public class RepeaterItem
    {
        public RepeaterItem(RepeaterFormField repeater, int index, string key, IList<RepeaterFieldValue> values)
        {
            Repeater = repeater;
            Index = index;
            Key = key;
            Values = values ?? new List<RepeaterFieldValue>();
        }

        /// <summary>The repeater the item belongs to.</summary>
        public RepeaterFormField Repeater { get; }

        /// <summary>The item's position in the repeater; -1 when it is not known.</summary>
        public int Index { get; }

        /// <summary>What ties the item to its stored row, such as a keyword record's ID.</summary>
        public string Key { get; }

        public IList<RepeaterFieldValue> Values { get; }

        /// <summary>The row's ID in the repeater (the batch indexing's RowID): its position.</summary>
        public long ID => Index;

        /// <summary>The number of the row's stored record (its key); empty or 0 for a new row.</summary>
        public string RecordNum => Key;

        /// <summary>True when the row was removed; the batch indexing then sends it with no keywords.</summary>
        public bool Deleted { get; set; }

        /// <summary>A new item with the given values; it has no stored record yet.</summary>
        public static RepeaterItem CreateAddedItem(RepeaterFormField repeater, long id, IList<RepeaterFieldValue> values)
        {
            return new RepeaterItem(repeater, (int)id, string.Empty, values);
        }

        /// <summary>A marker that removes the stored item with the given ID and record number.</summary>
        public static RepeaterItem CreateDeletedItem(RepeaterFormField repeater, long id, string recordNum)
        {
            return new RepeaterItem(repeater, (int)id, recordNum, null) { Deleted = true };
        }

        /// <summary>The value of the field in this item; false when the item holds none.</summary>
        public bool TryGetFieldValue(FormField field, out FieldValue value)
        {
            RepeaterFieldValue fieldValue;
            value = field != null && TryGetRepeaterFieldValue(field.ID, out fieldValue) ? fieldValue.Value : null;
            return value != null;
        }

        /// <summary>Finds the value of the field with the given ID (field key) in this item.</summary>
        public bool TryGetRepeaterFieldValue(string fieldId, out RepeaterFieldValue value)
        {
            foreach (RepeaterFieldValue candidate in Values)
            {
                if (candidate.Field != null && candidate.Field.ID == fieldId)
                {
                    value = candidate;
                    return true;
                }
            }

            value = null;
            return false;
        }
    }
}
