/*
 * Builds the HTTP response for a failed authentication. When a redirect URI was supplied it
 * returns a 302 redirect to that URI; otherwise it returns a 401 whose body is the status name.
 * The response is built synchronously and returned as an already completed task, and the
 * cancellation token is not consulted.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;

namespace Meldanix.Services
{
    /// <summary>
    /// <see cref="IHttpActionResult"/> for http responses to authentication failures
    /// </summary>
    public class AuthFailureResult : IHttpActionResult
    {
        /// <summary>
        /// The request creates the redirect response and is attached to both kinds of response.
        /// </summary>
        private HttpRequestMessage _request;
        private Uri _redirectUri;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="request"></param>      
        public AuthFailureResult(HttpRequestMessage request)
        {
            _request = request;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="redirectUri"></param>
        public AuthFailureResult(HttpRequestMessage request, Uri redirectUri) 
            : this(request)
        {
            _redirectUri = redirectUri;
        }

        /// <summary>
        /// Define result to execute an authentication failure.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            HttpResponseMessage resp = null;
            if (_redirectUri != null)
            {
                // HttpStatusCode.Redirect is 302, and its enum name "Redirect" becomes the reason
                // phrase; the Location header carries the target.
                resp = _request.CreateResponse(HttpStatusCode.Redirect);
                resp.RequestMessage = _request;
                resp.Headers.Location = _redirectUri;
                resp.ReasonPhrase = HttpStatusCode.Redirect.ToString();
            }
            else
            {            
                // The body repeats the reason phrase, so the client receives the text
                // "Unauthorized".
                resp = new HttpResponseMessage(HttpStatusCode.Unauthorized);
                resp.RequestMessage = _request;
                resp.ReasonPhrase = HttpStatusCode.Unauthorized.ToString();
                resp.Content = new StringContent(resp.ReasonPhrase);
            }
            return Task.FromResult(resp);
        }
    }
}
