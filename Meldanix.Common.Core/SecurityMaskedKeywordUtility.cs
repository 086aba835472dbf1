namespace Meldanix.Common.Core
{
    /// <summary>
    /// Reads the security mask of a keyword type, as the disconnected core's keyword types keep it.
    /// </summary>
    public static class SecurityMaskedKeywordUtility
    {
        /// <summary>
        /// The character a security mask shows in place of a value's characters: its first
        /// character, or '\0' when the type has no security mask.
        /// </summary>
        public static char ExtractSecurityMaskCharacter(string securityMask)
        {
            return string.IsNullOrEmpty(securityMask) ? '\0' : securityMask[0];
        }
    }
}
