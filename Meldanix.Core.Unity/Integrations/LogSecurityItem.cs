using System;
using System.Globalization;

namespace Meldanix.Core.Unity.Integrations
{
    /// <summary>
    /// Security logging items for Unity external system integrations.
    /// </summary>
    internal static class LogSecurityItem
    {
        /// <summary>
        /// Abstract shared logic for integration security logging.
        /// </summary>
        public abstract class IntegrationSecurityLogItem : Meldanix.Core.Audit.StandardSecurityLogItem
        {
            /// <summary>
            /// This works like the config item, but ExtraInfo1 here is the security log's field.
            /// </summary>
            private Integration _integration;

            /// <summary>
            /// Gets the data ID.
            /// </summary>
            public long Id
            {
                // The Id comes from securitylognum, because these entries go to the security log
                // and not the config log.
                get { return DataObject.securitylognum; }
            }

            /// <summary>
            /// Gets or sets the integration associated with the audit log record.
            /// </summary>
            public Integration Integration
            {
                get
                {
                    return _integration;
                }

                set
                {
                    _integration = value;
                    // A null integration stores 0. An unknown-identity failure usually has no
                    // integration, so it stores 0.
                    ExtraInfo1 = value != null ? (long)value.Id : 0L;
                }
            }

            /// <summary>
            /// Truncates a <paramref name="value"/> to the desired <paramref name="length"/>.
            /// </summary>
            /// <param name="value"> The value being truncated. </param>
            /// <param name="length">
            /// The maximum length of the value to be returned.
            /// </param>
            /// <returns>
            /// The truncated value.
            /// </returns>
            protected static string Truncate(string value, int length)
            {
                // Ensure we have a non-null message for edge-case data migrations
                value = value ?? String.Empty;

                // If we don't need to truncate, return the value
                if (value.Length <= length)
                {
                    // Unlike the config version, the ellipsis format here names the current
                    // culture, which does not change the result for a plain "{0}...".
                    return value;
                }

                // Convert the value to the desired length with an ellipses
                return String.Format(
                    CultureInfo.CurrentCulture,
                    "{0}...",
                    value.Substring(0, length - 3));
            }
        }

        /// <summary>
        /// Security audit log for successful integration Service Agent logins.
        /// </summary>
        public class AuthenticationSuccess : IntegrationSecurityLogItem
        {
            public override Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent LogAction
            {
                get
                {
                    // Login success is marked with Login|UnityBase, and both failure entries share
                    // LoginFailure|UnityBase.
                    return Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.Login
                         | Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.UnityBase;
                }
            }

            protected sealed override string FormatMessage()
            {
                string integrationName = Truncate(
                    Integration != null ? Integration.Name : "<unknown>", 150);

                return Localization.Strings.GetString(
                    "STR_RC_UNITY_INTEGRATION_LOGIN",
                    integrationName);
            }
        }

        /// <summary>
        /// Security audit log for a failed Service Agent login attempt due
        /// to an unrecognized identity.
        /// </summary>
        public class AuthenticationFailureUnknownIdentity : IntegrationSecurityLogItem
        {
            /// <summary>
            /// Gets or sets the identity that could not be verified.
            /// </summary>
            public string Identity { get; set; }

            public override Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent LogAction
            {
                get
                {
                    return Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.LoginFailure
                        | Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.UnityBase;
                }
            }

            protected sealed override string FormatMessage()
            {
                // The identity that was tried is logged as given, cut to 150 characters, and a
                // null identity logs as "".
                string identity = Truncate(Identity, 150);

                return Localization.Strings.GetString(
                    "STR_RC_UNITY_INTEGRATION_LOGIN_FAILURE_UNKNOWN",
                    identity);
            }
        }

        /// <summary>
        /// Security audit log for a failed Service Agent login attempt due
        /// to a deactivated integration.
        /// </summary>
        public class AuthenticationFailureNotActivated : IntegrationSecurityLogItem
        {
            public override Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent LogAction
            {
                get
                {
                    return Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.LoginFailure
                        | Meldanix.Core.Audit.SecurityLogAuditEntry.SecurityLogEvent.UnityBase;
                }
            }

            /// <summary>
            /// This entry names a known integration, while the unknown-identity entry logs only the
            /// raw identity text.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                string integrationName = Truncate(
                    Integration != null ? Integration.Name : "<unknown>", 150);

                return Localization.Strings.GetString(
                    "STR_RC_UNITY_INTEGRATION_LOGIN_FAILURE_DEACTIVATED",
                    integrationName);
            }
        }
    }
}
