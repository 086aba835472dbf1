/*
 * An enum with no members, so only its default value 0 exists.
 */
namespace Meldanix.Common.Core
{
    public enum PasswordHistoryEncryptionType
    {

    }
}
