namespace Meldanix.WorkView.Extensions
{
    /// <summary>
    /// Helpers on WorkView attribute definitions.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// True for the attribute type whose values are stored encrypted.
        /// </summary>
        public static bool IsEncrypted(this AttributeType type)
        {
            return type == AttributeType.EncryptedAlphanumeric;
        }

        /// <summary>
        /// True for the attribute types that hold a number: the integers, currency, float and
        /// decimal.
        /// </summary>
        public static bool IsNumericType(this AttributeType type)
        {
            switch (type)
            {
                case AttributeType.ShortInt:
                case AttributeType.LargeInt:
                case AttributeType.Currency:
                case AttributeType.Float:
                case AttributeType.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for the attribute types that hold text: alphanumeric, text, formatted text and
        /// encrypted alphanumeric.
        /// </summary>
        public static bool IsStringType(this AttributeType type)
        {
            switch (type)
            {
                case AttributeType.Char:
                case AttributeType.Text:
                case AttributeType.FormattedText:
                case AttributeType.EncryptedAlphanumeric:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for an alphanumeric longer than 256 characters, whose text is kept out of the row
        /// in the separate text table.
        /// </summary>
        public static bool IsLongTextAttribute(AttributeType type, long dataLen)
        {
            return type == AttributeType.Char && dataLen > 256;
        }
    }
}
