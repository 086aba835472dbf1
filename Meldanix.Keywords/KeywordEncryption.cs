/*
 * Names how keyword values are encrypted. The last four members are aliases that reuse the values
 * of None, Normal and Uppercase.
 */
namespace Meldanix.Keywords
{
    public enum KeywordEncryption : long
    {
        None = 0,

        Normal = 1L,

        Uppercase = 2L,
        PreEncrypted = 3,
        CaseInsensitive = Uppercase,
        CaseSensitive = Normal,
        OnBaseEncrypted = Normal,
        Clear = None,
    }
}
