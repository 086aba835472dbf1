using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.ExceptionHandling;

namespace Meldanix.Applications.Web.WebApi
{
    /// <summary>
    /// Custom exception logger, routes exceptions into Diagnostics ErrorViewer
    /// </summary>
    internal class DiagnosticsLogger : IExceptionLogger
    {
        /// <summary>
        /// Logs an error asynchronously
        /// </summary>
        /// <param name="context">Context of error</param>
        /// <param name="cancellationToken">Cancellation token used for asynchronous operation</param>
        /// <returns>Task that returns with result of asynchronous operation</returns>
        public Task LogAsync(ExceptionLoggerContext context, CancellationToken cancellationToken)
        {
            // All Web API exceptions go to the ErrorViewer at Error level with no request message
            // attached.
            ErrorViewerWriter.Write(context.Exception, level: LogLevel.Error);
            // Logging is synchronous, so an already completed task is returned.
            return Task.FromResult(0);
        }
    }
}
