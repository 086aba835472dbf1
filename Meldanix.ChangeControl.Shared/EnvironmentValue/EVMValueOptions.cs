/*
 * Option values are distinct bits (1 and 2), so combining both gives 3.
 */
namespace Meldanix.ChangeControl.Shared.EnvironmentValue {
    public enum EVMValueOptions {
        UseProduction = 1 << 0,
        UseEncryption = 1 << 1
    }
}
