namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The value of a small numeric (up to 9 digits) form field.
    /// </summary>
    public class SmallNumericFieldValue : FieldValue
    {
        public SmallNumericFieldValue()
            : base(FieldDataType.Numeric9)
        {
        }
    }
}
