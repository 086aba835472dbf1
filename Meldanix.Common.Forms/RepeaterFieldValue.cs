namespace Meldanix.Common.Forms
{
    /// <summary>The value of one field in one item of a repeater.</summary>
    public class RepeaterFieldValue
    {
        /// <summary>The repeater's field that the value belongs to.</summary>
        public DataFormField Field { get; set; }

        /// <summary>The field's value in this item; null when the item holds none.</summary>
        public FieldValue Value { get; set; }

        /// <summary>
        /// The data object the value was read from (a copy of the keyword), kept when the adapter
        /// is asked to save its data objects; null otherwise.
        /// </summary>
        public object ValueDataObject { get; set; }
    }
}
