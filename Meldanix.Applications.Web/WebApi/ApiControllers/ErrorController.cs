using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace Meldanix.Applications.Web.WebApi.ApiControllers
{
    /// <summary>
    /// Web API error controller.
    /// </summary>
    public class ErrorController : ApiController
    {
        /// <summary>
        /// Handler for not found errors.  This method returns an HTTP 404 code for the
        /// GET, POST, DELETE and PATCH verbs.
        /// </summary>
        /// <returns>an HttpResponseMessage with code 404</returns>
        [HttpGet]
        [HttpPost]
        [HttpDelete]
        [HttpPatch]
        [AllowAnonymous]
        public HttpResponseMessage HandleNotFound()
        {
            // A plain 404 with no body; AllowAnonymous lets unauthenticated requests to unknown
            // routes get this 404 as well.
            return new HttpResponseMessage(HttpStatusCode.NotFound);
        }
    }
}
