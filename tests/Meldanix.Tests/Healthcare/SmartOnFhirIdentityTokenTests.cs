/*
 * Builds the EHR authorization client through SmartOnFhirServiceBuilder with its HTTP client
 * routed to an in-memory key set handler. It then calls the client's non-public
 * ValidateTokensAsync with tokens signed by that handler's RSA key. Tokens whose audience is the
 * client ID pass. Tokens for another audience make validation throw
 * SecurityTokenInvalidAudienceException.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Reflection;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Meldanix.Fhir.SmartOnFhir;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The EHR authorization client's check of the tokens the EHR hands back: the identity token
    /// must be issued to this client.
    /// </summary>
    public class SmartOnFhirIdentityTokenTests
    {
        private const string Issuer = "https://ehr.invalid/fhir";

        /// <summary>Stands in for the EHR's key set endpoint.</summary>
        private sealed class KeySet : HttpMessageHandler
        {
            /// <summary>
            /// A new 2048-bit key is made for each instance. Its KeyId, k1, becomes the kid shared
            /// by the served key set and the signed tokens, so validation can match them.
            /// </summary>
            public readonly RsaSecurityKey Key = new RsaSecurityKey(RSA.Create(2048)) { KeyId = "k1" };

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                JsonWebKey jwk = JsonWebKeyConverter.ConvertFromRSASecurityKey(Key);
                // Every request, whatever its URL, gets the same one-key JSON Web Key Set built
                // from the key's modulus and exponent; only those public parts go into the JSON.
                string json = "{\"keys\":[{\"kty\":\"RSA\",\"use\":\"sig\",\"alg\":\"RS256\",\"kid\":\"" + jwk.Kid + "\",\"n\":\"" + jwk.N + "\",\"e\":\"" + jwk.E + "\"}]}";
                return Task.FromResult(new HttpResponseMessage { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") });
            }
        }

        [Fact]
        public async Task AnIdentityTokenIssuedToAnotherClientIsRefused()
        {
            var keySet = new KeySet();
            var builder = new SmartOnFhirServiceBuilder().WithHttpEhrAuthorizationClient("meldanix-client", null, "launch openid",
                "https://meldanix.invalid/redirect", new[] { Issuer }, new[] { Issuer }, jwksEndpoint: "https://ehr.invalid/jwks",
                httpClientFunc: () => new HttpClient(keySet));
            object client = typeof(SmartOnFhirServiceBuilder).GetProperty("EhrAuthzClient", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(builder);
            MethodInfo validate = client.GetType().GetMethod("ValidateTokensAsync", BindingFlags.Instance | BindingFlags.NonPublic);
            // Each token is valid from one minute ago to five minutes ahead, so lifetime checks
            // pass and only the audience differs between the two calls.
            string Token(string audience) => new JwtSecurityTokenHandler().CreateEncodedJwt(Issuer, audience, new ClaimsIdentity(new[] { new Claim("sub", "u1") }),
                DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(5), DateTime.UtcNow, new SigningCredentials(keySet.Key, SecurityAlgorithms.RsaSha256));

            await (Task)validate.Invoke(client, new object[] { Token("meldanix-client"), Token("meldanix-client") });
            await Assert.ThrowsAsync<SecurityTokenInvalidAudienceException>(
                () => (Task)validate.Invoke(client, new object[] { Token("other-client"), Token("other-client") }));
        }
    }
}
