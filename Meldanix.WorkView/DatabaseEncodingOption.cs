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
        // The names 120's configuration items give these values.
        deoBase64Encoded = Base64,
        // Names 120's configuration items use; no caller or data shows their numbers, so they take unused ones.
        Standard = 8,
        Compressed = 9,
        Always = 10,
        Base64Unicode = 11,
    }
}
