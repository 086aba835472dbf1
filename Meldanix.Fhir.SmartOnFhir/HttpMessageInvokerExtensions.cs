/*
 * Sends grant-specific token requests and fetches a JSON Web Key Set over any HttpMessageInvoker.
 * Each token method clones its request, adds that grant's form parameters to the clone and posts
 * it with IdentityModel's RequestTokenAsync. The caller's request object and its Parameters
 * therefore stay unchanged, and the same request can be sent more than once.
 */
using IdentityModel;
using IdentityModel.Client;
using Microsoft.IdentityModel.Tokens;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{
    internal static class HttpMessageInvokerExtensions
    {

        /// <summary>
        /// Requests an addendum exchange token from EHR authorization server.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A <see cref="TokenResponse"/>.</returns>
        internal static async Task<TokenResponse> RequestAddendumExchangeTokenAsync(this HttpMessageInvoker client, AddendumExchangeTokenRequest request, CancellationToken cancellationToken = default)
        {
            // Required parameters throw before anything is sent: a blank subject token or metadata
            // raises ArgumentException, and a grant_type, subject_token or metadata key already in
            // the copied Parameters raises InvalidOperationException.
            var i = request.Clone();

            i.Parameters.AddRequired(OidcConstants.TokenRequest.GrantType, AddendumExchangeTokenRequest.GRANT_TYPE);
            i.Parameters.AddRequired(OidcConstants.TokenRequest.SubjectToken, request.SubjectToken);
            i.Parameters.AddRequired(AddendumExchangeTokenRequest.METADATA, request.Metadata);

            // subject_token_type defaults to access_token on the request and is left out of the
            // form only when it is set to null or whitespace.
            i.Parameters.AddOptional(OidcConstants.TokenRequest.SubjectTokenType, request.SubjectTokenType);

            return await client.RequestTokenAsync(i, cancellationToken).ConfigureAwait(false);
        }
        internal static async Task<TokenResponse> RequestJWTBearerTokenAsync(this HttpMessageInvoker client, JWTBearerTokenRequest request, CancellationToken cancellationToken = default)
        {
            var i = request.Clone();

            // Same clone-then-add pattern with a fixed custom grant type; the FHIR auth client id
            // and scope are both required.
            i.Parameters.AddRequired(OidcConstants.TokenRequest.GrantType, "urn:meldanix:params:oauth:grant-type:fhir-jwt-bearer");
            i.Parameters.AddRequired("fhir_auth_client_id", request.FhirAuthClientId);
            i.Parameters.AddRequired("fhir_auth_scope", request.FhirAuthScope);

            return await client.RequestTokenAsync(i, cancellationToken).ConfigureAwait(false);
        }

        internal static async Task<TokenResponse> RequestTokenExchangeTokenAsync(this HttpMessageInvoker client, TokenExchangeTokenRequest request, CancellationToken cancellationToken = default)
        {
            var i = request.Clone<TokenExchangeTokenRequest>();

            i.Parameters.AddRequired(OidcConstants.TokenRequest.GrantType, OidcConstants.GrantTypes.TokenExchange);
            i.Parameters.AddRequired(OidcConstants.TokenRequest.SubjectToken, request.SubjectToken);
            // Token exchange requires subject_token and its type; the six optional fields below
            // are posted only when they hold non-blank text.
            i.Parameters.AddRequired(OidcConstants.TokenRequest.SubjectTokenType, request.SubjectTokenType);

            i.Parameters.AddOptional(OidcConstants.TokenRequest.Resource, request.Resource);
            i.Parameters.AddOptional(OidcConstants.TokenRequest.Audience, request.Audience);
            i.Parameters.AddOptional(OidcConstants.TokenRequest.Scope, request.Scope);
            i.Parameters.AddOptional(OidcConstants.TokenRequest.RequestedTokenType, request.RequestedTokenType);
            i.Parameters.AddOptional(OidcConstants.TokenRequest.ActorToken, request.ActorToken);
            i.Parameters.AddOptional(OidcConstants.TokenRequest.ActorTokenType, request.ActorTokenType);

            return await client.RequestTokenAsync(i, cancellationToken).ConfigureAwait(false);
        }

        internal static async Task<JsonWebKeySet> RequestJsonWebKeySetAsync(this HttpMessageInvoker client, string uri)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Get, uri))
            {
                // Asks for the JWK set media type and builds the key set from the response body
                // text; the request and the response are both disposed once the body has been
                // read.
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/jwk-set+json"));
                using (var response = await client.SendAsync(request, default(CancellationToken)).ConfigureAwait(false))
                {
                    return new JsonWebKeySet(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                }
            }
        }
    }
}
