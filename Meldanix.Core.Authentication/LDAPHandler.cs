using Meldanix.Authentication;
using Meldanix.Common;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Authentication.AutoLogon;
using Meldanix.Core.Authentication.Ldap;
using Meldanix.Logging;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;
namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// LDAP Handler class.
    /// Provides authentication for users by utilizing the authentication stored within an
    /// LDAP server instance.
    /// </summary>
    internal sealed class LDAPHandler
        : AutoLogonHandler<LdapSettings, LdapExecutionContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LDAPHandler"/> class.
        /// </summary>
        public LDAPHandler()
            : base("LDAPHandler", new UserNameMatch(), new UserGroupNameMatch())
        {
        }

        /// <summary>
        /// Gets the user details implementation.
        /// </summary>
        /// <param name="authProps">The authentication properties.</param>
        /// <param name="result">The authentication result.</param>
        /// <returns>Whether the user details were retrieved.</returns>
        protected override bool GetUserDetailsImpl(
            AuthenticationProperties authProps,
            CoreAuthnResult result)
        {
            // Attributes are synced unless the handler is authentication-only and the user already
            // exists locally.
            bool requiresAttributeSync = !this.Settings.AuthenticationOnly || !result.UserExistsInOnBase;
            this.Context.GetUserDetails(result, requiresAttributeSync, this.Settings.SyncUserAttributesOnAutoLogon, this.Settings.ExhaustiveSearch);
            return true;
        }


        /// <summary>
        /// Invoked if no password is specified.
        /// </summary>
        /// <param name="authProps">
        /// Authentication properties and configuration info passed by the core login logic that can be used to call the core login system to resolve users and groups.
        /// </param>
        /// <param name="result">The current authentication result.</param>
        protected override void PerformAutoLogon(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            if (this.Settings.ChallengeLogon)
            {
                // Auto logon is refused when challenge logon is configured.
                Log("PerformAutoLogon", "Warning: No password specified but database was configured for challenge log on.");
                result.Status = AuthenticationStatus.InvalidUser;
                return;
            }

            Log("PerformAutoLogon", "userPrincipal is '" + authProps.Username + "', we are performing an autologon.");

            result.OnBaseUserName = this.GetCustomUserNameFromDomain(authProps.Domain, authProps.Username, out _);

            // Auto logon only checks that the user exists in the directory; no credentials are
            // checked.
            bool valid = this.Context.ValidateUserExistance(result.OnBaseUserName);
            result.Status = valid ? AuthenticationStatus.Successful : AuthenticationStatus.InvalidUser;
        }

        /// <summary>
        /// Invoked if a password is specified.
        /// </summary>
        /// <param name="authProps">
        /// Authentication properties and configuration info passed by the core login logic that can be used to call the core login system to resolve users and groups.
        /// </param>
        /// <param name="result">The current authentication result.</param>
        protected override void PerformInteractiveLogon(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            // A context is created only when none is set yet, while VerifyPassword always replaces
            // it.
            Context = Context ?? ExecutionContext.CreateContext<LdapExecutionContext>(authProps);
            result.Status = this.ValidateCredentials(authProps.Username, authProps.Password);
            // The typed user name is used as the local name as it is, with no custom attribute
            // lookup.
            result.OnBaseUserName = authProps.Username;
        }

        /// <summary>
        /// Verifies the password is valid for the user.
        /// </summary>
        /// <param name="datasource">
        /// Reference to the datasource instance containing the OnBase database.
        /// </param>
        /// <param name="domain">The authentication domain of the user.</param>
        /// <param name="username">The name of the user to verify the password of.</param>
        /// <param name="password">The password to verify.</param>
        /// <returns>True if the password is valid; otherwise, false.</returns>
        public override bool VerifyPassword(string datasource, string domain, string username, string password)
        {
            this.Log("VerifyPassword", "Entering LDAP-specific password verification code.");
            bool valid = false;

            try
            {
                this.Context = ExecutionContext.CreateContext<LdapExecutionContext>(datasource);
                valid = this.ValidateCredentials(username, password) == AuthenticationStatus.Successful;
            }
            catch (LdapGeneralException lge)
            {
                ErrorViewerWriter.Write(lge, false, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }

            this.Log("VerifyPassword", "Exiting LDAP-specific password verification code.");

            return valid;
        }

        /// <summary>
        /// Validates the credentials assuming the username only contains the OnBase
        /// username without domain information.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <returns>The authentication status.</returns>
        protected override AuthenticationStatus ValidateCredentials(string username, string password)
        {
            return this.Context.ValidateCredentials(username, password);
        }

        /// <summary>
        /// Performs actions required post authentication.
        /// </summary>
        /// <param name="result">The result.</param>
        protected override void PostAuthenticationActions(CoreAuthnResult result)
        {
            // When any domain is allowed, no domain check happens at all.
            if (this.Settings.AllowAnyDomain == false)
            {
                this.Log("PostAuthenticationActions", "Trusted domains configured; domain required. Confirming we have a domain.");

                // A missing domain fails through the guard before the trusted-domain lookup runs.
                Guard.StringIsNotNullOrEmpty(result.Domain, "domain");
                this.Log("PostAuthenticationActions", "Trusted domain required. Confirming that client domain '" + result.Domain + "' is trusted.");

                if (LdapTrustedDomainList.GetLdapTrustedDomains(result.Datasource).IsDomainTrusted(result.Domain) == false)
                {
                    this.Log("PostAuthenticationActions", "The current user does not belong to a trusted domain.");
                    throw new LdapGeneralException("The current user does not belong to a trusted domain.");
                }
            }
        }
    }
}
