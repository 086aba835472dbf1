namespace Meldanix.WorkView
{
    public enum DatabaseEncodingOption
    {
        /// <summary>
        /// Numbering starts at 1, so a zero value is no named encoding.
        /// </summary>
        UTF8 = 1,
        Base64 = 2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Base64Encoding = 3,
        Default = 4,
        None = 5,
        Unicode = 6,
        ustor_encoded = 7,
    }
}
