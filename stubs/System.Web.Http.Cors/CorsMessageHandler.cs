// Stand-in for System.Web.Http.Cors.CorsMessageHandler (Microsoft.AspNet.WebApi.Cors is not served).
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace System.Web.Http.Cors
{
    /// <summary>
    /// Answers a preflight (OPTIONS with Access-Control-Request-Method) itself and adds the
    /// allow-origin header to other responses, when the request's origin is allowed.
    /// </summary>
    public class CorsMessageHandler : DelegatingHandler
    {
        private readonly EnableCorsAttribute _policy;

        public CorsMessageHandler(EnableCorsAttribute policy)
        {
            _policy = policy;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var origin = request.Headers.Contains("Origin") ? request.Headers.GetValues("Origin").FirstOrDefault() : null;
            var allowedOrigin = _policy.AllowedOrigin(origin);

            // A preflight from an origin that is not allowed goes on down the pipeline here, and a
            // requested method or header outside the policy is not refused, while Web API's CORS
            // handler answers such preflights with 400 Bad Request.
            if (allowedOrigin != null && request.Method == HttpMethod.Options && request.Headers.Contains("Access-Control-Request-Method"))
            {
                var preflight = new HttpResponseMessage(HttpStatusCode.OK);
                AddOrigin(preflight, allowedOrigin);
                preflight.Headers.Add("Access-Control-Allow-Methods", _policy.Methods.Contains("*") ? request.Headers.GetValues("Access-Control-Request-Method") : _policy.Methods);
                if (_policy.Headers.Count > 0)
                {
                    var requested = request.Headers.Contains("Access-Control-Request-Headers") ? request.Headers.GetValues("Access-Control-Request-Headers") : Enumerable.Empty<string>();
                    preflight.Headers.Add("Access-Control-Allow-Headers", _policy.Headers.Contains("*") ? requested : _policy.Headers);
                }

                return preflight;
            }

            var response = await base.SendAsync(request, cancellationToken);
            if (allowedOrigin != null) AddOrigin(response, allowedOrigin);
            return response;
        }

        private void AddOrigin(HttpResponseMessage response, string allowedOrigin)
        {
            response.Headers.Add("Access-Control-Allow-Origin", allowedOrigin);
            if (_policy.SupportsCredentials) response.Headers.Add("Access-Control-Allow-Credentials", "true");
        }
    }
}
