namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A repeater laid out as a table, whose rows may each hold a table of their own.
    /// </summary>
    public class NestedTableFormField : RepeaterFormField
    {
        /// <summary>The table nested in each row of this one; null when there is none.</summary>
        public NestedTableFormField ChildNestedTable { get; set; }
    }
}
