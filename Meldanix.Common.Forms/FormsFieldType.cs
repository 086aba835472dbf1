namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The kind of a form field row (the uffield row's fieldtype column).
    /// </summary>
    public enum FormsFieldType
    {
        Data = 0,
        Repeater = 1,
        Signature = 2,
        AutoIncrementing = 3,
        DocumentAttachment = 4,
        Calculated = 5,
        NestedTable = 6
    }
}
