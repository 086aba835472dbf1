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
        /// True for an alphanumeric longer than 256 characters, whose text is kept out of the row
        /// in the separate text table.
        /// </summary>
        public static bool IsLongTextAttribute(AttributeType type, long dataLen)
        {
            return type == AttributeType.Char && dataLen > 256;
        }
    }
}
