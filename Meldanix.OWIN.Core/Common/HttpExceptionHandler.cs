/*
 * Turns unhandled Web API exceptions into bare status-code responses: ResourceNotFoundException
 * becomes 404, KeyValueException 400, ForbiddenException 403 and anything else 500. The type tests
 * also match subclasses. The three types are siblings under RepositoryException, so the order of
 * the tests does not change the outcome.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.ExceptionHandling;
using Meldanix.OWIN.Core.Diagnostics;

namespace Meldanix.OWIN.Core.Common
{
    public class HttpExceptionHandler : IExceptionHandler
    {
        public Task HandleAsync(ExceptionHandlerContext context, CancellationToken cancellationToken)
        {
            if (context.Exception is ResourceNotFoundException)
            {
                context.Result = new ExceptionResult(HttpStatusCode.NotFound);
            }
            else if (context.Exception is KeyValueException)
            {
                context.Result = new ExceptionResult(HttpStatusCode.BadRequest);
            }
            else if (context.Exception is ForbiddenException)
            {
                context.Result = new ExceptionResult(HttpStatusCode.Forbidden);
            }
            else
            {
                context.Result = new ExceptionResult(HttpStatusCode.InternalServerError);
            }
            // The work is synchronous, so an already-completed task is returned.
            return Task.FromResult(context);
        }

        /// <summary>
        /// The response carries only the status code, with no body and no exception details.
        /// </summary>
        private class ExceptionResult : IHttpActionResult
        {
            private HttpStatusCode _statusCode;

            public ExceptionResult(HttpStatusCode statusCode)
            {
                _statusCode = statusCode;
            }

            public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
            {
                return Task.FromResult(new HttpResponseMessage(_statusCode));
            }
        }
    }
}
