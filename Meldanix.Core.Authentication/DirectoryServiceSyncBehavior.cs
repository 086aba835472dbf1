/*
 * Decides whether directory-service sync applies to a datasource and drives that sync through the
 * single sign-on auto-logon handler. GetSyncProperties works on a clone of the login properties.
 * It derives the domain and username from the result's foreign user name according to the
 * configured directory attribute, writes the chosen domain back into the result, and has the
 * handler fill in user details. SyncProperties later takes a token whose IdP context data holds
 * such a result. For the session's user it syncs groups and attributes and then finalizes the
 * user, and it skips both when the result has no domain.
 */
using System;
using Meldanix.Authentication;
using Meldanix.Authentication.Utility;
using Meldanix.Core.Security;
using Meldanix.Logging;

namespace Meldanix.Core.Authentication
{
    public static class DirectoryServiceSyncBehavior
    {
        /// <summary>
        /// True only when the datasource's configured authentication method counts as a
        /// directory-service method.
        /// </summary>
        public static bool ShouldSync(string datasource)
        {
            AuthenticationMethod method = SystemProperties.GetSystemProperties(datasource).AuthenticationMethod;
            return method.IsDirectoryServiceMethod();
        }

        public static void GetSyncProperties(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            // Edits go to the clone so the caller's properties are not changed.
            AuthenticationProperties directoryServiceProps = authProps.Clone() as AuthenticationProperties;

            UserNameParser.ParseResult props = UserNameParser.Parse(result.ForeignUserName);

            // With an override, the parsed username is re-attached to the override domain, so a
            // name whose parsed username is USER becomes USER@ followed by the override.
            if (!string.IsNullOrEmpty(authProps.ProviderDetails.DomainOverride))
            {
                directoryServiceProps.Domain = directoryServiceProps.ProviderDetails.DomainOverride;
                directoryServiceProps.ForeignUserName = $"{props.Username}@{directoryServiceProps.ProviderDetails.DomainOverride}";
            }
            else
            {
                directoryServiceProps.ForeignUserName = result.ForeignUserName;
            }

            TraceLogWriter.Write($"Getting Sync Properties. Foreign user name is [{directoryServiceProps.ForeignUserName}]. Search value type is [{authProps.ProviderDetails.DirectoryServiceAttribute}].");
            // Attributes not listed here fall through with the username copied from the clone
            // unchanged.
            switch (authProps.ProviderDetails.DirectoryServiceAttribute)
            {
                case DirectoryServiceAttribute.UserPrincipalName:
                case DirectoryServiceAttribute.FullyQualifiedDnsDomain:
                    // Both parts are required; returning here skips the handler call and leaves
                    // result.Domain as it was.
                    if (string.IsNullOrWhiteSpace(props.Domain) || string.IsNullOrWhiteSpace(props.Username))
                    {
                        TraceLogWriter.Write("Domain or username could not be parsed properly from foreign user name. Aborting directory service syncing.");
                        return;
                    }

                    directoryServiceProps.Domain = props.Domain;
                    directoryServiceProps.Username = string.IsNullOrWhiteSpace(props.Username)
                        ? result.ForeignUserName
                        : props.Username;
                    break;
                // Canonical needs only a domain and keeps the whole foreign name as the username.
                case DirectoryServiceAttribute.Canonical:
                    if (string.IsNullOrWhiteSpace(props.Domain))
                    {
                        TraceLogWriter.Write("Domain could not be parsed properly from foreign user name. Aborting directory service syncing.");
                        return;
                    }

                    directoryServiceProps.Domain = props.Domain;
                    directoryServiceProps.Username = result.ForeignUserName;
                    break;
            }

            // The override wins over the parsed domain for both the clone and the result,
            // replacing whatever domain the switch set.
            string domain = string.IsNullOrEmpty(directoryServiceProps.ProviderDetails.DomainOverride) ? props.Domain : directoryServiceProps.ProviderDetails.DomainOverride;
            directoryServiceProps.Domain = domain;
            result.Domain = domain;
            // The handler is chosen by resolving the single sign-on method for the result's
            // datasource, not from the method in authProps.
            AutoLogonHandler.FromAuthenticationMethod(Authenticator.GetAuthenticationMethod(new AuthenticationProperties
            {
                AuthenticationMethod = AuthenticationMethod.SingleSignOn,
                Datasource = result.Datasource
            })).GetUserDetails(directoryServiceProps, result);
        }

        public static void SyncProperties(CoreAccessToken token, Session session, User user)
        {
            AutoLogonHandler syncHandler = AutoLogonHandler.FromAuthenticationMethod(Authenticator.GetAuthenticationMethod(new AuthenticationProperties
            {
                AuthenticationMethod = AuthenticationMethod.SingleSignOn,
                Datasource = session.DataSourceName
            }));

            // Throws ArgumentException unless the token is an IdPToken whose context data is
            // IdPContextData.
            if (!(token is IdPToken oAuthToken))
            {
                throw new ArgumentException("token is not an IdP Token.", nameof(token));
            }

            if (!(oAuthToken.ContextData is IdPContextData contextData))
            {
                throw new ArgumentException("token context data is not IdP Context Data.", nameof(token.ContextData));
            }

            // A result with no domain means nothing is synced and FinalizeUser is not called
            // either.
            if (string.IsNullOrWhiteSpace(contextData.Result.Domain))
            {
                return;
            }

            // Groups and attributes are synced before the user is finalized, with the user type
            // left as Unknown.
            syncHandler.SyncGroupsAndAttributes(session, user, contextData.Result);
            syncHandler.FinalizeUser(token, UserType.Unknown, session);
        }
    }
}
