/*
 * Ends a session on a connection. BeginDisconnect queues a DisconnectionClientProcess, and
 * EndDisconnect waits for it, clears the session id and stops automatic dispatch. Disconnect runs
 * both in turn.
 */
using System;

namespace Meldanix.Services.Client
{
    public class DisconnectionProcess
    {
        private ServiceConnectionBase _connection;

        public DisconnectionProcess(ServiceConnectionBase connection)
        {
            _connection = connection;
        }

        public IAsyncResult BeginDisconnect()
        {
            return _connection.BeginClientProcess(new DisconnectionClientProcess(), null, _connection);
        }

        public void EndDisconnect(IAsyncResult result)
        {
            _connection.EndClientProcess(result);

            _connection.SessionID = null;

            RequestManager.Instance.StopAutomaticDispatch();
        }

        public void Disconnect()
        {
            EndDisconnect(BeginDisconnect());
        }
    }
}
