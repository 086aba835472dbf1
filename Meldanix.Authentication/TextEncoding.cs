namespace Meldanix.Authentication
{
    /// <summary>
    /// Denotes the type of string encoding to use
    /// </summary>
    public enum TextEncoding
    {
        /// <summary>
        /// 7-bit ASCII encoding. 
        /// </summary>
        ASCII = 0,

        /// <summary>
        /// 16-bit Unicode encoding, uses 2 bytes per character.
        /// </summary>
        Unicode = 1,

        /// <summary>
        /// 7-bit Unicode transformation format (UTF-7).
        /// </summary>
        UTF7 = 2,

        /// <summary>
        /// 8-bit Unicode transformation format (UTF-8).
        /// </summary>
        UTF8 = 3,

        /// <summary>
        /// 32-bit Unicode encoding, uses 4 bytes per character.
        /// </summary>
        UTF32 = 4,

        /// <summary>
        /// Uses the default system encoding for the platform this is running on.
        /// </summary>
        System = 5
    }
}
