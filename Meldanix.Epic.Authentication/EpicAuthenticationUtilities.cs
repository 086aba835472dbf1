/*
 * Decrypts Epic OEM tokens and checks them against the EpicSettings of a data source.
 * GenerateEpicAuthenticationProperties and PopulateEpicAuthenticationProperties decrypt the token
 * with DecryptTokenInternal, which uses AES with an optional base64 IV prefix. They parse the
 * plaintext as a query string into Username, Password and AdditionalProperties.
 * AuthenticateOEMLogin then checks the environment ID, facility ID, timestamp skew and credential
 * tokens in that order. ValidateLoginIsEpic decides whether a login is Epic or standard, and
 * DecryptToken validates a token before returning its unprotected fields. Failures are logged
 * through TraceWriterProvider and raised as InvalidOperationException with a generic message.
 */
using Meldanix.Applications.Web.Security;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Epic.Authentication.AuthenticationTime;
using Meldanix.Epic.Logging;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;

namespace Meldanix.Epic.Authentication
{
    public static class EpicAuthenticationUtilities
    {
        private static readonly string _traceCategory = nameof(EpicAuthenticationUtilities);

        /// <summary>
        /// Keys that DecryptToken leaves out of its result. The comparer is case-insensitive, so
        /// "epictimestamp" is excluded as well.
        /// </summary>
        private static readonly ISet<string> _protectedKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {  "EpicUserToken", "EpicPasswordToken", "EpicTimestamp" };

