/*
 * Connects to a server while holding the cross-process domain lock for the whole lifetime of the
 * object, and prefers sessions already recorded in the shared session collection. BeginConnect
 * first reuses a session tied to this process id. Otherwise it chooses by how many sessions exist:
 * with none it performs a real login using information from OnSessionInfoRequired, with one it
 * joins that session, and with several it asks the MultipleExistingSessions event to choose.
 * Reused sessions are marked completed and invoke the callback before BeginConnect returns. A real
 * login finishes in connectCallback, which registers the new session with ClientDomain.
 */
using System;
using System.Diagnostics;
using Meldanix.Types;

namespace Meldanix.Services.Client {
    public class ConnectProcessDomain : ConnectProcess {
        public event EventHandler<MultipleExistingSessionsEventArgs> MultipleExistingSessions;

        public ConnectProcessDomain() {
            // The domain semaphore is held from construction until Dispose, so the instance must
            // be disposed before any other LockDomain caller can proceed.
            _lock = ClientDomain.LockDomain();
        }

        private string OnMultipleExistingSessions() {
            if (MultipleExistingSessions != null) {
                MultipleExistingSessionsEventArgs args = new MultipleExistingSessionsEventArgs();
                MultipleExistingSessions(this, args);
                return args.SessionId;
            }
            // Without a handler there is no way to choose among sessions, so the connect fails.
            throw new InvalidOperationException("Multiple Existing Sessions with nothing attached to event.");
        }

        #region IConnectProcess Members

        public override IAsyncResult BeginConnect(AsyncCallback callback, object state) {
            AcquireSessionAsyncResult asr = new AcquireSessionAsyncResult();
            asr.AsyncState = state;
            ServiceSessionCollection sessColl = SessionHandler.GetSessionCollection();
            // A session already tied to this pid is reused and completed at once.
            ServiceSession sess = sessColl.FindSessionByPid(Process.GetCurrentProcess().Id);
            if (sess != null) {
                asr.CompletedSynchronously = false;
                asr.ServiceSession = sess;
                asr.IsCompleted = true;
                asr.ConnectResult = new EmptyAsyncResult();
                ConnectSuccess = true;
                ClientDomain.SetCurrentServiceSession(sess);
                if (callback != null)
                    callback(asr);
            } else {
                switch (sessColl.Count) {
                    case 0:
                        asr.Callback = callback;

                        ServiceLocationRequiredEventArgs e;
                        // Login information is requested only on the first connect or when
                        // retrying, so a retry collects fresh credentials while a repeat connect
                        // reuses _sli.
                        if (_sli == null || State == ProcessState.Retrying)
                        {
                            e = OnSessionInfoRequired();
                            if (e.Cancel)
                            {
                                // On cancel the result is returned without a ConnectResult or
                                // completion, and the callback is not called.
                                State = ProcessState.Cancelling;
                                break;
                            }

                            _sli = e.ServiceLoginInformation;
                        }

                        asr.CompletedSynchronously = true;
                        asr.ServiceLoginInformation = _sli;
                        asr.ConnectResult = BeginConnect(_sli, new AsyncCallback(connectCallback), asr);

                        break;
                    case 1: // if there is only a single server, and we came this far, yay go with it.
                        int myPid = Process.GetCurrentProcess().Id;
                        ServiceSession ss = sessColl[0];
                        // A negative pid marks a process attached to a COM-hosted session, as in
                        // ClientDomain.ConnectToExistingSession, and the pid is added only if
                        // neither sign is present; for example, pid 4120 joining a COM-host
                        // session adds -4120.
                        if (!ss.PidList.Contains(myPid)
                            && !ss.PidList.Contains(-myPid)) // -myPid indicates a child process of a com host
                        {
                            if (ss.IsCOMHost) {
                                ss.PidList.Add(-myPid);
                            } else {
                                ss.PidList.Add(myPid);
                            }
                        }
                        asr.CompletedSynchronously = false;
                        asr.ServiceSession = ss;
                        asr.IsCompleted = true;
                        asr.ConnectResult = new EmptyAsyncResult();
                        ConnectSuccess = true;
                        ClientDomain.SetCurrentServiceSession(ss);

                        if (callback != null)
                            callback(asr);

                        break;
                    default:
                        string sessionID = OnMultipleExistingSessions();
                        ServiceSession newSess = sessColl.FindSessionBySessionId(sessionID);
                        // A session id from the handler that is not found in the collection ends
                        // in ApplicationException.
                        if (newSess == null)
                            throw new ApplicationException("No valid session found for " + sessionID);

                        asr.CompletedSynchronously = false;
                        asr.ServiceSession = newSess;
                        asr.IsCompleted = true;
                        asr.ConnectResult = new EmptyAsyncResult();
                        ConnectSuccess = true;
                        ClientDomain.SetCurrentServiceSession(newSess);
                        if (callback != null) {
                            callback(asr);
                        }

                        break;
                }
            }
            return asr;
        }

        private void connectCallback(IAsyncResult result) {
            // The inner result is expected to be the ClientProcessAgent from the base
            // BeginConnect, whose AsyncState is the asr passed in.
            ClientProcessAgent cpa = result as ClientProcessAgent;
            ProcessResponse(cpa.ClientProcess as ConnectClientProcess);
            AcquireSessionAsyncResult asr = result.AsyncState as AcquireSessionAsyncResult;
            // Only a non-empty session id is registered, but a failed login still reaches the
            // caller's callback.
            if (ConnectProcessResults != null && !string.IsNullOrEmpty(ConnectProcessResults.SessionId)) {
                ServiceLoginInformation sli = asr.ServiceLoginInformation;
                ClientDomain.SetCurrentServiceSession(
                    new ServiceSession(
                        ConnectProcessResults.SessionId,
                        sli.ServiceLocation,
                        sli.UserName,
                        Process.GetCurrentProcess().Id,
                        sli.IsComHost,
                        ConnectProcessResults.PasswordExpired));
            }
            // AsyncState is swapped to this process while the caller's callback runs, so the
            // callback sees the process as the result's state, and it is then restored to asr.
            cpa.AsyncState = this;
            if (asr.Callback != null)
                asr.Callback(result);
            cpa.AsyncState = asr;
        }

        #endregion

        protected override void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    _lock.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(isDisposing);
        }

        private System.IDisposable _lock;
        private ServiceLoginInformation _sli;
        private bool _isDisposed;

        /// <summary>
        /// Placeholder for a connect that never contacted a server; only AsyncWaitHandle is usable,
        /// and the other members throw NotImplementedException.
        /// </summary>
        private class EmptyAsyncResult : IAsyncResult {
            #region IAsyncResult Members

            public object AsyncState {
                get { throw new NotImplementedException(); }
            }

            public System.Threading.WaitHandle AsyncWaitHandle {
                // A new, already signalled event is returned on each access, so every wait
                // finishes at once.
                get { return new System.Threading.ManualResetEvent(true); }
            }

            public bool CompletedSynchronously {
                get { throw new NotImplementedException(); }
            }

            public bool IsCompleted {
                get { throw new NotImplementedException(); }
            }

            #endregion
        }
    }
}
