/*
 * Writes every unhandled Web API exception as error text through a named OWIN logger. It logs the
 * exception's message and, when there is one, its immediate inner exception's message, with no
 * stack traces and no deeper nesting.
 */
using System.Web.Http.ExceptionHandling;
using Microsoft.Owin.Logging;

namespace Meldanix.OWIN.Core.Common
{
    public class UnhandledExceptionLogger : ExceptionLogger
    {
        private readonly ILogger _logger;

        public UnhandledExceptionLogger(ILoggerFactory loggerFactory)
        {
            if (loggerFactory == null)
            {
                throw new System.ArgumentNullException("loggerFactory");
            }

            this._logger = loggerFactory.Create("Meldanix.OWIN.Core.UnhandledExceptionLogger");
        }

        public override bool ShouldLog(ExceptionLoggerContext context)
        {
            // Returning true overrides the base class's check, so every exception that reaches
            // this logger is written.
            return true;
        }

        public override void Log(ExceptionLoggerContext context)
        {
            if (context != null)
            {
                _logger.WriteError(context.Exception.Message);
                if (context.Exception.InnerException != null)
                {
                    _logger.WriteError(context.Exception.InnerException.Message);
                }
            }
        }
    }
}
