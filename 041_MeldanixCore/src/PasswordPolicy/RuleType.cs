namespace Meldanix.Core.PasswordPolicy;

/// <summary>
/// Kind of a password policy rule.
/// </summary>
public enum RuleType : long
{
    /// <summary>
    /// Rule values are stored as long, so they must not be renumbered. Zero means the rule is
    /// unspecified. New rules must take new numbers after the last one.
    /// </summary>
    PSWDRULE_UNSPECIFIED = 0L,
    PSWDRULE_UPPERCASE = 1L,
    PSWDRULE_LOWERCASE = 2L,
    PSWDRULE_NUMBERS = 3L,
    PSWDRULE_SPECIALCHARS = 4L,
    PSWDRULE_NOMATCHUSERNAME = 5L,
    PSWDRULE_ROTATIONFREQ = 6L,
    PSWDRULE_REUSEFREQ = 7L,
    PSWDRULE_CHANGEFREQ = 8L,
    PSWDRULE_MAXREPEAT = 9L,
    PSWDRULE_MAXLENGTH = 10L,
    PSWDRULE_MINLENGTH = 11L,
    PSWDRULE_EXPIRATIONFREQ = 12L,
    PSWDRULE_ALPHANUM_ONLY = 13L,
    PSWDRULE_NOROTATION = 14L,
    PSWDRULE_EXPIREFIRSTUSE = 15L,
    PSWDRULE_QUOTA_COUNT = 16L,
    PSWDRULE_FAILED_LOGIN_LOCKOUT = 17L,
    PSWDRULE_AUTO_RELEASE_FAILED_LOGIN_LOCKOUT = 18L,
    PSWDRULE_MANUAL_RELEASE_FAILED_LOGIN_LOCKOUT = 19L,
    PSWDRULE_ALPHABETIC = 20L,
    PSWDRULE_LOCKOUT_IDLE_ACCOUNT = 21L,
    PSWDRULE_MAX_REPEATED_SUBSTRING = 22L,
}
