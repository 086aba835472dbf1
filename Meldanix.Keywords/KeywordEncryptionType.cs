/*
 * Names the encryption settings of a keyword type. Illegal is -1, and the numbers skip 3.
 */
namespace Meldanix.Keywords
{
    public enum KeywordEncryptionType : long
    {
        Illegal = -1L,

        Legacy = 0L,

        AES128CBC = 1L,

        AES256CBC = 2L,

        AES128CBCUTF16 = 4L,

        AES256CBCUTF16 = 5L,
        NotEncrypted = 6,
    }
}
