namespace Meldanix.Core.PasswordPolicy;

/// <summary>
/// Kind of a password policy.
/// </summary>
public enum PolicyType : long
{
    /// <summary>
    /// Starts at 1, so zero is no valid policy type.
    /// </summary>
    PSWDPOLICY_STANDARD = 1L,
    PSWDPOLICY_LEGACY = 2L,
    PSWDPOLICY_PIN = 3L,
    POLICY_DATAACCESS = 4,
    POLICY_DATAACCESS_NDA = 5,
}
