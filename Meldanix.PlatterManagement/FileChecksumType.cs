/*
 * Checksum algorithm codes stored as 64-bit values, with Invalid at -1.
 */
namespace Meldanix.PlatterManagement
{
    public enum FileChecksumType : long
    {
        Invalid = -1,
        SHA1 = 0,
        MD5 = 1,
        SHA256 = 2,
        SHA384 = 3,
        SHA512 = 4,
        OBSHA = 5
    };
}
