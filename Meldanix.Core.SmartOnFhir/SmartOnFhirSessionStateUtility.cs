using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using Meldanix.Common;
using Meldanix.PlatformRuntimeServices;
using Meldanix.Services;
using Newtonsoft.Json;

namespace Meldanix.Core.SmartOnFhir
{
    /// <summary>
    /// Utility class for working with SMART on FHIR session state.
    /// </summary>
    public static class SmartOnFhirSessionStateUtility
    {
        /// <summary>
        /// These are format strings; the placeholders are filled with the launch ID, and also the
        /// key for the two that take one.
        /// </summary>
        internal const string SESSION_SCOPE_NOT_FOUND = "SMART on FHIR session scope for launch ID '{0}' not found.";
        internal const string SESSION_KEY_NOT_FOUND_FOR_SCOPE = "SMART on FHIR session state key '{0}' not found for launch ID '{1}'.";
        internal const string FAILED_TO_PARSE_VALUE_FOR_KEY_AND_SCOPE = "SMART on FHIR session state value failed to parse for key '{0}' and launch ID '{1}'.";

        /// <summary>
        /// Gets the Meldanix access token from the session state. The key is 'meldanix-access-token'.
        /// </summary>
        /// <param name="sessionID">The session ID.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <returns>The Meldanix access token from session state</returns>
        public static string GetMeldanixAccessToken(string sessionID, string launchID)
        {
            Guard.StringIsNotNullOrWhitespace(sessionID, nameof(sessionID));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            return GetMeldanixAccessToken(GetSessionFromID(sessionID), launchID);
        }

        /// <summary>
        /// Gets the Meldanix access token from the session state. The key is 'meldanix-access-token'.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <returns>The Meldanix access token from session state</returns>
        public static string GetMeldanixAccessToken(Session session, string launchID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            return GetInternal(session, launchID, "meldanix-access-token");
        }

        /// <summary>
        /// Sets the Meldanix access token to the session state. The key is 'meldanix-access-token'.
        /// </summary>
        /// <param name="sessionID">The session ID.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <param name="token">The access token.</param>
        public static void SetMeldanixAccessToken(string sessionID, string launchID, string token)
        {
            Guard.StringIsNotNullOrWhitespace(sessionID, nameof(sessionID));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));
            Guard.StringIsNotNullOrWhitespace(token, nameof(token));

