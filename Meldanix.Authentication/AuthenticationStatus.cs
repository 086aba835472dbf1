/*
 * Defines the authentication outcomes as a 64-bit flags enum. Most values are single bits that can
 * be OR-combined. A few values add the Success bit to another bit, and the later entries are
 * aliases that reuse earlier values under other names.
 */
namespace Meldanix.Authentication
{
    using System;

    /// <summary>
    /// Failed is 0, so HasFlag(Failed) is always true; test it with equality instead. Several
    /// values include the Success bit: DisplayEULA 0x05, EmergencyOverride 0x09 and CreateNewUser
    /// 0x8001 = 0x8000|Success.
    /// </summary>
    [Flags]
    public enum AuthenticationStatus : long
    {
        //original:
        Failed = 0x00,      // 00000000
        Success = 0x01,     // 00000001
        InProgress = 0x02,  // 00000010
        /// <summary>
        /// The 0x04 bit appears only inside this value, so test it with (status &amp; DisplayEULA)
        /// == DisplayEULA; a plain Success check also passes for it.
        /// </summary>
        DisplayEULA = 0x05, // 00000101
        EmergencyOverride = 0x09, // 00001001
        PasswordExpired = 0x10,     // 00010000
        UnacceptedEula = 0x20,      // 00100000

        //extended modern:
        InvalidUser = 0x40,     // 01000000
        InvalidPassword = 0x80,     // 10000000
        InvalidDomain = 0x100, // 100000000
        AccountLocked = 0x200, // 1000000000
        UnknownFailure = 0x400, // 10000000000
        LdapConfigurationIssue = 0x800, // 100000000000
        CancelLogin = 0x1000, //1000000000000
        TimeSynchronizationIssue = 0x2000, // 10000000000000
        ReplayAttackDetected = 0x4000,
        CreateNewUser=0x8001, // 0x0001 Success
        SyncUpdatedUserData=0x10001, // 0x0001 Success
        NoUserName=0x20000,
        AmbiguousUserName=0x40000,
        /// <summary>
        /// The decimal values continue the single-bit sequence: 524288 is 0x80000, and each
        /// following value doubles, up to 536870912 (0x20000000).
        /// </summary>
        AccountDisabled = 524288,
        AdfsSignInCanceled = 1048576,
        CommunicationFailure = 2097152,
        DisabledUser = 4194304,
        DomainNotReached = 8388608,
        InvalidLdapPassword = 16777216,
        InvalidLoginRequestDetected = 33554432,
        LdapAuthenticationFailed = 67108864,
        NeverAuthenticated = 134217728,
        SsoSignInCanceled = 268435456,
        TTLFailure = 536870912,
        /// <summary>
        /// From here on, each entry reuses an earlier value, so comparisons treat the aliases as
        /// equal, and ToString or Enum.GetName may return either name.
        /// </summary>
        AccountLockedOut = AccountLocked,
        AmbigiousUserName = AmbiguousUserName,
        AuthFailure = Failed,
        Authenticated = Success,
        BadPassword = InvalidPassword,
        Error = UnknownFailure,
        InternalServerError = UnknownFailure,
        InvalidOnBasePassword = InvalidPassword,
        InvalidUserName = InvalidUser,
        NeedChangePassword = PasswordExpired,
        PromptForEula = DisplayEULA,
        ReplayAttackCacheHit = ReplayAttackDetected,
        ReplayDetected = ReplayAttackDetected,
        ServerError = UnknownFailure,
        Successful = Success,
        TimedOutOfSync = TimeSynchronizationIssue,
        Unknown = UnknownFailure,
        UserNotFound = InvalidUser,
        Accepted = Success,
        ChangePassword = PasswordExpired,
        Failure = Failed,
        SoftLicense = EmergencyOverride,

    }
}
