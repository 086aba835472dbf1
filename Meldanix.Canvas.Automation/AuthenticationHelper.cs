using System.Diagnostics;
using Meldanix.Services.Client;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// Shares server sessions with the Unity Client through the client domain's session list (the
    /// named shared memory every client process of this logon reads), so a client started with
    /// deferred login can use a session the automation caller already holds.
    /// </summary>
    internal static class AuthenticationHelper
    {
        /// <summary>
        /// Gives the first session in the shared list, or empty strings when there is none.
        /// </summary>
        public static void GetCurrentSession(out string serviceURL, out string datasource, out string sessionID)
        {
            serviceURL = string.Empty;
            datasource = string.Empty;
            sessionID = string.Empty;
            using (ClientDomain.LockDomain())
            {
                ServiceSessionCollection sessions = SessionHandler.GetSessionCollection();
                if (sessions.Count > 0)
                {
                    serviceURL = sessions[0].ServiceLocation;
                    datasource = sessions[0].DataSource;
                    sessionID = sessions[0].SessionID;
                }
            }
        }

        /// <summary>
        /// Adds the session to the shared list under this process; a session already listed is
        /// left as it is.
        /// </summary>
        public static void AddSessionID(string sessionID, string serviceURL, string datasource)
        {
            using (ClientDomain.LockDomain())
            {
                ServiceSessionCollection sessions = SessionHandler.GetSessionCollection();
                if (sessions.FindSessionBySessionId(sessionID) == null)
                {
                    ServiceLocation location = new ServiceLocation(datasource, datasource, serviceURL);
                    sessions.Add(new ServiceSession(sessionID, location, string.Empty, Process.GetCurrentProcess().Id, false, false));
                    SessionHandler.SetSessionCollection(sessions);
                }
            }
        }

        public static void RemoveSessionID(string sessionID)
        {
            ClientDomain.DestroySession(sessionID);
        }
    }
}
