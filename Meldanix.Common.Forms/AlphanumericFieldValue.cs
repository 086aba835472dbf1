namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The value of an alphanumeric (text) form field.
    /// </summary>
    public class AlphanumericFieldValue : FieldValue
    {
        public AlphanumericFieldValue()
            : base(FieldDataType.AlphaNumeric)
        {
        }
    }
}
