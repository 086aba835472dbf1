/*
 * Builds an X509 certificate from the embedded base64 text and passes it, under the key
 * "Certificate", to the CAC authentication provider in two configurations: one that identifies
 * users by subject and one that identifies them by user principal name. The first must return an
 * identity named after the certificate's subject, and the second must return null instead of an
 * identity.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Meldanix.Authentication.Configuration;
using Meldanix.Authentication.Providers.FIPS201;
using Xunit;

namespace Meldanix.Tests.Authentication
{
    /// <summary>
    /// The CAC provider names the user by the identifier its configuration chooses; a certificate
    /// that lacks that identifier signs no one in.
    /// </summary>
    public class SmartCardProviderTests
    {
        // Self-signed, subject "CN=jdoe, O=Example", no subject alternative name.
        private const string Certificate = "MIICHjCCAYegAwIBAgIUQaJ5M4ixRco729rjQDRva2DIal8wDQYJKoZIhvcNAQELBQAwITENMAsGA1UEAwwEamRvZTEQMA4GA1UECgwHRXhhbXBsZTAeFw0yNjEyMTUyMDMzMTNaFw0zNjEyMTIyMDMzMTNaMCExDTALBgNVBAMMBGpkb2UxEDAOBgNVBAoMB0V4YW1wbGUwgZ8wDQYJKoZIhvcNAQEBBQADgY0AMIGJAoGBAJ+uo5Vl+eZCm7ocwWcvP3JCBzwufx5Nt45tzcl2jONvGQy9eemlYCgyWGLNyfIIwyKa0x7T8ULooxmX5/Gc+0hKoeCq+UmQtXcRUSmV3apaA+qaKSWP1cLcuGKxtiUqyRRrcU+gensMPyx2FntYp+kzR30WO5B58qlJFykavI41AgMBAAGjUzBRMB0GA1UdDgQWBBSl2hQIvzoIiTxlcr2NnMvHtUXakDAfBgNVHSMEGDAWgBSl2hQIvzoIiTxlcr2NnMvHtUXakDAPBgNVHRMBAf8EBTADAQH/MA0GCSqGSIb3DQEBCwUAA4GBAAkET7YKhOdXkwagVm2xxTxaZ31/KxKNBA7eUALwN7siUfFHzfwMel0F5J1eBYpYZaRTiCMrMYFd/k62Yqef+z36Zc5gYHJPyW4avYTnKvXVlVwqs2rhNET1CjRrQbjM1RmPRyqdXvq3u4YR4OsB2U1M77wZKFp2E/ilMFy0D64V";

        [Fact]
        public void TheSubjectNamesTheUserAndAMissingPrincipalNameSignsNoOneIn()
        {
            var certificate = new X509Certificate2(Convert.FromBase64String(Certificate));
            var parameters = new Dictionary<string, object> { ["Certificate"] = certificate };

            var bySubject = new CacProviderElement { Identifier = Identifier.Subject };
            var identity = new CacAuthenticationProvider(bySubject).Authenticate(parameters);
            // The name is compared with the whole X509Certificate2.Subject string, so the provider
            // must keep the full distinguished name and not cut it down to the common name.
            Assert.Equal(certificate.Subject, identity.Name);

            var byPrincipalName = new CacProviderElement { Identifier = Identifier.UserPrincipalName };
            // When the chosen identifier is absent, the expected result is null, not an exception.
            Assert.Null(new CacAuthenticationProvider(byPrincipalName).Authenticate(parameters));
        }
    }
}
