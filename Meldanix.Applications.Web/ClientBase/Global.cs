using System;
using System.Web;
using Meldanix.Applications.Web.SOA;
using Meldanix.Logging;
using Meldanix.Public;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Applications.Web.ClientBase
{
    /// <summary>
    /// The HttpApplication the web client applications (such as ArchiveLink's Global) derive from:
    /// it records the application's start and errors, and ends a core session when the web session
    /// that holds it ends.
    /// </summary>
    public class Global : HttpApplication
    {
        /// <summary>
        /// Records the applications' life events in the log.
        /// </summary>
        public static class EventLogRecord
        {
            public static void ApplicationStart(string applicationName)
            {
                Logger.ILogger.LogTraceProfile(LogLevel.Information, "Application {0} started", applicationName);
            }
        }

        /// <summary>
        /// Logs the error that reached the application; derived applications may handle it further.
        /// </summary>
        protected virtual void Application_Error(Object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            if (exc != null)
            {
                ErrorViewerWriter.Write(exc.GetBaseException());
            }
        }

        /// <summary>
        /// Disconnects the core session as Login.DisconnectSession does, but without the current
        /// request's web session, which no longer exists when Session_End runs.
        /// </summary>
        protected void DisconnectCoreSessionOnSessionEnd(string coreSessionID)
        {
            if (!string.IsNullOrEmpty(coreSessionID))
            {
                var request = Accessor.CreateRequest("OnBase\\Client", "Logout\\DisconnectSession", coreSessionID, false);
                ((IParameterized)request).AddParameter("SessionID", coreSessionID);
                Accessor.ExecuteRequest(request, false);
                Logger.ILogger.LogTraceProfile(LogLevel.Information, "Session End :: Disconnected Core Session {0}", coreSessionID);
            }
        }
    }
}