        /// <summary>
        /// The environment, facility and timestamp checks throw on failure. Only a credential
        /// mismatch makes this return false, so callers must handle both outcomes.
        /// </summary>
        private static bool AuthenticateOEMLogin(AuthenticationProperties authProps)
        {
            Guard.VerifyArgumentNotNull(authProps, nameof(authProps));

            #pragma warning disable CS0618 // Type or member is obsolete
            VerifyEnvironmentID(authProps.GetEpicEnvironmentID(), authProps.Datasource);
            VerifyFacilityID(authProps.GetEpicFacilityID(), authProps.Datasource);
            ValidateTimestamp(authProps.Datasource, authProps.GetEpicTokenTimestamp(), new AuthenticationTimeProvider());
            // Username and Password hold the decrypted EpicUserToken and EpicPasswordToken values
            // placed there by PopulateEpicAuthenticationProperties.
            return AuthenticateLogin(authProps.Datasource, authProps.Username, authProps.Password);
            #pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// Both comparisons ignore case. Any exception, including one from loading the settings, is
        /// wrapped so that callers see a single failure type.
        /// </summary>
        internal static bool AuthenticateLogin(string dataSource, string epicUserToken, string epicPasswordToken)
        {
            try
            {
                var epicSettings = EpicSettings.GetSettings(dataSource);
                return string.Equals(epicSettings.EpicUsername, epicUserToken, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(epicSettings.EpicPassword, epicPasswordToken, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("OEM Authentication login failed", ex);
            }
        }

        /// <summary>
        /// Builds fresh properties for a data source and fills them from the token. The medical
        /// flag only sets the product classification before the token is decrypted.
        /// </summary>
        public static AuthenticationProperties GenerateEpicAuthenticationProperties(string dataSourceName, string epicEncryptedToken, bool medicalApplicationServer)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.StringIsNotNullOrWhitespace(epicEncryptedToken, nameof(epicEncryptedToken));
            
            AuthenticationProperties authprops = new AuthenticationProperties();
            authprops.Datasource = dataSourceName;
            
            if (medicalApplicationServer)
            {
                authprops.SignedProperties.ProductClassificationType = AuthenticationProperties.ProductClassificationType.MedicalApplicationServer;
            }
            PopulateEpicAuthenticationProperties(authprops, epicEncryptedToken);
                        
            return authprops;
        }

        /// <summary>
        /// Datasource must already be set, because it selects the decryption key. Add fails when a
        /// key already exists, so calling this twice on the same properties throws. A field absent
        /// from the token reads as null from the NameValueCollection, and the property then holds
        /// null.
        /// </summary>
        public static void PopulateEpicAuthenticationProperties(AuthenticationProperties authProps, string epicEncryptedToken)
        {
            Guard.VerifyArgumentNotNull(authProps, nameof(authProps));
            Guard.StringIsNotNullOrWhitespace(epicEncryptedToken, nameof(epicEncryptedToken));
            
            NameValueCollection decryptedTokens = DecryptTokenInternal(authProps.Datasource, epicEncryptedToken);

            authProps.Username = decryptedTokens["EpicUserToken"];
            authProps.Password = decryptedTokens["EpicPasswordToken"];
           
            //Store epicID in AdditionalProperties in "EpicUsername"
            authProps.AdditionalProperties.Add("EpicUsername", decryptedTokens["epicID"]);
            authProps.AdditionalProperties.Add("EpicTimestamp", decryptedTokens["EpicTimestamp"]);
            authProps.AdditionalProperties.Add("EpicEnvironmentID", decryptedTokens["EpicEnvironmentID"]);
            authProps.AdditionalProperties.Add("EpicFacilityID", decryptedTokens["EpicFacilityID"]);
        }

        /// <summary>
        /// A blank environment ID skips the check entirely. A non-blank ID fails both when no
        /// whitelist is configured and when no entry matches.
        /// </summary>
        private static void VerifyEnvironmentID(string epicEnvironmentID, string dataSource)
        {
            var epicSettings = EpicSettings.GetSettings(dataSource);

            if (!string.IsNullOrWhiteSpace(epicEnvironmentID))
            {
                if (epicSettings.EnvironmentIDWhitelist.Count <= 0)
                {
                    TraceWriterProvider.Current.WriteError(_traceCategory, $"No environment IDs are configured for datasource '{dataSource}'.");
                    throw new InvalidOperationException("OEM Authentication failed. Epic Authentication failed.");
                }

                // The match ignores case, so "prod1" passes against a whitelist entry of "PROD1".
                bool isWhitelisted = epicSettings.EnvironmentIDWhitelist.Any(allowedEnvironmentID =>
                    string.Equals(allowedEnvironmentID, epicEnvironmentID, StringComparison.OrdinalIgnoreCase));

                if (!isWhitelisted)
                {
                    TraceWriterProvider.Current.WriteError(_traceCategory, $"Invalid environment ID '{epicEnvironmentID}' in OEM authentication.");
                    throw new InvalidOperationException("OEM Authentication failed. Epic Authentication failed.");
                }
            }
        }

        /// <summary>
        /// A blank facility ID is accepted and only logged. A non-blank one must equal the
        /// configured FacilityID, ignoring case.
        /// </summary>
        internal static void VerifyFacilityID(string facilityID, string dataSource)
        {
            if (String.IsNullOrWhiteSpace(facilityID))
            {
                TraceWriterProvider.Current.WriteInfo(_traceCategory, $"No Facility ID provided with Authentication attempt.");
                return;
            }

            EpicSettings epicSettings = EpicSettings.GetSettings(dataSource);

            if(!String.Equals(facilityID, epicSettings.FacilityID, StringComparison.OrdinalIgnoreCase))
            {
                TraceWriterProvider.Current.WriteError(_traceCategory, $"Invalid Facility ID '{facilityID}' in OEM authentication.");
                throw new InvalidOperationException("OEM Authentication failed. Epic Authentication failed.");
            }

            TraceWriterProvider.Current.WriteInfo(_traceCategory, $"Facility ID match: '{facilityID}'.");
        }


        /// <summary>
        /// Determines if the supplied authentication properties are Epic authentication properties.
        /// </summary>
        /// <param name="authProps">The <see cref="AuthenticationProperties"/> to validate.</param>
        /// <returns>
        ///     Returns true if the username, department or roles properties are not empty and validate the Epic Authentication token.
        ///     Returns false if the username, department or roles properties are empty, treating the session as a standard OnBase session.
        /// </returns>
        /// <exception cref="InvalidOperationException"></exception>
        public static bool ValidateLoginIsEpic(AuthenticationProperties authProps)
        {
            #pragma warning disable CS0618 // Type or member is obsolete
            Guard.VerifyArgumentNotNull(authProps, nameof(authProps));
            var settings = EpicSettings.GetSettings(authProps.Datasource);

            // When none of the three Epic properties is present, the login is treated as a
            // standard session.
            if (String.IsNullOrEmpty(authProps.GetEpicUsername())
                && string.IsNullOrEmpty(authProps.GetDepartment())
                && string.IsNullOrEmpty(authProps.GetRoles()))
            {
                // A standard login is refused when its username matches the configured Epic
                // username.
                if (string.Equals(authProps.Username, settings.EpicUsername, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidOperationException("OnBase authentication failed.");
                }
                return false;
            }

            // Runs the full OEM checks. Most failures throw from inside the call, and a credential
            // mismatch comes back as false.
            if (!AuthenticateOEMLogin(authProps))
            {
                throw new InvalidOperationException("Epic Authentication failed.");
            }

            // The earlier branch returned when all three values were blank, so a blank
            // EpicUsername here means department or roles is set, and the inner test throws.
            if (String.IsNullOrEmpty(authProps.GetEpicUsername()))
            {
                if (!string.IsNullOrEmpty(authProps.GetDepartment())
                    || !string.IsNullOrEmpty(authProps.GetRoles()))
                {
                    throw new InvalidOperationException("Invalid authentication property 'EPICUsername'.");
                }
            }

#pragma warning restore CS0618 // Type or member is obsolete
            return true;
        }

        internal static void ValidateTimestamp(string datasource, string tokenTimestamp, IAuthenticationTimeProvider timeProvider)
        {
            Guard.StringIsNotNullOrWhitespace(datasource, nameof(datasource));
            var settings = EpicSettings.GetSettings(datasource);

            // When the bypass setting is on, no parse or skew check takes place.
            if(settings.BypassTimestampValidation)
            {
                TraceWriterProvider.Current.WriteInfo(_traceCategory, $"Bypass Timestamp Validation is set to true. Timestamp Validation successful.");
                return;
            }

            TraceWriterProvider.Current.WriteInfo(_traceCategory, $"Attempting to validate timestamp: '{tokenTimestamp}'");

            // Requires exactly the fourteen-digit yyyyMMddHHmmss form that PopulateTimestamp
            // writes. Any other shape, including an empty or null value, fails.
            if (!DateTime.TryParseExact(tokenTimestamp, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out DateTime egTime))
            {
                TraceWriterProvider.Current.WriteError(_traceCategory, $"Failed to parse timestamp: '{tokenTimestamp}'. Value should be in format: '{"yyyyMMddHHmmss"}'");
                throw new InvalidOperationException("OEM Authentication failed. Epic Authentication failed.");
            }

            // Duration makes the gap absolute, so tokens ahead of or behind the clock are bounded
            // alike. For example, with a five-minute skew and a current time of 12:00:00, a token
            // stamped 11:57:00 gives 3 minutes and passes, and one stamped 12:06:00 gives 6
            // minutes and fails.
            TimeSpan secondsDifference = (timeProvider.GetCurrentUTCTime(datasource) - egTime).Duration();
            if (secondsDifference > settings.EpicTokenClockSkew)
            {
                TraceWriterProvider.Current.WriteError(_traceCategory, $"Epic Token is invalid. Time difference is {secondsDifference.TotalMinutes} minutes. Configured skew is {settings.EpicTokenClockSkew}");
                throw new InvalidOperationException("OEM Authentication failed. Epic Authentication failed.");
            }

            TraceWriterProvider.Current.WriteInfo(_traceCategory, $"Timestamp Validation successful.");
        }

        /// <summary>
        /// Decrypts into new, non-medical properties and runs every OEM check. It returns false
        /// only on a credential mismatch and throws on any other failure.
        /// </summary>
        public static bool ValidateToken(string dataSourceName, string encryptedToken)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.StringIsNotNullOrWhitespace(encryptedToken, nameof(encryptedToken));
            
            var authProps = GenerateEpicAuthenticationProperties(dataSourceName, encryptedToken, false);
            return AuthenticateOEMLogin(authProps);
        }

        /// <summary>
        /// Validates the token first and then decrypts it a second time to read its fields. The
        /// result is keyed without regard to case.
        /// </summary>
        public static IReadOnlyDictionary<string, string> DecryptToken(ISession session, string encryptedToken)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(encryptedToken, nameof(encryptedToken));

            if (!ValidateToken(session.DataSourceName, encryptedToken))
            {
                TraceWriterProvider.Current.WriteInfo(_traceCategory, $"Encrypted Token could not be validated.");
                throw new InvalidOperationException("OEM Authentication failed. Epic Authentication failed.");
            }

            NameValueCollection decryptedTokens = DecryptTokenInternal(session.DataSourceName, encryptedToken);

            Dictionary<string, string> retVal = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // HttpUtility.ParseQueryString files a segment that has no name under a null key, so
            // null must be skipped along with the protected keys.
            foreach (var key in decryptedTokens.AllKeys)
            {
                if (_protectedKeys.Contains(key) || key == null)
                {
                    continue;
                }
                // The NameValueCollection indexer joins repeated values with commas, so a field
                // given twice comes back as "a,b".
                retVal[key] = decryptedTokens[key];
            }
            return retVal;
        }

        private static NameValueCollection DecryptTokenInternal(string dataSourceName, string encryptedToken)
        {
            // Settings are loaded outside the try block, so an error here is not converted into
            // the generic failure below.
            var epicSettings = EpicSettings.GetSettings(dataSourceName);

            try
            {
                string epicEncryptionKey = epicSettings.EpicEncryptionKey;
                if (string.IsNullOrWhiteSpace(epicEncryptionKey))
                {
                    throw new ArgumentException("Epic Encryption Key cannot be empty");
                }

                // There are four cases. If an IV is required and present, it is split off. If it
                // is required and absent, this throws. If it is optional and present, it is still
                // split off. If it is optional and absent, a 16-byte IV array is used.
                bool ivKeyRequired = epicSettings.EpicEncryptionInitializationVectorRequired;
                bool IVKeyDetected = IsIVDetected(encryptedToken);

                byte[] IVKey;
                if (ivKeyRequired)
                {
                    if (!IVKeyDetected)
                    {
                        throw new ArgumentException("Encrypted Token is missing Initialization Vector");
                    }

                    (IVKey, encryptedToken) = SplitEncryptedToken(encryptedToken);
                }
                else
                {
                    if (IVKeyDetected)
                    {
                        (IVKey, encryptedToken) = SplitEncryptedToken(encryptedToken);
                    }
                    else
                        IVKey = new byte[16];
                }

                // The decrypted plaintext is a query string such as
                // "EpicUserToken=...&EpicTimestamp=...", parsed into name/value pairs.
                return HttpUtility.ParseQueryString(EpicAESEncryptionProvider.Decrypt(encryptedToken, epicEncryptionKey, epicSettings.EpicEncryptionKeySize, IVKey));
            }
            catch (Exception ex)
            {
                // Only the message of the original exception is logged. The caller receives the
                // same generic exception for every decryption failure, with no inner exception
                // attached.
                TraceWriterProvider.Current.WriteError(_traceCategory, $"{ex.Message}");
                TraceWriterProvider.Current.WriteError(_traceCategory, $"Unable to decrypt Epic Encrypted Token.");
                throw new InvalidOperationException("OEM Authentication failed. Epic Authentication failed.");
            }
        }

        /// <summary>
        /// Returns true if the encryptedText ends with two equal signs "==" which indicate base64 and the first 24 bytes of the string encodes a 16 byte IV key
        /// </summary>
        /// <param name="encryptedText"></param>
        /// <returns></returns>
        private static bool IsIVDetected(string encryptedText)
        {
            // Base64 text for 16 bytes takes 22 characters plus "==" padding, which is 24 in all.
            // The check inspects positions 22 and 23 rather than the end of the whole token.
            if (encryptedText.Length < 24)
            {
                return false;
            }

            bool AreLastTwoBytesEqualSigns = encryptedText[22] == '=' && encryptedText[23] == '=';

            return AreLastTwoBytesEqualSigns;
        }

        /// <summary>
        /// Splits an Epic Key created Encrypted token into the IV Key and Encrypted Text
        /// </summary>
        /// <param name="text"></param>
        /// <returns>IV Key and Encrypted Token</returns>
        private static (byte[], string) SplitEncryptedToken(string text)
        {
            // If the first 24 characters are not valid base64, FromBase64String throws, and
            // DecryptTokenInternal turns that into its generic failure.
            byte[] IVKey = Convert.FromBase64String(text.Substring(0, 24));
            string EpicEncryptedToken = text.Substring(24);

            return (IVKey, EpicEncryptedToken);
        }
    }
}
