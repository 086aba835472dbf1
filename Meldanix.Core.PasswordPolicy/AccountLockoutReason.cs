namespace Meldanix.Core.PasswordPolicy;

/// <summary>
/// Reason an account was locked out.
/// </summary>
public enum AccountLockoutReason : long
{
    /// <summary>
    /// None and Manual share zero, so a stored zero cannot tell them apart.
    /// </summary>
    ACCTLOCKOUT_NONE = 0L,
    ACCTLOCKOUT_MANUAL = 0L,
    ACCTLOCKOUT_TOO_MANY_FAILED_LOGIN = 1L,
    ACCTLOCKOUT_SYSTEM_LOCKOUT = 2L,
    ACCTLOCKOUT_SECURITY_QUESTION_FAIL = 3L,
    ACCTLOCKOUT_IDLE_ACCOUNT = 4L,
    ACCTLOCKOUT_EXPIRED_ACCOUNT = 5L,
}
