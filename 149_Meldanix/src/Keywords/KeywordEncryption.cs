namespace Meldanix.Keywords
{
    /// <summary>
    /// Uppercase is a separate mode from Normal encryption.
    /// </summary>
    public enum KeywordEncryption : long
    {
        None = 0,

        Normal = 1L,

        Uppercase = 2L,
        CaseInsensitive = Uppercase,
        CaseSensitive = Normal,
        OnBaseEncrypted = Normal,
        PreEncrypted = 3,
    }
}
