/*
 * Gathers error code texts as compile-time string constants, one for each kind of failure: batch
 * state, settings, database version, licensing, login, session and query limits.
 */
namespace Meldanix.Unity
{
    internal static class ErrorCodes
    {
        /// <summary>
        /// Each name ends in Exception, but the value is only the code text, not an exception type.
        /// </summary>
        internal const string BatchStatusInvalidException = "BATCHSTATUS_INVALID";
        internal const string CryptoConfigSettingNotSupportedException = "CRYPTOCONFIGSETTING_NOTSUPPORTED";
        internal const string DatabaseVersionNotSupportedException = "DATABASEVERSION_NOTSUPPORTED";
        internal const string InvalidLicensingException = "INVALID_LICENSING";
        internal const string InvalidLoginException = "AUTHENTICATION_INVALID_LOGIN";
        internal const string LicenseNotAvailableException = "LICENSE_NOT_AVAILABLE";
        internal const string MaxConcurrentLicensesException = "MAX_CONCURRENT_LICENSES";
        internal const string MaxLicensesException = "MAX_LICENSES";
        internal const string QueryMeterException = "QUERY_METER_EXCEEDED";
        internal const string SessionAuthenticationFailedException = "SESSION_AUTHENTICATION_FAILED";
        internal const string SessionNotFoundException = "SESSION_NOT_FOUND";
        internal const string SystemLockedOutException = "SESSION_SYSTEM_LOCKEDOUT";
    }
}
