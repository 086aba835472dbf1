/*
 * Holds one desktop session with an application server. ConnectAsync logs in through a connect
 * process, wraps the new session in the nested RepositoryServiceConnection and starts a Heartbeat
 * that pings every five minutes. Every public Execute method goes through a one-slot semaphore, so
 * only one request, process or whole begin/end poll loop is in flight at a time; the Unsafe
 * helpers assume the caller already holds that slot. After connecting, the nested connection swaps
 * the login for a long-lived token, renews it on a timer and uses it to reconnect quietly when the
 * session is lost, then raises SessionReconnected. Disconnect sets a flag that makes a running
 * poll loop ask the server to cancel, which frees the semaphore so the disconnect request can go
 * out.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Server
{
    /// <summary>
    /// Manages the connection to the server.
    /// </summary>
    public class AppServerConnection : IDisposable
    {
        /// <summary>
        /// Used by CreateServiceLoginInformation and to choose the domain flag when the session
        /// object is created.
        /// </summary>
        private readonly ConnectParameters _connectParams;
        private readonly IServiceClientInternal _serviceClient;
        /// <summary>
        /// An initial count of 1 makes it a mutex over _serviceConnection. Every Execute method
        /// waits on it and releases it in finally, and a begin/end request holds it for its whole
        /// polling loop.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Null until ConnectAsync succeeds and again after Disconnect. IsConnected, SessionID and
        /// the Unsafe helpers all check it.
        /// </summary>
        private RepositoryServiceConnection _serviceConnection;
        /// <summary>
        /// Cached so that a second ConnectAsync on a live connection returns the earlier results
        /// without logging in again.
        /// </summary>
        private ConnectProcessResults _connectResults;
        private readonly Heartbeat _heartbeat = new Heartbeat();
        /// <summary>
        /// True only while Disconnect runs. UnsafeExecuteBeginEndRequestAsync reads it on each poll
        /// and turns it into a cancel request.
        /// </summary>
        private bool _disconnectPending;
        private bool _isDisposed;

        /// <summary>
        /// Only checks the URL and builds the service client; no network call happens until
        /// ConnectAsync. A null, empty or whitespace URL throws ArgumentException.
        /// </summary>
        public AppServerConnection(ConnectParameters connectParams)
        {
            if (string.IsNullOrWhiteSpace(connectParams.AppServerURL))
            {
                throw new ArgumentException("An application server URL must be specified");
            }

            _connectParams = connectParams;
            // The same client is used afterwards by the connect process, the session object and
            // the heartbeat.
            _serviceClient = ServiceClientFactory.GetServiceClient(connectParams.AppServerURL, Meldanix.Services.Client.ServiceClientType.Desktop, new DesktopClientState(), "");
        }

        public bool IsConnected
        {
            get
            {
                // False whenever no session object exists; otherwise the session object's own
                // state decides.
                return _serviceConnection == null ? false : _serviceConnection.IsConnected;
            }
        }

        public IServiceClientInternal ServiceClient
        {
            get { return _serviceClient; }
        }

        public string SessionID
        {
            // Returns an empty string, not null, when there is no session. ExecuteRequest and
            // Disconnect send this value as the session id.
            get { return _serviceConnection == null ? String.Empty : _serviceConnection.SessionID; }
        }

        /// <summary>
        /// Session object created by ServiceConnectionFactory that handles loss and reconnection.
        /// InitializeAsync must run after the session exists, because it gets the reconnect token
        /// through the owner's ExecuteRequestAsync. Until then _serviceReconnectLogin is null, so a
        /// session lost before that point is aborted rather than reconnected.
        /// </summary>
        private class RepositoryServiceConnection : ServiceConnection
        {
            /// <summary>
            /// Tokens are requested with a 36-hour lifetime and the renew timer fires every 35
            /// hours, which leaves a one-hour margin before expiry.
            /// </summary>
            private static readonly TimeSpan ReconnectTokenLifetime = TimeSpan.FromHours(36);
            private static readonly TimeSpan RenewReconnectToken = TimeSpan.FromHours(35);

            private readonly object _lock = new object();
            private AppServerConnection _conn;
            private ServiceLoginInformation _serviceReconnectLogin;
            private Timer _renewReconnectTokenTimer;

            public RepositoryServiceConnection()
            {
                // Handlers are attached in the constructor, so they are in place as soon as the
                // factory creates the instance.
                this.SessionLost += RepositoryServiceConnection_SessionLost;
                this.ReconnectSession += RepositoryServiceConnection_ReconnectSession;
            }

            /// <summary>
            /// Turns the original login into a token login: the token replaces the credentials, the
            /// password is blanked, and renewal starts. The sli object is the same one ConnectAsync
            /// gave the connect process, and it is changed in place. If getting the token throws,
            /// the exception reaches ConnectAsync after the session is already open, and the timer
            /// is not started.
            /// </summary>
            public async Task InitializeAsync(AppServerConnection conn, ServiceLoginInformation sli)
            {
                Guard.VerifyArgumentNotNull(conn, "conn");
                Guard.VerifyArgumentNotNull(sli, "sli");
                _conn = conn;
                _serviceReconnectLogin = sli;
                _serviceReconnectLogin.AuthenticationType = ServiceLoginInformation.AuthType.OnbaseToken;
                _serviceReconnectLogin.TokenModel = await AcquireReconnectTokenAsync();
                _serviceReconnectLogin.Password = String.Empty;
                StartRenewReconnectTokenTimer();
            }

            /// <summary>
            /// Sends GetLongLivedToken with the lifetime in ticks (36 hours is 1,296,000,000,000
            /// ticks) and the product and token type as longs. It then builds the token model from
            /// the returned tokenModel element and stamps the same type and product on it.
            /// </summary>
            private async Task<Common.Core.Model.TokenLoginModel> AcquireReconnectTokenAsync()
            {
                ConfigurationLog.Write("Acquiring reconnect token...");
                var req = new Request();
                req.ServiceProvider = "CANVAS";
                req.Name = "Core\\TokenAdministration\\GetLongLivedToken";
                req.AddParameter("tokenTimespan", ReconnectTokenLifetime.Ticks);
                req.AddParameter("tokenProduct", (long)CoreAccessTokenProduct.OnBaseClient);
                req.AddParameter("tokenType", (long)CoreAccessTokenType.ImanagePlugin);
                // Goes through ExecuteRequestAsync, so it waits for the semaphore like any other
                // caller. If the owner has no session, the task is cancelled.
                var resp = await _conn.ExecuteRequestAsync(req);
                var token = new Common.Core.Model.TokenLoginModel(resp.Parameters.AccessElement("tokenModel") as Element);
                token.TokenType = CoreAccessTokenType.ImanagePlugin;
                token.Product = CoreAccessTokenProduct.OnBaseClient;
                ConfigurationLog.Write("Acquired reconnect token");
                return token;
            }

            /// <summary>
            /// Called from the renew timer. It returns without doing anything until InitializeAsync
            /// has stored the login. It sends the current token with a fresh 36-hour lifetime and
            /// replaces TokenModel with the newTokenModel result, so a later reconnect uses the
            /// renewed token.
            /// </summary>
            private async Task RenewReconnectTokenAsync()
            {
                if (_serviceReconnectLogin == null)
                {
                    return;
                }

                ConfigurationLog.Write("Renewing reconnect token...");
                var req = new Request();
                req.ServiceProvider = "CANVAS";
                req.Name = "Core\\TokenAdministration\\RenewToken";
                req.AddParameter("tokenToRenew", _serviceReconnectLogin.TokenModel.Token);
                req.AddParameter("tokenTimespan", ReconnectTokenLifetime.Ticks);
                req.AddParameter("tokenProduct", (long)CoreAccessTokenProduct.OnBaseClient);
                req.AddParameter("tokenType", (long)CoreAccessTokenType.ImanagePlugin);
                var resp = await _conn.ExecuteRequestAsync(req);
                var token = new Common.Core.Model.TokenLoginModel(resp.Parameters.AccessElement("newTokenModel") as Element);
                token.TokenType = CoreAccessTokenType.ImanagePlugin;
                token.Product = CoreAccessTokenProduct.OnBaseClient;

                _serviceReconnectLogin.TokenModel = token;
                ConfigurationLog.Write("Renewed reconnect token");
            }

            /// <summary>
            /// Creates a timer only when none exists. The first tick comes 35 hours after start
            /// (126,000,000 ms, which fits in the int the Timer takes) and then every 35 hours. The
            /// renewal runs detached, so the timer callback returns at once.
            /// </summary>
            private void StartRenewReconnectTokenTimer()
            {
                if (_renewReconnectTokenTimer == null)
                {
                    lock (_lock)
                    {
                        _renewReconnectTokenTimer = new Timer(state => 
                        {
                            try
                            {
                                AsyncUtils.RunAndDontWait(() => RenewReconnectTokenAsync());
                            }
                            catch 
                            {
                                // We can't let an exception reach the Timer's thread, so we'll stop the Timer
                                StopRenewReconnectTokenTimer();
                            }
                        }, 
                        null, (int)RenewReconnectToken.TotalMilliseconds, (int)RenewReconnectToken.TotalMilliseconds);
                    }
                }
            }

            /// <summary>
            /// Checks again inside the lock, so two concurrent callers dispose the timer only once.
            /// After this, StartRenewReconnectTokenTimer can create a new one.
            /// </summary>
            private void StopRenewReconnectTokenTimer()
            {
                if (_renewReconnectTokenTimer != null)
                {
                    lock (_lock)
                    {
                        if (_renewReconnectTokenTimer != null)
                        {
                            _renewReconnectTokenTimer.Dispose();
                            _renewReconnectTokenTimer = null;
                        }
                    }
                }
            }

            /// <summary>
            /// Stops both timers so that no ping or renewal runs against the dead session.
            /// Reconnect is chosen only when InitializeAsync has stored a token login; otherwise
            /// the session is aborted.
            /// </summary>
            private void RepositoryServiceConnection_SessionLost(object sender, SessionLostEventArgs args)
            {
                _conn._heartbeat.Stop();
                StopRenewReconnectTokenTimer();
                args.Action = _serviceReconnectLogin != null
                    ? SessionAction.Reconnect
                    : SessionAction.Abort;
                ConfigurationLog.Write("Application server connection lost (session id: {0})", args.SessionId);
            }

            /// <summary>
            /// Runs a quiet reconnect with the stored token login. On success it passes the new
            /// session id and the connect results back through args, restarts the heartbeat and
            /// token renewal, and raises SessionReconnected on the owner. ServiceLoginInformation
            /// is copied back whether or not the reconnect worked.
            /// </summary>
            private void RepositoryServiceConnection_ReconnectSession(object sender, ReconnectSessionEventArgs args)
            {
                using (var reconnect = new ReconnectProcess())
                {
                    ConfigurationLog.Write("Reconnecting to application server...");
                    var connectResult = reconnect.Connect(_serviceReconnectLogin, quietMode: true);
                    if (reconnect.ConnectSuccess)
                    {
                        args.NewSessionId = reconnect.ConnectProcessResults.SessionId;
                        args.ConnectProcessResults = connectResult;

                        // We want to retain the equivalent of the initial connection with a new token,
                        // so get a new one asynchronously and record it post-reconnect.
                        AsyncUtils.RunAndDontWait(async () =>
                        {
                            // Runs detached after the handler returns, so the token can be
                            // replaced after the heartbeat and timer have already restarted.
                            _serviceReconnectLogin.TokenModel = await AcquireReconnectTokenAsync();
                        });

                        // SessionLost disposed the old ping timer, so Start stores the new session
                        // id and Resume creates a fresh timer that pings with it.
                        _conn._heartbeat.Start(_conn._serviceClient, args.NewSessionId);
                        StartRenewReconnectTokenTimer();
                        _conn.OnSessionReconnected();
                        ConfigurationLog.Write("Reconnected to application server (session id: {0})", args.NewSessionId);
                    }
                    args.ServiceLoginInformation = reconnect.ServiceLoginInformation;
                }
            }            
        }

        /// <summary>
        /// Keeps the session alive with a Ping every PING_FREQUENCY ms (300000, five minutes); the
        /// first ping comes five minutes after Resume. It calls the service client directly rather
        /// than through the semaphore, so a ping does not wait behind a long poll loop. A failed
        /// ping stops the timer, and nothing restarts it until Start is called again.
        /// </summary>
        class Heartbeat : IDisposable
        {
            private IServiceClient _serviceClient;
            private string _sessionID;
            private Timer _timer;
            private bool _isDisposed;
            private object _lock = new object();
            private int PING_FREQUENCY = 300000;

            public Heartbeat() { }

            /// <summary>
            /// Stores the client and session before resuming. If a timer is already running it
            /// keeps running, and later ticks read the new session id.
            /// </summary>
            public void Start(IServiceClient serviceClient, string sessionID)
            {
                _serviceClient = serviceClient;
                _sessionID = sessionID;
                Resume();
            }

            /// <summary>
            /// Double-checked: the unlocked test skips the lock in the common case, and the locked
            /// test keeps two callers from both creating a timer.
            /// </summary>
            public void Resume()
            {
                if (_timer == null)
                {
                    lock (_lock)
                    {
                        if (_timer == null)
                        {
                            _timer = new Timer(OnHeartbeat, null, PING_FREQUENCY, PING_FREQUENCY);
                        }
                    }
                }
            }

            public void Stop()
            {
                if (_timer != null)
                {
                    lock (_lock)
                    {
                        if (_timer != null)
                        {
                            _timer.Dispose();
                            _timer = null;
                        }
                    }
                }
            }

            /// <summary>
            /// Runs on a timer thread. The ping carries its own authentication token holding the
            /// session id. Any failure, from Execute or from Validate, is caught so nothing escapes
            /// to the timer thread.
            /// </summary>
            private void OnHeartbeat(object state)
            {
                // Send ping request asynchronously so that requests on the main thread are not blocked.
                var request = new Request();
                request.ServiceProvider = "Utility";
                request.Name = "Ping";
                var auth = new AuthenticationToken();
                auth.AddParameter("sessionID", _sessionID);
                request.AuthenticationToken = auth;
                var reqList = new RequestList();
                reqList.Add(request);
                try
                {
                    var results = _serviceClient.Execute(reqList);
                    results[0].Validate();
                }
                catch (Exception) // error on ping connection, we're disconnected
                {
                    this.Stop();
                }
            }

            #region IDisposable implementation
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The flag makes repeated Dispose calls do nothing. The timer is disposed the same way
            /// Stop does it.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!_isDisposed)
                {
                    _isDisposed = true;
                    if (disposing)
                    {
                        if (_timer != null)
                        {
                            _timer.Dispose();
                            _timer = null;
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Expresses the desire to connect to the server.
        /// </summary>
        /// <param name="progress">An interface for displaying application feedback.</param>
        /// <param name="cancellation">Provides the ability to cancel the operation.</param>
        /// <returns>A task that returns <see cref="ConnectProcessResults"/> upon successful connection. The task will throw OperationCanceledException upon cancellation.</returns>
        public async Task<ConnectProcessResults> ConnectAsync(IProgress<RepositoryProgressInfo> progress, CancellationToken cancellation)
        {
            // Returns the cached results when already connected. If an earlier session now reads
            // as not connected, the code below logs in again and replaces it.
            if (IsConnected)
            {
                return _connectResults;
            }

            // Built once and shared: the connect process reads it through ServiceLocationRequired,
            // and after login InitializeAsync turns it into the reconnect login.
            var sli = CreateServiceLoginInformation(_connectParams);
            // An empty progress report, sent only when a progress sink was given.
            progress?.Report(new RepositoryProgressInfo());

            var connectProc = new ConnectProcess();
            connectProc.ConnectProcessLogin += (s, a) =>
            {
                a.LicenseConsumeType = LicenseConsumeType.ClientDocumentServices;
            };
            connectProc.ServiceLocationRequired += (s, a) => a.ServiceLoginInformation = sli;
            Exception serviceException = null;
            // Captured so that a failed connect is reported with the service's own exception
            // instead of as a cancellation.
            connectProc.ServiceExceptionOccured += (s, a) => serviceException = a.Exception;

            // Turns the callback-style BeginConnect/EndConnect pair into a task the caller can
            // await.
            var tcs = new TaskCompletionSource<ConnectProcessResults>();

            // Cancelling the token asks the connect process to stop. The registration is disposed
            // in the callback once EndConnect returns.
            var ctr = cancellation.Register(() =>
            {
                connectProc.Cancel();
            });

            connectProc.BeginConnect(_serviceClient, iar =>
            {
                try
                {
                    _connectResults = connectProc.EndConnect(iar);
                    ctr.Dispose();
                    // A null result from EndConnect means no session. It is a failure if the
                    // service reported an exception; otherwise it is a cancellation, which the
                    // awaiting caller sees as OperationCanceledException.
                    if (_connectResults == null && serviceException != null)
                    {
                        tcs.TrySetException(serviceException);
                    }
                    else if (_connectResults == null)
                    {
                        tcs.TrySetCanceled();
                    }
                    else
                    {
                        try
                        {
                            var sessionID = _connectResults.SessionId;
                            ConfigurationLog.Write("Connected to application server (session id: {0})", sessionID);

                            // The session object must exist before the task completes, because the
                            // code after the await uses it. The third argument is true for Domain
                            // and DomainInteractive logins.
                            _serviceConnection = ServiceConnectionFactory.CreateConnection<RepositoryServiceConnection>(
                                _serviceClient,
                                sessionID,
                                _connectParams.AuthenticationType == RepositoryAuthenticationType.Domain || _connectParams.AuthenticationType == RepositoryAuthenticationType.DomainInteractive,
                                false);
                            // The heartbeat starts with the first session id; reconnects restart
                            // it with later ids.
                            _heartbeat.Start(_serviceClient, sessionID);
                            tcs.TrySetResult(_connectResults);
                        }
                        catch (Exception ex)
                        {
                            tcs.TrySetException(ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            }, null);

            var results = await tcs.Task; // Let tcs.TrySetException or tcs.TrySetCanceled throw on fail
            // Gets the reconnect token through ExecuteRequestAsync, which needs the
            // _serviceConnection set in the callback. An exception here propagates to the caller.
            await _serviceConnection.InitializeAsync(this, sli);
            return results;
        }


        /// <summary>
        /// Does nothing when not connected. It stops the heartbeat first so no ping is sent while
        /// disconnecting, then sends the disconnect request through the semaphore. Any exception
        /// from that request is swallowed, and the session is cleared either way.
        /// </summary>
        public async Task Disconnect()
        {
            if (!IsConnected)
                return;

            _heartbeat.Stop();

            var request = new Request();
            request.ServiceProvider = "OnBase\\desktop";
            request.Name = "desktop\\disconnect";
            request.AddParameter("sessionid", SessionID);

            try
            {
                // This flag makes any running begin/end poll loop send a cancel request on its
                // next poll. It is reset once the disconnect has finished.
                this._disconnectPending = true; // inform processes to cancel

                // This waits on the semaphore. If a begin/end loop holds it, the await lasts until
                // that loop sees _disconnectPending, gets the server's cancelled reply and throws.
                await this.ExecuteRequestAsync(request).ConfigureAwait(false);
            }
            catch (Exception)
            {

            }
            // Cleared after the request, so later calls see IsConnected as false and the Unsafe
            // helpers cancel at once.
            _serviceConnection = null;
            this._disconnectPending = false;
        }
        /// <summary>
        /// Blocking version: waits on the semaphore, adds a session-id token when the request has
        /// none, and runs BeginExecute/EndExecute on the calling thread. An empty result list
        /// throws; otherwise the first result is cast to Response and validated before it is
        /// returned.
        /// </summary>
        public Response ExecuteRequest(Request request)
        {
            try
            {
                _semaphore.Wait();
                if (request.AuthenticationToken == null)
                {
                    var auth = new AuthenticationToken();
                    auth.AddParameter("sessionID", SessionID);
                    request.AuthenticationToken = auth;
                }
                var reqList = new RequestList();
                reqList.Add(request);
                var iar = _serviceConnection.BeginExecute(reqList, null, null);
                var results = _serviceConnection.EndExecute(iar);
                if (results == null || results.Count == 0)
                {
                    throw new Exception(string.Format("No response recieved for [{0}]{1}", request.ServiceProvider, request.Name));
                }
                var response = (Response)results[0];
                response.Validate();
                return response;
            }
            finally
            {
                _semaphore.Release();
            }
        }
        public async Task<Response> ExecuteRequestAsync(Request request)
        {
            try
            {
                // Waits for the semaphore without blocking a thread, then delegates. The slot is
                // released when the inner task finishes, not when it starts.
                await _semaphore.WaitAsync().ConfigureAwait(false);
                return await UnsafeExecuteRequestAsync(request).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        /// <summary>
        /// Assumes the caller holds the semaphore. With no session the task is cancelled at once
        /// rather than throwing. Unlike ExecuteRequest, it adds no session token. The callback maps
        /// OperationCanceledException to cancellation, logs service and other failures with the
        /// request's provider and name, and passes them to the task.
        /// </summary>
        private Task<Response> UnsafeExecuteRequestAsync(Request request)
        {
            var reqList = new RequestList();
            reqList.Add(request);
            var tcs = new TaskCompletionSource<Response>();
            if (_serviceConnection == null)
            {
                tcs.TrySetCanceled();
            }
            else
            {
                _serviceConnection.BeginExecute(reqList, iar =>
                {
                    try
                    {
                        var results = _serviceConnection.EndExecute(iar);
                        if (results == null || results.Count == 0)
                        {
                            throw new Exception(string.Format("No response recieved for [{0}]{1}", request.ServiceProvider, request.Name));
                        }
                        var response = (Response)results[0];
                        response.Validate();
                        tcs.TrySetResult(response);
                    }
                    catch (OperationCanceledException)
                    {
                        tcs.TrySetCanceled();
                    }
                    catch (Meldanix.Public.ServiceException ex)
                    {
                        // A standard failure
                        ConfigurationLog.Write("Service failure for [{0}]{1}: {2}", request.ServiceProvider, request.Name, ex.Error.Message);
                        tcs.TrySetException(ex);
                    }
                    catch (Exception ex)
                    {
                        ConfigurationLog.Write("General failure for [{0}]{1}: {2}", request.ServiceProvider, request.Name, ex.Message);
                        tcs.TrySetException(ex);
                    }
                }, null);
            }
            return tcs.Task;
        }

        /// <summary>
        /// Invokes a long-running service method
        /// </summary>
        /// <param name="request">An application server request.</param>
        /// <returns>An <see cref="Response"/>.</returns>
        public async Task<Response> ExecuteLongRunningRequestAsync(Request request)
        {
            // Takes the same path as ExecuteRequestAsync: one semaphore slot and a single
            // BeginExecute/EndExecute round trip.
            try
            {
                await _semaphore.WaitAsync().ConfigureAwait(false);
                return await UnsafeExecuteRequestAsync(request).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<ClientProcess> ExecuteProcessAsync(ClientProcess process)
        {
            try
            {
                // Runs a client process under the semaphore; the process object returned by
                // EndClientProcess is the result.
                await _semaphore.WaitAsync().ConfigureAwait(false);
                return await UnsafeExecuteProcessAsync(process).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        /// <summary>
        /// Same contract as UnsafeExecuteRequestAsync: the caller holds the semaphore, no session
        /// means a cancelled task, and cancellation and other failures pass to the task, here
        /// without logging.
        /// </summary>
        private Task<ClientProcess> UnsafeExecuteProcessAsync(ClientProcess process)
        {
            var tcs = new TaskCompletionSource<ClientProcess>();
            if (_serviceConnection == null)
            {
                tcs.TrySetCanceled();
            }
            else
            {
                _serviceConnection.BeginClientProcess(process, iar =>
                {
                    try
                    {
                        var result = _serviceConnection.EndClientProcess(iar);
                        tcs.TrySetResult(result);
                    }
                    catch (OperationCanceledException)
                    {
                        tcs.TrySetCanceled();
                    }
                    catch (Exception ex)
                    {
                        tcs.TrySetException(ex);
                    }
                }, null);
            }
            return tcs.Task;
        }

        /// <summary>
        /// Invokes a long-running asynchronous request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <param name="progress">The report receptacle.</param>
        /// <returns></returns>
        /// <remarks>
        /// This method invokes an asynchronous compound method in the Application Server by calling the associated
        /// Begin~ method and then polling the associated End~ method until the task is completed. The End~
        /// method will either return the request that was passed to the Begin~ method, providing status, or will
        /// return the server method's output parameters, if it's complete. The first poll happens after
        /// 750 milliseconds and later polls every 2 seconds. When the method has reached a finishing state (either complete,
        /// failed, or cancelled) the client receives the final end server method results.
        /// </remarks>
        public async Task<Response> ExecuteBeginEndRequestAsync(Request request, CancellationToken cancellation, IProgress<Element> progress)
        {
            try
            {
                await _semaphore.WaitAsync().ConfigureAwait(false);
                return await UnsafeExecuteBeginEndRequestAsync(request, cancellation, progress).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        /// <summary>
        /// Splits the name at its last backslash. For Name "Tools\Export", the Begin request goes
        /// to "Tools\BeginExport" and the polls go to "Tools\EndExport"; Path.Combine joins with
        /// the platform separator, a backslash on Windows. A name with no backslash just gets the
        /// prefix. The ID in the Begin reply ties every End call to that job.
        /// </summary>
        private async Task<Response> UnsafeExecuteBeginEndRequestAsync(Request request, CancellationToken cancellation, IProgress<Element> progress)
        {
            string servicePath = string.Empty;
            string serverMethodPathAndName = request.Name;
            var lastPathDelim = serverMethodPathAndName.LastIndexOf('\\');
            if (lastPathDelim != -1)
            {
                servicePath = serverMethodPathAndName.Substring(0, lastPathDelim);
                serverMethodPathAndName = serverMethodPathAndName.Substring(lastPathDelim + 1);
            }

            var beginSoaMethodPathAndName = Path.Combine(servicePath, "Begin" + serverMethodPathAndName);
            var endSoaMethodPathAndName = Path.Combine(servicePath, "End" + serverMethodPathAndName);
            var beginRequest = CloneRequest(request);
            beginRequest.Name = beginSoaMethodPathAndName;
            var beginResp = await UnsafeExecuteRequestAsync(beginRequest).ConfigureAwait(false);
            // The ID must parse as a Guid; otherwise Guid.Parse throws and no End call is made.
            Guid correlationId = Guid.Parse(Convert.ToString(beginResp["ID"]));

            // The first End call goes out right after Begin. The 750 ms wait comes before the
            // second call, and every later wait is 2000 ms.
            int pollDuration = 750;
            while (true)
            {
                // The caller's token is only read here, never thrown on directly; the loop keeps
                // polling until the server replies cancelled or complete.
                var cancellationRequested = cancellation.IsCancellationRequested;
                // A pending Disconnect makes the next End call ask the server to cancel, even when
                // the caller's token was not cancelled.
                if (_disconnectPending)
                {
                    cancellationRequested = true;
                }

                // Each poll sends a new request that holds only the ID and the cancel flag.
                var endRequest = new Request();
                endRequest.ServiceProvider = beginRequest.ServiceProvider;
                endRequest.Name = endSoaMethodPathAndName;
                endRequest.AddParameter("ID", correlationId.ToString());
                endRequest.AddParameter("CancelRequested", cancellationRequested);

                var endResponse = await UnsafeExecuteRequestAsync(endRequest).ConfigureAwait(false);
                // A server cancellation always ends the loop with OperationCanceledException,
                // whatever its cause.
                if (Convert.ToBoolean(endResponse["IsCancelled"]))
                {
                    // When the caller's token was cancelled, the exception carries that token.
                    cancellation.ThrowIfCancellationRequested();
                    throw new OperationCanceledException();
                }
                else if (Convert.ToBoolean(endResponse["IsComplete"]))
                {
                    // A complete reply is returned as is; its parameters carry the method's
                    // output.
                    return endResponse;
                }
                else
                {
                    // Progress is reported only when the caller passed a sink and the reply
                    // contains a Progress element.
                    if (progress != null && endResponse.Parameters.Values.ContainsKey("Progress"))
                    {
                        var progressResult = endResponse.Parameters.AccessElement("Progress") as Element;    // Poll server for progress information
                        if (progressResult != null)
                        {
                            progress.Report(progressResult);
                        }
                    }
                }
                await Task.Delay(pollDuration).ConfigureAwait(false); // Wait for next poll
                pollDuration = 2000;
            }
        }

        /// <summary>
        /// Copies the provider, the name and each parameter into a new Request; the authentication
        /// token is not copied.
        /// </summary>
        private Request CloneRequest(Request request) // Don't send the other request - the server may preserve the parameters
        {
            var ret = new Request();
            ret.ServiceProvider = request.ServiceProvider;
            ret.Name = request.Name;
            foreach (Parameter param in request.Parameters)
                ret.AddParameter(param.Name, param.Value);
            return ret;
        }

        /// <summary>
        /// Maps the repository authentication type onto login fields and onto the kind of
        /// authentication recorded in the ServiceLocation. Domain and DomainInteractive fill the
        /// same fields, ADFS sends no credentials, and MeldanixIdp sets AuthenticationUsed on the
        /// login itself and sends only the IdP token. For a type no case matches, no credentials
        /// are set and authUsed keeps its default.
        /// </summary>
        private ServiceLoginInformation CreateServiceLoginInformation(ConnectParameters connectParams)
        {
            var sli = new ServiceLoginInformation();

            // Default kind for the location; only the Domain and ADFS cases change it.
            ServiceLoginInformation.AuthUsed authUsed = ServiceLoginInformation.AuthUsed.OnBase;
            switch (connectParams.AuthenticationType)
            {
                case RepositoryAuthenticationType.OnBase:
                    {
                        sli.AuthenticationType = ServiceLoginInformation.AuthType.OnBase;
                        sli.UserName = connectParams.UserName;
                        sli.Password = connectParams.Password;
                        break;
                    }

                case RepositoryAuthenticationType.Domain:
                case RepositoryAuthenticationType.DomainInteractive:
                    {
                        sli.AuthenticationType = ServiceLoginInformation.AuthType.Domain;
                        sli.UserName = connectParams.UserName;
                        sli.Password = connectParams.Password;
                        sli.Domain = connectParams.Domain;
                        authUsed = ServiceLoginInformation.AuthUsed.Domain;
                        break;
                    }

                case RepositoryAuthenticationType.UserCode:
                    {
                        sli.AuthenticationType = ServiceLoginInformation.AuthType.UserCode;
                        // The user code is sent both as the user name and as the user code.
                        sli.UserName = connectParams.UserCode;
                        sli.UserCode = connectParams.UserCode;
                        sli.Password = connectParams.Password;
                        break;
                    }

                case RepositoryAuthenticationType.ADFS:
                    {
                        sli.AuthenticationType = ServiceLoginInformation.AuthType.OnBase;
                        authUsed = ServiceLoginInformation.AuthUsed.ADFSImplicit;
                        break;
                    }

                case RepositoryAuthenticationType.MeldanixIdp:
                {
                    sli.AuthenticationType = ServiceLoginInformation.AuthType.MeldanixIdp;
                    sli.AuthenticationUsed = ServiceLoginInformation.AuthUsed.MeldanixIdp;
                    sli.IdpToken = connectParams.IdPToken;
                    break;
                }

            }

            // Set the Institution ID if available
            if (connectParams.InstitutionID.HasValue)
            {
                sli.InstitutionID = connectParams.InstitutionID.Value;
            }

            sli.ClientType = LoginClientType.Desktop;
            // The location carries the data source, the server URL and the chosen kind, with
            // singleConnect set to true.
            sli.ServiceLocation = new ServiceLocation(
                string.Empty,
                connectParams.DataSourceName,
                connectParams.AppServerURL,
                authUsed,
                singleConnect: true,
                idpUrl: connectParams.IdpUrl);

            return sli;
        }

        /// <summary>
        /// Raised from the session's reconnect handler after a quiet reconnect succeeds, once the
        /// heartbeat and renewal timer are running again.
        /// </summary>
        public event EventHandler SessionReconnected;

        private void OnSessionReconnected()
        {
            SessionReconnected?.Invoke(this, EventArgs.Empty);
        }

        #region IDisposable implementation

        /// <summary>
        /// Disposes the heartbeat and the semaphore once. It does not end the server session;
        /// Disconnect does that. An Execute call made after this fails on the disposed semaphore.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
                if (disposing)
                {
                    _heartbeat.Dispose();
                    _semaphore.Dispose();
                }
            }
        }

        #endregion
    }
}
