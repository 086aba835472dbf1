/*
 * Implements the server diagnostics logger by forwarding errors, messages, traces and warnings to
 * the shared log writers at fixed levels. It also reads the caller's address from the current HTTP
 * request.
 */
using System;
using System.Diagnostics;
using System.Web;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging 
{
    class CoreDiagnosticsLogger : IServerDiagnosticsLogger
    {
        public void WriteError(Exception ex, string errorId = null)
        {
            ErrorViewerWriter.Write(ex, errorId, LogLevel.Error);
        }

        public void WriteErrorMessage(string errorMessage, string module, string @class, string method)
        {
            ErrorViewerWriter.Write(-1, module, @class, method, errorMessage, LogLevel.Error);
        }

        public void WriteTraceMessage(string traceMessage)
        {
            Logger.ILogger.LogWithProfile(LogLevel.Trace, "trace", traceMessage);
        }

        public void WriteWarning(string warningMessage)
        {
            WarningLogWriter.Write(warningMessage);
        }

        public string GetCallerIPAddress()
        {
            // Outside an ASP.NET request, or when the context has no request, the empty string is
            // returned rather than null.
            string callerIPAddress = string.Empty;
            var currentContext = HttpContext.Current;
            if (null != currentContext && null != currentContext.Request)
            {
                callerIPAddress = currentContext.Request.UserHostAddress;
            }
            return callerIPAddress;
        }
    }
}
