namespace Meldanix.Common.Forms
{
    /// <summary>The value of one field in one item of a repeater.</summary>
    public class RepeaterFieldValue
    {
        /// <summary>The repeater's field that the value belongs to.</summary>
        public DataFormField Field { get; set; }

        /// <summary>The field's value in this item; null when the item holds none.</summary>
        public FieldValue Value { get; set; }
    }
}
