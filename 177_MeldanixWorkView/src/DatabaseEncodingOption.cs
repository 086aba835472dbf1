namespace Meldanix.WorkView
{
    public enum DatabaseEncodingOption
    {
        /// <summary>
        /// Numbering starts at 1, so a zero value is no named encoding.
        /// </summary>
        UTF8 = 1,
        Base64 = 2
    }
}
