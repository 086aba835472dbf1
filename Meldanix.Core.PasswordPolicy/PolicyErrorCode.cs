namespace Meldanix.Core.PasswordPolicy;

/// <summary>
/// Reason a password was rejected by a policy.
/// </summary>
public enum PolicyErrorCode : long
{
    /// <summary>
    /// Values are stored as long, so existing numbers must not change. Codes run from 0, so zero is
    /// itself an error code, TOOSHORT.
    /// </summary>
    TOOSHORT = 0L,
    TOOLONG = 1L,
    ALPHANUMERIC = 2L,
    REPEATCHARACTERS = 3L,
    SAMENAME = 4L,
    RECENTLYUSED = 5L,
    COMPOSITION = 6L,
    CHANGETOOFREQ = 7L,
    NORIGHTS = 8L,
    EXPIRED = 9L,
    QUOTARULES = 10L,
    ACCOUNTLOCKOUT = 11L,
    ACCOUNTLOCKED = 12L,
    ACCOUNTDELETED = 13L,
    SYSTEMLOCKOUT = 14L,
    SUBSTRINGTOOLONG = 15L,
    INVALIDPASSWORD = 16L,
}
