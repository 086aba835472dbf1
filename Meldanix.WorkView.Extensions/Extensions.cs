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
        public static bool IsEncrypted(AttributeType type)
        {
            return type == AttributeType.EncryptedAlphanumeric;
        }
    }
}
