/*
 * Maps a caller's identity name to a Unity integration record and decides whether the login may
 * proceed. Authenticate normalizes the identity and looks it up in the store. A record that is
 * found goes through AuthenticateKnown; otherwise the store's default integration goes through
 * AuthenticateUnknown. In both paths a disabled integration yields null, an activated one is
 * returned, and any other status is logged and raised as an AuthenticationException.
 */
using Meldanix.Core.Unity.Integrations;
using System;
using System.Globalization;

namespace Meldanix.Core.Unity.Modules
{
    internal class IntegrationAuthenticator
    {
        private readonly IntegrationStore _store;
        private readonly ILogService _logService;

        private IntegrationStore Store { get { return _store; } }
        private ILogService LogService { get { return _logService; } }

        public IntegrationAuthenticator(IntegrationStore store, ILogService logService)
        {
            _store = store;
            _logService = logService;
        }

        public Integration Authenticate(string identity)
        {
            // Null becomes empty, surrounding whitespace is trimmed, and the string is put into
            // Unicode normalization form C so that differently encoded forms of the same name
            // match. Example: "  app1 " is looked up as "app1".
            identity = (identity ?? string.Empty).Trim().Normalize();
            // A matching record, including a disabled one, is authenticated on its own status;
            // only identities with no record fall back to the default integration.
            Integration result = GetByIdentityNameSafe(identity);

            result = result != null ? AuthenticateKnown(result) : AuthenticateUnknown(identity);

            // Success is logged only when an integration is returned; a null result from a
            // disabled integration produces no log entry.
            if (result != null)
            {
                LogService.LogSuccess(result);
            }
            return result;
        }

        private Integration GetByIdentityNameSafe(string identity)
        {
            Integration result = null;
            // A store exception is logged and treated as no match, so the call carries on with the
            // default integration instead of failing.
            try
            {
                result = Store.GetByIdentityName(identity);
            }
            catch (Exception exception)
            {
                LogService.LogToErrorViewer(exception);
            }
            return result;
        }

        private Integration AuthenticateKnown(Integration candidate)
        {
            // A disabled match gives null without an error, as a disabled default does; it does
            // not fall back to the default integration.
            if (candidate.Status == Integration.Statuses.Disabled)
            {
                return null;
            }
            else if (candidate.Status != Integration.Statuses.Activated)
            {
                LogService.LogNotActivatedFailure(candidate);
                throw CreateUnauthorizedIntegrationException(candidate);
            }
            else
            {
                return candidate;
            }
        }

        private Integration AuthenticateUnknown(string identity)
        {
            // The outcome depends only on the default integration's status; the identity appears
            // only in the failure log and the exception message.
            Integration result = Store.GetDefault();

            if (result.Status == Integration.Statuses.Disabled)
            {
                return null;
            }
            else if (result.Status != Integration.Statuses.Activated)
            {
                LogService.LogUnknownIdentityFailure(identity);
                throw CreateUnknownIdentityException(identity);
            }
            else
            {
                return result;
            }
        }

        private static Exception CreateUnauthorizedIntegrationException(Integration integration)
        {
            // Null or empty names are reported as "<unknown>" in the message.
            string integrationName = !string.IsNullOrEmpty(integration.Name) ? integration.Name : "<unknown>";
            string errorMessage = string.Format(CultureInfo.CurrentCulture, "Failed to authorize login for Unity Integration: {0}", integrationName);

            return new Meldanix.Core.AuthenticationException(
                Meldanix.Common.Core.MeldanixErrorCodes.GetHRESULT(Meldanix.Common.Core.MeldanixErrorCodeIndexes.AuthenticationFailed), errorMessage);
        }

        private static Exception CreateUnknownIdentityException(string identity)
        {
            string identityName = !string.IsNullOrEmpty(identity) ? identity : "<unknown>";
            string errorMessage = string.Format(CultureInfo.CurrentCulture,
                "Failed to authorize login for Unity Integration identity: {0}",
                identityName);

            return new Meldanix.Core.AuthenticationException(
                Meldanix.Common.Core.MeldanixErrorCodes.GetHRESULT(Meldanix.Common.Core.MeldanixErrorCodeIndexes.AuthenticationFailed), errorMessage);
        }

        /// <summary>
        /// Logging hooks the authenticator calls: one for store exceptions, one for successful
        /// logins, and one for each of the two failure cases logged before an exception is thrown.
        /// </summary>
        public interface ILogService
        {
            void LogToErrorViewer(Exception exception);
            void LogSuccess(Integration integration);
            void LogUnknownIdentityFailure(string identity);
            void LogNotActivatedFailure(Integration integration);
        }
    }
}
