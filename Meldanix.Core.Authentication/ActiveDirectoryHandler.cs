using System;
using System.DirectoryServices.AccountManagement;
using Meldanix.Authentication;
using Meldanix.Core.Authentication.AutoLogon;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// OnBase's AD and Global AD handlers are the source for shared methods between them.
    /// Either of these may be overriding options through a User Override Options entry, so 
    /// main behavioral segregation occurs at the point of WinAD instantiation.
    /// </summary>
    /// <typeparam name="TSettings"></typeparam>
    /// <typeparam name="TContext"></typeparam>
    internal abstract class ActiveDirectoryHandler<TSettings, TContext> : AutoLogonHandler<TSettings, TContext> where TSettings : AutoLogonSettings, new() where TContext : ExecutionContext, new()
    {
        protected ActiveDirectoryHandler(string className, IUserMatchingStrategy usermatcher, IRoleMatchingStrategy rolematcher) : base(className, usermatcher, rolematcher)
        {
        }

        protected override AuthenticationStatus ValidateCredentials(string foreignUsername, string foreignPassword)
        {
            string AuthenticatingDomainSuffix = "@" + Context.AuthenticatingDomain;
            string ConformedUsername = foreignUsername.EndsWith(Context.AuthenticatingDomain, StringComparison.OrdinalIgnoreCase) ? foreignUsername : foreignUsername + AuthenticatingDomainSuffix;

            Log("ValidateCredentials", "Attempting to authenticate user '" + ConformedUsername + "' ('" + foreignUsername + "') against domain '" + Context.AuthenticatingDomain + "'.");

            try
            {
                using (var principalContext = new PrincipalContext(ContextType.Domain, Context.AuthenticatingDomain))
                {
                    // Uses Negotiate with signing and sealing, so credentials are validated over a
                    // protected channel.
                    if (!principalContext.ValidateCredentials(ConformedUsername, foreignPassword, ContextOptions.Negotiate | ContextOptions.Signing | ContextOptions.Sealing))
                    {
                        Log("ValidateCredentials", "Failed to authenticate user '" + ConformedUsername + "' ('" + foreignUsername + "') against domain '" + Context.AuthenticatingDomain + "'.");
                        return AuthenticationStatus.InvalidPassword;
                    }
                }
            }
            catch
            {
                Log("ValidateCredentials", "Failed to contact domain '" + Context.AuthenticatingDomain + "'.");
                return AuthenticationStatus.DomainNotReached;
            }

            Log("ValidateCredentials", "Successfully authenticated user '" + ConformedUsername + "' ('" + foreignUsername + "') against domain '" + Context.AuthenticatingDomain + "'.");

            return AuthenticationStatus.Success;
        }

        /// <summary>
        /// This method is called by the AD authenticator after a check of the password cache reveals that a previously
        /// cached and encrypted password's hash does not match the hash of the password provided.  The existence of the
        /// entry in the cache in the first place indicates that the username was matched.  This method is here in order to
        /// handle differences in how a combination of username/domain is processed by each authentication handler.  For
        /// instance, NT and AD basic handlers may incorrectly pass authentication against a username and password combination
        /// that match except for the presence of one of the long versions of the username, such as domain\username or
        /// username@domain.com, even if none of those usernames match.  In the AdEnhanced, LDAP, and GlobalAd handlers,
        /// the whole string is treated as the username and will correctly fail.
        /// </summary>
        /// <param name="datasource"></param>
        /// <param name="domain"></param>
        /// <param name="foreignUsername"></param>
        /// <param name="foreignPassword"></param>
        /// <returns></returns>
        public override bool VerifyPassword(String datasource, String domain, String foreignUsername, String foreignPassword)
        {
            Log("VerifyPassword", "Entering Active Directory-specific password verification code.");
            Boolean matchResult = false;
            try
            {
                // Builds a fresh context from the data source and domain, replacing any context
                // left over from an earlier call on this instance.
                Context = ExecutionContext.CreateContext<TContext>(datasource, domain);

                // Failures and exceptions both produce false; the cause goes only to the error
                // log.
                matchResult = AuthenticationStatus.Success == ValidateCredentials(foreignUsername, foreignPassword);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, false, null, LogLevel.Error);
            }

            Log("VerifyPassword", "Exiting Active Directory-specific password verification code.");
            return matchResult;
        }

        protected override void PerformInteractiveLogon(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            // An existing context is reused. Credentials are checked before the name lookup, so a
            // bad password is reported even when the attribute lookup would throw.
            Context = Context ?? ExecutionContext.CreateContext<TContext>(authProps);

            result.Status = ValidateCredentials(authProps.Username, authProps.Password);

            bool retrievedFromDomain;
            result.OnBaseUserName = GetCustomUserNameFromDomain(authProps.Domain, authProps.Username, out retrievedFromDomain);
        }
    }
}
