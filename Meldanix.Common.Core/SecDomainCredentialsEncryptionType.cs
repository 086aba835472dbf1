/*
 * Credential encryption types; TriDES, unnumbered, is 0 and so the default.
 */
namespace Meldanix.Common.Core
{
    public enum SecDomainCredentialsEncryptionType
    {
        TriDES,
    }
}
