/*
 * Runs a fixed authentication sequence for providers bound to a configuration of type T.
 * Authenticate first asks the subclass to check the parameter dictionary, then asks it to build an
 * identity, then writes that identity's name, claim types and every claim type/value pair to the
 * trace output. A failed check ends the call with null before the subclass authenticates, and a
 * null identity from the subclass is passed back unchanged. CreateBasicIdentity gives subclasses a
 * ready identity whose claims are issued under the configuration's name.
 */
namespace Meldanix.Authentication.Providers
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Security.Claims;
    using System.Text;
    using Meldanix.Authentication.Configuration;

    public abstract class AuthenticationProviderBase<T>
        where T : IAuthenticationProvider
    {
        /// <summary>
        /// Set once at construction; CreateBasicIdentity reads its Name as the issuer of every
        /// claim it creates.
        /// </summary>
        protected readonly T Configuration;

        protected AuthenticationProviderBase(T configuration)
        {
            this.Configuration = configuration;
        }

        public ClaimsIdentity Authenticate(Dictionary<string, object> parameters)
        {
            Trace.WriteLine("AuthenticationProviderBase.Authenticate validating parameters.");

            if (!ValidateParameters(parameters))
            {
                Trace.WriteLine("AuthenticationProviderBase.Authenticate could not validiate parameters.");
                return null;
            }

            Trace.WriteLine("AuthenticationProviderBase.Authenticate authenticating user.");

            var claimsIdentity = AuthenticateUser(parameters);

            logIdentity(claimsIdentity);

            Trace.WriteLine($"AuthenticationProviderBase.Authenticate returned identity: {claimsIdentity?.Name}.");

            return claimsIdentity;
        }

        private void logIdentity(ClaimsIdentity identity)
        {
            // AuthenticateUser may return null, and then nothing is logged.
            if (identity == null)
            {
                return;
            }

            var builder = new StringBuilder();
            builder.AppendLine(string.Format("Name: {0}", identity.Name));
            builder.AppendLine(string.Format("Name Claim Type: {0}", identity.NameClaimType));
            builder.AppendLine(string.Format("Role Claim Type: {0}", identity.RoleClaimType));

            var claimsBuilder = new StringBuilder();
            foreach (var claim in identity.Claims)
            {
                claimsBuilder.AppendLine(string.Format("|{0}, {1}|", claim.Type, claim.Value));
            }

            builder.AppendLine(string.Format("Claims: {0}", claimsBuilder.ToString()));

            Trace.WriteLine($"AuthenticationProviderBase.logIdentity Identity Log: {builder.ToString()}.");
        }

        protected abstract bool ValidateParameters(Dictionary<string, object> parameters);

        protected abstract ClaimsIdentity AuthenticateUser(Dictionary<string, object> parameters);

        protected ClaimsIdentity CreateBasicIdentity(string foreignUserName, string authenticationType)
        {
            var claimsIdentity = new ClaimsIdentity(authenticationType);
            // The name claim uses the same type URI that ClaimsIdentity uses as its default name
            // claim type, so the returned identity's Name equals foreignUserName. The name
            // identifier claim carries the same value.
            claimsIdentity.AddClaim(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", foreignUserName,
              "http://www.w3.org/2001/XMLSchema#string", this.Configuration.Name));
            claimsIdentity.AddClaim(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier", foreignUserName,
              "http://www.w3.org/2001/XMLSchema#string", this.Configuration.Name));
            return claimsIdentity;
        }
    }
}