            SetMeldanixAccessToken(GetSessionFromID(sessionID), launchID, token);
        }

        /// <summary>
        /// Sets the Meldanix access token to the session state. The key is 'meldanix-access-token'.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <param name="token">The access token.</param>
        public static void SetMeldanixAccessToken(Session session, string launchID, string token)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));
            Guard.StringIsNotNullOrWhitespace(token, nameof(token));

            SetInternal(session, launchID, "meldanix-access-token", token);
        }

        /// <summary>
        /// Removes the Meldanix access token from the session state. The key is 'meldanix-access-token'.
        /// </summary>
        /// <param name="sessionID">The session ID.</param>
        /// <param name="launchID">The launch ID.</param>
        public static void RemoveMeldanixAccessToken(string sessionID, string launchID)
        {
            Guard.StringIsNotNullOrWhitespace(sessionID, nameof(sessionID));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            RemoveMeldanixAccessToken(GetSessionFromID(sessionID), launchID);
        }

        /// <summary>
        /// Removes the Meldanix access token from the session state. The key is 'meldanix-access-token'.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="launchID">The launch ID.</param>
        public static void RemoveMeldanixAccessToken(Session session, string launchID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            RemoveInternal(session, launchID, "meldanix-access-token");
        }

        /// <summary>
        /// Gets the EHR access token from the session state. The key is 'ehr-access-token'.
        /// </summary>
        /// <param name="sessionID">The session ID.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <returns>The EHR access token from session state</returns>
        public static string GetEhrAccessToken(string sessionID, string launchID)
        {
            Guard.StringIsNotNullOrWhitespace(sessionID, nameof(sessionID));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            return GetEhrAccessToken(GetSessionFromID(sessionID), launchID);
        }

        /// <summary>
        /// Gets the EHR access token from the session state. The key is 'ehr-access-token'.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <returns>The EHR access token from session state</returns>
        public static string GetEhrAccessToken(Session session, string launchID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            return GetInternal(session, launchID, "ehr-access-token");
        }

        /// <summary>
        /// Sets the EHR access token to the session state. The key is 'ehr-access-token'.
        /// </summary>
        /// <param name="sessionID">The session ID.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <param name="token">The access token.</param>
        public static void SetEhrAccessToken(string sessionID, string launchID, string token)
        {
            Guard.StringIsNotNullOrWhitespace(sessionID, nameof(sessionID));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));
            Guard.StringIsNotNullOrWhitespace(token, nameof(token));

            SetEhrAccessToken(GetSessionFromID(sessionID), launchID, token);
        }

        /// <summary>
        /// Sets the EHR access token to the session state. The key is 'ehr-access-token'.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <param name="token">The access token.</param>
        public static void SetEhrAccessToken(Session session, string launchID, string token)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));
            Guard.StringIsNotNullOrWhitespace(token, nameof(token));

            SetInternal(session, launchID, "ehr-access-token", token);
        }

        /// <summary>
        /// Removes the EHR access token from the session state. The key is 'ehr-access-token'.
        /// </summary>
        /// <param name="sessionID">The session ID.</param>
        /// <param name="launchID">The launch ID.</param>
        public static void RemoveEhrAccessToken(string sessionID, string launchID)
        {
            Guard.StringIsNotNullOrWhitespace(sessionID, nameof(sessionID));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            RemoveEhrAccessToken(GetSessionFromID(sessionID), launchID);
        }

        /// <summary>
        /// Removes the EHR access token from the session state. The key is 'ehr-access-token'.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="launchID">The launch ID.</param>
        public static void RemoveEhrAccessToken(Session session, string launchID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            RemoveInternal(session, launchID, "ehr-access-token");
        }

        /// <summary>
        /// Gets the launch context from the session state. The key is 'ehr-context'. The value is a JSON formatted string.
        /// </summary>
        /// <param name="sessionID">The session ID.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <returns>The launch context from session state</returns>
        public static Dictionary<string, string> GetLaunchContext(string sessionID, string launchID)
        {
            Guard.StringIsNotNullOrWhitespace(sessionID, nameof(sessionID));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            return GetLaunchContext(GetSessionFromID(sessionID), launchID);
        }

        /// <summary>
        /// Gets the launch context from the session state. The key is 'ehr-context'. The value is a JSON formatted string.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <returns>The launch context from session state</returns>
        public static Dictionary<string, string> GetLaunchContext(Session session, string launchID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            // Each launch ID has its own session scope, so values set for one launch are never
            // read by another.
            var ehrContext = JsonConvert.DeserializeObject<Dictionary<string, string>>(
                GetInternal(session, launchID, "ehr-context"));

            // A missing key throws in GetInternal before this point; the null check only catches
            // stored JSON that parses to null, such as the literal null.
            if (ehrContext == null)
            {
                throw new Exception(string.Format(FAILED_TO_PARSE_VALUE_FOR_KEY_AND_SCOPE, "ehr-context", launchID));
            }

            return ehrContext;
        }

        /// <summary>
        /// Sets the launch context to the session state. The key is 'ehr-context'. The value is a JSON formatted string.
        /// </summary>
        /// <param name="sessionID">The session ID.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <param name="context">The context session state.</param>
        public static void SetLaunchContext(string sessionID, string launchID, Dictionary<string, string> context)
        {
            Guard.StringIsNotNullOrWhitespace(sessionID, nameof(sessionID));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));
            Guard.VerifyArgumentNotNull(context, nameof(context));

            // An empty context is a no-op, checked before the session is resolved, so no session
            // lookup happens for empty input.
            if (!context.HasItems())
            {
                return;
            }

            SetLaunchContext(GetSessionFromID(sessionID), launchID, context);
        }

        /// <summary>
        /// Sets the launch context to the session state. The key is 'ehr-context'. The value is a JSON formatted string.
        /// Attempting to set the launch context with an empty context dictionary is a no-op.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <param name="context">The context session state.</param>
        public static void SetLaunchContext(Session session, string launchID, Dictionary<string, string> context)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));
            Guard.VerifyArgumentNotNull(context, nameof(context));

            if (!context.HasItems())
            {
                return;
            }

            // The dictionary is stored as JSON text so GetLaunchContext can parse it back into the
            // same shape.
            var ehrContext = JsonConvert.SerializeObject(context);

            SetLaunchContext(session, launchID, ehrContext);
        }

        /// <summary>
        /// Sets the launch context to the session state. The key is 'ehr-context'. The value is a JSON formatted string.
        /// </summary>
        /// <param name="sessionID">The session ID.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <param name="jsonContext">The context session state.</param>
        public static void SetLaunchContext(string sessionID, string launchID, string jsonContext)
        {
            Guard.StringIsNotNullOrWhitespace(sessionID, nameof(sessionID));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));
            Guard.StringIsNotNullOrWhitespace(jsonContext, nameof(jsonContext));

            SetLaunchContext(GetSessionFromID(sessionID), launchID, jsonContext);
        }

        /// <summary>
        /// Sets the launch context to the session state. The key is 'ehr-context'. The value is a JSON formatted string.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="launchID">The launch ID.</param>
        /// <param name="jsonContext">The context session state.</param>
        public static void SetLaunchContext(Session session, string launchID, string jsonContext)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));
            Guard.StringIsNotNullOrWhitespace(jsonContext, nameof(jsonContext));

            SetInternal(session, launchID, "ehr-context", jsonContext);
        }

        /// <summary>
        /// Removes the launch context from the session state. The key is 'ehr-context'.
        /// </summary>
        /// <param name="sessionID">The session ID.</param>
        /// <param name="launchID">The launch ID.</param>
        public static void RemoveLaunchContext(string sessionID, string launchID)
        {
            Guard.StringIsNotNullOrWhitespace(sessionID, nameof(sessionID));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            RemoveLaunchContext(GetSessionFromID(sessionID), launchID);
        }

        /// <summary>
        /// Removes the launch context from the session state. The key is 'ehr-context'.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="launchID">The launch ID.</param>
        public static void RemoveLaunchContext(Session session, string launchID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));

            RemoveInternal(session, launchID, "ehr-context");
        }

        private static Session GetSessionFromID(string sessionID)
        {
            Guard.StringIsNotNullOrWhitespace(sessionID, nameof(sessionID));

            // A new services object is created on every call; nothing is cached between lookups.
            var services = new AppServices();

            return services.GetSession(sessionID);
        }

        private static string GetInternal(Session session, string launchID, string key)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));
            Guard.StringIsNotNullOrWhitespace(key, nameof(key));

            // The session state is scoped per launch, so reads and writes for one launch ID never
            // touch another's keys.
            var scope = GetScope(launchID);

            var sessionState = PlatformRuntimeServicesFactory.Instance.GetServices(session.AsAuthContext())
                .SessionState(scope);

            // The null check repeats in each of the get, set and remove helpers, so every
            // operation fails the same way when the scope is missing.
            if (sessionState == null)
            {
                throw new Exception(string.Format(SESSION_SCOPE_NOT_FOUND, launchID));
            }

            // A missing key throws rather than returning null, so callers must handle the
            // exception to test whether a value exists.
            var bytes = sessionState.Get(key);
            if (bytes == null)
            {
                throw new Exception(string.Format(SESSION_KEY_NOT_FOUND_FOR_SCOPE, key, launchID));
            }

            // Values are stored as UTF-8 bytes in SetInternal and decoded here with the same
            // encoding; the two must match.
            return Encoding.UTF8.GetString(bytes);
        }

        private static void SetInternal(Session session, string launchID, string key, string value)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));
            Guard.StringIsNotNullOrWhitespace(key, nameof(key));
            // Blank values are rejected, so a stored value is never empty; use the remove methods
            // to clear a key.
            Guard.StringIsNotNullOrWhitespace(value, nameof(value));

            var scope = GetScope(launchID);
            
            var sessionState = PlatformRuntimeServicesFactory.Instance.GetServices(session.AsAuthContext())
                .SessionState(scope);

            if (sessionState == null)
            {
                throw new Exception(string.Format(SESSION_SCOPE_NOT_FOUND, launchID));
            }

            sessionState.Set(key, Encoding.UTF8.GetBytes(value));
        }

        private static void RemoveInternal(Session session, string launchID, string key)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(launchID, nameof(launchID));
            Guard.StringIsNotNullOrWhitespace(key, nameof(key));

            var scope = GetScope(launchID);

            var sessionState = PlatformRuntimeServicesFactory.Instance.GetServices(session.AsAuthContext())
                .SessionState(scope);

            if (sessionState == null)
            {
                throw new Exception(string.Format(SESSION_SCOPE_NOT_FOUND, launchID));
            }

            sessionState.Remove(key);
        }

        private static string GetScope(string launchID)
        {
            // Example: launch ID "abc" gives scope "SOF_abc". Changing the prefix orphans values
            // already stored under the old scope.
            return "SOF_" + launchID;
        }

    }
}
