/*
 * Wraps another action result and, after it runs, sets the response's Authorization header to
 * "token " followed by the AuthToken as base64 of its JSON. This is the same encoding
 * AuthTokenAttribute decodes, so the client can send the issued session token on later calls.
 */
using Meldanix.Authentication;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace Meldanix.Services.Attributes
{
    public class TokenSwapActionResult : IHttpActionResult
    {
        public AuthToken Token { get; private set; }
        public IHttpActionResult InnerResult { get; private set; }

        public TokenSwapActionResult(AuthToken token, IHttpActionResult innerResult)
        {
            Token = token;
            InnerResult = innerResult;
        }

        public async Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            HttpResponseMessage response = await InnerResult.ExecuteAsync(cancellationToken);

            string tokenString = "token " + serializeToken(Token);

            // Removing first makes the header hold exactly one value even if the inner result
            // already set one.
            response.Headers.Remove("Authorization");
            response.Headers.Add("Authorization", tokenString);

            return response;
        }

        private static string serializeToken(AuthToken token)
        {
            string jsonString =
                Newtonsoft.Json.JsonConvert.SerializeObject(token, Newtonsoft.Json.Formatting.None);
            return Convert.ToBase64String(
                System.Text.Encoding.UTF8.GetBytes(jsonString)
            );
        }
    }
}
