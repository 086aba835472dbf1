/*
 * Wraps a service client with a session ID and writes that ID into every request's authentication
 * token in PrepareRequest. OnSessionLost lets SessionLost subscribers choose what happens to a
 * lost session. Reconnect asks ReconnectSession subscribers for a replacement ID, and also swaps
 * the client domain registration when DomainAware is set. Before a request is queued through
 * BeginExecute or BeginClientProcess, BeforeExecute runs a blocking password change while
 * PasswordExpired is true. _currentChangePassword holds that one change from BeginChangePassword
 * until EndChangePassword clears it.
 */
namespace Meldanix.Services.Client
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Types;
    using Meldanix.Public;
    using Meldanix.Logging;
    using System.Web.Services.Protocols;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// ServiceConnection class is the Windows service - usually activated by the ConnectProcess.
    /// </summary>
    public class ServiceConnection : ServiceConnectionBase
    {
        // fields
        private string _sessionId;
        /// <summary>
        /// When true, Reconnect destroys and re-registers sessions in the client domain, and a
        /// finished password change also clears the domain session's expired flag.
        /// </summary>
        private bool _domainAware;
        private bool _passwordExpired;
        private string _obToken;
        // events
        public event EventHandler<SessionLostEventArgs> SessionLost;
        public event EventHandler<ReconnectSessionEventArgs> ReconnectSession;
        public event EventHandler<ChangePasswordEventArgs> ChangePassword;
        public event EventHandler<ChangePasswordEventArgs> PasswordChanged;
        public event EventHandler PasswordChangeCancelled;

        /// <summary>
        /// Runs once, before the type is first used, and creates each configured logger type
        /// through its parameterless constructor; if this throws, ServiceConnection becomes
        /// unusable with a TypeInitializationException.
        /// </summary>
        static ServiceConnection()
        {
            foreach (Type diagnosticsLoggerType in ServiceClientConfiguration.Instance.DiagnosticsLoggers)
            {
                DiagnosticsLogger.AttachLogger(Activator.CreateInstance(diagnosticsLoggerType) as IDiagnosticsLogger);
            }
        }

        public override bool IsConnected
        {
            get 
            { 
                // Because && binds tighter than ||, an always-connected client reports true even
                // with no session ID.
                return ServiceClient.IsAlwaysConnected || _sessionId != null && base.IsConnected;
            }
        }

        public bool DomainAware
        {
            get
            {
                return this._domainAware;
            }
            set
            {
                this._domainAware = value;
            }
        }
        public override string SessionID
        {
            get
            {
                return this._sessionId;
            }
            internal set
            {
                this._sessionId = value;
            }
        }

        public bool PasswordExpired
        {
            get
            {
                return this._passwordExpired;
            }
            internal set
            {
                this._passwordExpired = value;
            }
        }

        public string OBToken
        {
            get
            {
                return this._obToken;
            }
            internal set
            {
                this._obToken = value;
            }
        }

        // implemented events

        internal override void PrepareRequest(RequestList requestList)
        {
            updateSessionId(requestList, this._sessionId);
        }
        internal override void Reconnect()
        {
            // With no ReconnectSession subscriber, nothing happens and the old session ID is kept.
            if (ReconnectSession != null)
            {
                bool disconnectSucceeded = false;
                // The old session is destroyed before handlers run, and the new session is
                // registered below only if that destroy succeeded.
                if (this._domainAware)
                {
                    // disconnect first.
                    disconnectSucceeded = ClientDomain.DestroySession(this._sessionId);
                }
                ReconnectSessionEventArgs args = new ReconnectSessionEventArgs(this._sessionId);
                ReconnectSession(this, args);
                if (_domainAware & disconnectSucceeded)
                {
                    // Domain re-registration needs login information from the handler, and this
                    // guard checks that it was supplied.
                    Guard.VerifyArgumentNotNull(args.ServiceLoginInformation, "Service Login Information required for reconnecting shared memory applications");
                    ServiceLoginInformation info = args.ServiceLoginInformation;
                    ClientDomain.AddNewServer(args.NewSessionId, info.ServiceLocation, info.UserName);
                }
                // The handler must supply a non-empty NewSessionId, and it is checked here before
                // it replaces the stored one.
                Guard.StringIsNotNullOrEmpty(args.NewSessionId, "New Session ID");
                this._sessionId = args.NewSessionId;
            }
        }

        internal override SessionAction OnSessionLost()
        {
            if (SessionLost != null)
            {
                SessionLostEventArgs args = new SessionLostEventArgs(this._sessionId);
                SessionLost(this, args);
                return args.Action;
            }
            else
            {
                // Without a SessionLost subscriber, the default action is to disconnect.
                return SessionAction.Disconnect;
            }
        }

        /// <summary>
        /// Updates the list-level token if one exists and every request's token, creating a token
        /// for a request that has none, so every request carries the current ID.
        /// </summary>
        private static void updateSessionId(RequestList requestList, string newSessionId)
        {
            IAuthenticationToken tok = null;
            tok = requestList.Authentication;
            if (tok != null)
            {
                updateToken(tok, newSessionId);
            }

            foreach (Meldanix.Types.Request req in requestList)
            {
                tok = req.Authentication;
                if (tok != null)
                {
                    updateToken(tok, newSessionId);
                }
                else
                {
                    tok = new AuthenticationToken();
                    req.AuthenticationToken = tok;
                    updateToken(tok, newSessionId);
                }
            }
        }

        /// <summary>
        /// Replaces rather than appends: the first parameter named sessionID, in any letter case,
        /// is removed first, so a token holding SessionId=old ends up with sessionID=new.
        /// </summary>
        private static void updateToken(IAuthenticationToken token, string newSessionId)
        {
            IParameter sessionParam = null;
            foreach (IParameter param in token.Parameters)
            {
                if (String.Compare(param.Name, "sessionID", true, CultureInfo.InvariantCulture) == 0)
                {
                    sessionParam = param;
                    break;
                }
            }

            if (sessionParam != null)
            {
                token.Parameters.Remove(sessionParam);
            }

            token.AddParameter("sessionID", newSessionId);
        }

        protected override void BeforeExecute()
        {
            // NOTE! This could be a recursive call, so any interaction with _currentChangePassword needs to happen on a local variable.
            if (this._passwordExpired && this._currentChangePassword == null)
            {
                // BeginChangePassword sets _currentChangePassword before queuing, so the nested
                // BeforeExecute call sees it set and does not start a second change.
                IAsyncResult changePasswordExpired = this.BeginChangePassword(null, null);
                if (changePasswordExpired != null)
                {
                    this.EndChangePassword(changePasswordExpired);
                }
            }
        }

        /// <summary>
        /// Non-null only while a password change runs; it blocks overlapping changes and stops the
        /// BeforeExecute recursion.
        /// </summary>
        private ChangePasswordProcess _currentChangePassword;

        /// <summary>
        /// Begins the process of changing the user's password.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public IAsyncResult BeginChangePassword(AsyncCallback callback, object state)
        {
            // Beginning again before EndChangePassword throws, so each change must be ended first.
            if (this._currentChangePassword != null)
            {
                throw new ArgumentException("Change Password Already Begun.");
            }
            this._currentChangePassword = new ChangePasswordProcess(process_ChangePassword, process_PasswordChanged);
            return BeginClientProcess(this._currentChangePassword, callback, state);
        }

        /// <summary>
        /// Synchronously wait for the ChangePassword process to finish and return the result.
        /// Note that the returned boolean only indicates whether the password change was a success.
        /// A result of false does not indicate whether the user cancelled the process.
        /// </summary>
        /// <param name="result"></param>
        /// <returns>True if the password was successfully changed by the user, false for any other case.</returns>
        public bool EndChangePassword(IAsyncResult result)
        {
            try
            {
                EndClientProcess(result);
            }
            catch
            {
                // Clearing on failure lets a later BeginChangePassword or BeforeExecute start a
                // new change.
                this._currentChangePassword = null;
                throw;
            }
            bool retVal = this._currentChangePassword.Succeeded;

            // A cancelled change leaves PasswordExpired unchanged, so the next BeforeExecute
            // starts another change; otherwise the flag is true exactly when the change failed.
            if (this._currentChangePassword.Cancelled)
            {
                if (this.PasswordChangeCancelled != null)
                {
                    this.PasswordChangeCancelled(this, null);
                }
            }
            else
            {
                this._passwordExpired = !retVal;
            }
            //This is blocking, so we can just use a local non-static variable.
            this._currentChangePassword = null;
            return retVal;
        }

        #region Change Password
        /// <summary>
        /// Clears the expired flag locally and, when domain-aware, on the shared domain session,
        /// then forwards only the new password in a fresh args object.
        /// </summary>
        private void process_PasswordChanged(object sender, ChangePasswordEventArgs e)
        {
            _passwordExpired = false;
            if (DomainAware)
            {
                ClientDomain.CurrentSession.PasswordExpired = false;
            }
            
            if (PasswordChanged != null)
            {
                ChangePasswordEventArgs args = new ChangePasswordEventArgs();
                args.NewPassword = e.NewPassword;
                
                PasswordChanged(this, args);
            }
        }

        /// <summary>
        /// Forwards the same args instance, unlike process_PasswordChanged, which copies it.
        /// </summary>
        private void process_ChangePassword(object sender, ChangePasswordEventArgs e)
        {
            if (ChangePassword != null)
            {
                ChangePassword(this, e);
            }
        }
        #endregion
    }
}
