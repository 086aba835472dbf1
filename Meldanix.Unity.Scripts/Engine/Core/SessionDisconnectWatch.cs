using Meldanix.Core;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    /// <summary>
    /// Class that manages the clean-up of unity resources for a given session.
    /// </summary>
    internal class SessionDisconnectWatch
    {
        /// <summary>
        /// Creates the event handler that will clean up our session resources.
        /// </summary>
        public void Register(Session session, ISessionManagementService service)
        {
            // See if we've already registered for this session, if so bail out.
            if (session.Cache.ContainsKey(CacheKey.SessionDisconnectWatchToken))
            {
                // The unlocked check lets the common case skip the lock; the locked recheck below
                // is what actually prevents a double registration.
                return;
            }

            // No token, lock the session and see if someone else already registered while we waited
            lock (session.SyncLock)
            {
                // Two threads can both pass the unlocked check, so without this recheck each would
                // attach its own disconnect handler and cleanup would run twice.
                if (session.Cache.ContainsKey(CacheKey.SessionDisconnectWatchToken))
                {
                    // Session lock released, token found, bail out.
                    return;
                }

                // Token missing, register and set token.
                AddSessionDisconnectedEventHandler(session, service);
                // The token is added only after the handler is attached, so a failure while
                // attaching leaves no token and a later call can try again.
                session.Cache.AddItem(CacheKey.SessionDisconnectWatchToken, null, false);
            }
        }

        /// <summary>
        /// Adds the event handler that will clean up our session resources.
        /// </summary>
        private void AddSessionDisconnectedEventHandler(Session session, ISessionManagementService service)
        {
            UnityScriptTraceLogWriter.Write("Registering session disconnect event for session {0} on data source {1}.", session.ID, session.DataSourceName);

            // The handler uses the session carried by the event arguments, and the lambda keeps
            // the service alive for as long as the session holds the handler.
            session.SessionDisconnected += (o, a)
                => Session_SessionDisconnected(a.Session, service);
        }

        private static void Session_SessionDisconnected(Session session, ISessionManagementService service)
        {
            service.CleanupSession(session);
            // The token is removed after cleanup so that a later Register call on the same session
            // attaches a fresh handler.
            session.Cache.RemoveItem<CoreScriptExecutionService>(CacheKey.SessionDisconnectWatchToken, false);
            UnityScriptTraceLogWriter.Write("Unregistered session disconnect event for session {0} on data source {1}.", session.ID, session.DataSourceName);
        }
    }
}
