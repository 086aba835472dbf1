/*
 * Enum whose only member, None, has value 0.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum ConnectStringEncryptionType {
        None = 0,
    }
}
