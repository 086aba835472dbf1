/*
 * Turns the result of an external identity provider into a core authentication result. Roles, user
 * name, email and real name are copied from the foreign result, and a claim dump is built at Trace
 * level. A user name is then derived, directory service sync is applied if configured, and a
 * system user is looked up by that name. The foreign status is passed through unchanged, so
 * whether the user exists only fills the user fields.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Security.Claims;
using System.Text;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// This is a user validation strategy that takes a foreign user name and maps it to an existing OnBase user.
    /// </summary>
    internal sealed class IdPForeignUserAuthenticationHandler : IUserValidationStrategy
    {
        /// <summary>
        /// Authenticates the user using the specifed authentication properties.
        /// </summary>
        /// <param name="authProps">
        /// Authentication properties and configuration info passed by the core login logic that can be used to call the core login system to resolve users and groups.
        /// </param>
        /// <returns>The result of the authentication process.</returns>
        public CoreAuthnResult Authenticate(AuthenticationProperties authProps)
        {
            CoreAuthnResult result = new CoreAuthnResult(authProps);
            var foreignResult = authProps.GetForeignAuthnResult();
            var foreignRoles = foreignResult.ForeignRoles;
            CollectionUtils.AddRange(result.ForeignRoles, foreignRoles);
            result.ForeignUserName = foreignResult.ForeignUserName;
            result.EmailAddress = foreignResult.EmailAddress;
            result.RealName = foreignResult.RealName;

            // The claim dump is built only when the minimum log level is Trace.
            if (Logger.MinimumLevel == LogLevel.Trace)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Attempting SSO login.");
                sb.AppendLine("Authenticated Identity:");
                this.traceIdentity(sb, foreignResult.AuthenticatedIdentity);
                sb.AppendLine();
                sb.AppendLine("Configured claim types:");
                // FindFirst returns null for a missing claim, and ?.Value makes that an empty
                // string in the text.
                sb.AppendLine("User Name Claim Type: [" + authProps.ProviderDetails.UserNameClaimType + "] -> '" + foreignResult.AuthenticatedIdentity.FindFirst(authProps.ProviderDetails.UserNameClaimType)?.Value + "'");
                sb.AppendLine("Role Claim Type: [" + authProps.ProviderDetails.RoleClaimType + "] -> " + foreignRoles.Count() + " roles:");
                foreach (var role in foreignRoles)
                {
                    sb.AppendLine("          " + role);
                }
                sb.AppendLine("Email Claim Type: [" + authProps.ProviderDetails.EmailClaimType + "] -> '" + foreignResult.EmailAddress + "'");
                sb.AppendLine("Real Name Claim Type: [" + authProps.ProviderDetails.RealNameClaimType + "] -> '" + foreignResult.RealName + "'");
            }

            if (authProps.ProviderDetails != null && authProps.ProviderDetails.StripDomainFromUsername)
            {
                // The domain part is stripped and the rest uppercased, so "jsmith" becomes
                // "JSMITH"; without stripping, the full foreign name is uppercased instead.
                result.OnBaseUserName = Meldanix.Authentication.Utility.UserNameParser.GetUsername(foreignResult.ForeignUserName).ToUpper();
            }
            else
            {
                result.OnBaseUserName = foreignResult.ForeignUserName.ToUpper();
            }

            // Sync properties are added only for the DirectoryService method, and only when
            // ShouldSync allows it for this datasource.
            if (authProps.ProviderDetails != null &&
                authProps.ProviderDetails.UserGroupSyncMethod == Meldanix.Authentication.UserGroupSyncMethod.DirectoryService &&
                DirectoryServiceSyncBehavior.ShouldSync(authProps.Datasource))
            {
                DirectoryServiceSyncBehavior.GetSyncProperties(authProps, result);
            }

            // Only system users are searched; a miss leaves User null, UserExistsInOnBase false
            // and the id -17.
            User onBaseUser = User.FromName(authProps.Datasource, result.OnBaseUserName, UserType.System);
            result.OnBaseUserId = onBaseUser?.ID ?? -17L;
            result.Status = foreignResult.Status;
            result.User = onBaseUser;
            result.UserExistsInOnBase = onBaseUser != null;
            return result;
        }

        /// <summary>
        /// Writes the authentication type, the name and role claim types, and one line per claim.
        /// </summary>
        private void traceIdentity(StringBuilder sb, ClaimsIdentity identity)
        {
            sb.AppendLine(identity.AuthenticationType);
            sb.AppendLine("NameClaimType: [" + identity.NameClaimType + "]");
            sb.AppendLine("RoleClaimType: [" + identity.RoleClaimType + "]");
            sb.AppendLine("Found the following claims: ");
            foreach (var claim in identity.Claims)
            {
                sb.AppendLine("[" + claim.Type + "] => [" + claim.Value + "]");
            }
        }
    }
}
