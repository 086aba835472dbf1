/*
 * Reads and writes Epic values kept in the AdditionalProperties dictionary of an
 * AuthenticationProperties instance. Each getter returns null when the key is missing or its value
 * is not a string. The ID, username and timestamp getters also trim whitespace. PopulateTimestamp
 * stores the current UTC time for the data source in the fourteen-digit format that
 * ValidateTimestamp in EpicAuthenticationUtilities parses.
 */
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Epic.Authentication.AuthenticationTime;
using System;
using System.Globalization;

namespace Meldanix.Epic.Authentication
{
    internal static class EpicAuthenticationPropertiesExtensions
    {
        internal static string GetRoles(this AuthenticationProperties authProps)
        {
            // Roles and department are returned untrimmed, unlike the username, ID and timestamp
            // getters below.
            return getValue(authProps, "EpicRoles");
        }

        internal static string GetDepartment(this AuthenticationProperties authProps)
        {
            return getValue(authProps, "EpicDepartment");
        }

        internal static string GetEpicUsername(this AuthenticationProperties authProps)
        {
            return getValueTrimmed(authProps, "EpicUsername");
        }

        internal static string GetEpicTokenTimestamp(this AuthenticationProperties authProps)
        {
            return getValueTrimmed(authProps, "EpicTimestamp");
        }

        internal static string GetEpicEnvironmentID(this AuthenticationProperties authProps)
        {
            return getValueTrimmed(authProps, "EpicEnvironmentID");
        }

        internal static string GetEpicFacilityID(this AuthenticationProperties authProps)
        {
            return getValueTrimmed(authProps, "EpicFacilityID");
        }

        internal static void PopulateTimestamp(this AuthenticationProperties authProps)
        {
            Guard.VerifyArgumentNotNull(authProps, "authProps");

            var epicTimestampProvider = new AuthenticationTimeProvider();
            DateTime timestamp = epicTimestampProvider.GetCurrentUTCTime(authProps.Datasource);
            // Overwrites any earlier EpicTimestamp. The invariant culture keeps the digits and
            // separators the same on every locale, so the parse on the validating side can match
            // exactly.
            authProps.AdditionalProperties["EpicTimestamp"] = timestamp.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        private static string getValue(AuthenticationProperties authProps, string key)
        {
            // TryGetValue leaves retval null for a missing key, and the `as` cast also yields null
            // for a non-string value, so both cases reach the caller as null.
            authProps.AdditionalProperties.TryGetValue(key, out object retval);
            return retval as string;
        }

        private static string getValueTrimmed(AuthenticationProperties authProps, string key)
        {
            // The null-conditional keeps a missing value as null instead of throwing on Trim.
            return getValue(authProps, key)?.Trim();
        }
    }
}
