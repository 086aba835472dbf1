using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using Meldanix.Authentication.Configuration;
using Meldanix.Authentication.Providers.FIPS201;
using Meldanix.Authentication.Providers.X509;

namespace CertificateSignInExample
{
    /// <summary>
    /// Does a sign-in host's part for the smart card providers: the CAC or PIV provider built from
    /// its configuration element with the identifier it is given, and the certificate file it is
    /// given authenticated through it. Prints the identity's name, method and claims.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 3 || (args[0] != "cac" && args[0] != "piv"))
            {
                Console.Error.WriteLine("usage: CertificateSignIn cac|piv Subject|UserPrincipalName|FASC_N|CardUUID <certificate file>");
                return 2;
            }
            Fips201ConfigurationElement configuration = args[0] == "cac" ? (Fips201ConfigurationElement)new CacProviderElement() : new PivProviderElement();
            configuration.Identifier = (Identifier)Enum.Parse(typeof(Identifier), args[1]);
            Fips201AuthenticationProvider provider = args[0] == "cac" ? (Fips201AuthenticationProvider)new CacAuthenticationProvider(configuration) : new PivAuthenticationProvider(configuration);

            ClaimsIdentity identity = provider.Authenticate(new Dictionary<string, object>
            {
                [X509AuthenticationProvider<IFips201AuthenticationProviderConfiguration>.Keys.Certificate] = new X509Certificate2(args[2]),
            });
            if (identity == null)
            {
                Console.WriteLine("Not authenticated");
                return 1;
            }
            Console.WriteLine("Authenticated: " + identity.Name + " (" + identity.AuthenticationType + ")");
            foreach (Claim claim in identity.Claims)
            {
                Console.WriteLine("  " + claim.Type + " = " + claim.Value);
            }
            return 0;
        }
    }
}
