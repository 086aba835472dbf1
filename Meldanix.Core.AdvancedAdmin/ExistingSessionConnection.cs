/*
 * Opens a new session derived from a session the caller already holds, rather than logging in with
 * stored credentials. The constructor keeps that existing session. Connect asks
 * CoreAccessTokenManager for a one-time token issued against it, then connects a new
 * Meldanix.Core.Session with that token. The result is stored in _session under
 * _createSessionLock. Disconnect only drops the reference to the new session, and the initial
 * session is left as it was.
 */
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Core.AdvancedAdmin.Common.Exceptions;
using Meldanix.Core.AdvancedAdmin.Common.Interfaces;
using Meldanix.Core.Security;
using Meldanix.Logging;
using System;
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Common;
using Microsoft.Extensions.Logging;
using static Meldanix.Core.AdvancedAdmin.Common.Utilities;
using Meldanix.Common.Core;

namespace Meldanix.Core.AdvancedAdmin
{
    // Authentication names the product's authentication namespace here, not Meldanix.Core's own.
    using Authentication = Meldanix.Authentication;

    public class ExistingSessionConnection : IConnection
    {
        /// <summary>
        /// The caller's session that tokens are issued against; the as cast yields null when
        /// ExistingSession is another ISession type, and Connect reads its user and data source.
        /// </summary>
        private readonly Session _initialSession;
        private readonly IConnectionProps _connectionProps;

        private readonly object _createSessionLock = new object();
        private Session _session;

        public ExistingSessionConnection(IConnectionProps connectionprops)
        {
            // Rejects a missing props object, a missing session or a blank component instance name
            // before anything is stored.
            Guard.VerifyArgumentNotNull(connectionprops, nameof(connectionprops));
            Guard.VerifyArgumentNotNull(connectionprops.ExistingSession, nameof(connectionprops.ExistingSession));
            Guard.StringIsNotNullOrWhitespace(connectionprops.ComponentInstanceName, nameof(connectionprops.ComponentInstanceName));

            _initialSession = connectionprops.ExistingSession as Session;
            Utilities.Log(LogLevel.Information, "ExistingSessionConnection \"" + connectionprops.ExistingSession.DataSourceName + "\"");
            _connectionProps = connectionprops;
        }

        public ConnectionType ConnectionType
        {
            get { return ConnectionType.ExistingSession; }
        }

        public string SessionGUID
        {
            get { return IsConnected ? Session.ID : null; }
        }

        public bool IsConnected
        {
            get { return Session != null; }
        }

        public ISession Session
        {
            get
            {
                lock (_createSessionLock)
                {
                    return _session;
                }
            }
        }

        public IConnectionProps ConnectionProps
        {
            get { return _connectionProps; }
        }

        public void Connect()
        {
            Utilities.Log(LogLevel.Trace, "Connect");

            if (IsConnected)
            {
                Utilities.Log(LogLevel.Information, "Already connected: Session Id '" + SessionGUID + "'");
                return;
            }

            // Holding the lock while the session is created makes readers of Session wait until
            // _session is set.
            lock (_createSessionLock)
            {
                try
                {
                    try
                    {
                        createSessionFromCoreAccessToken();
                    }
                    catch (Exception e)
                    {
                        // ToString is not overridden in this class, so messages start with the
                        // type name from object.ToString.
                        string message = string.Format("{0}: create Session for User '{1}' Failed", ToString(), _initialSession.User.Name);
                        Log(LogLevel.Error, message);

                        // A stored session is logged and dropped before rethrowing; Disconnect
                        // takes the same lock again, which Monitor allows on the owning thread.
                        if (Session != null)
                        {
                            Session session = Session as Session;
                            Log(LogLevel.Error, "{0}: '{1}': Remove Session {2} '{3}' for User {4}", ToString(), _initialSession.DataSourceName, session == null ? 0 : session.SessionID, Session == null ? "NULL" : Session.ID, _initialSession.User.Name);
                            Disconnect();
                        }

                        // The outer catch passes this DeployerException through unchanged and
                        // wraps any other exception.
                        throw new DeployerException(DeployerMessageCode.SessionCreationFailed, DeployerMessageSubCode.General, e, message);
                    }

                    return;
                }
                catch (Exception e)
                {
                    if (e is DeployerException) throw;
                    throw new DeployerException(DeployerMessageCode.SessionCreationFailed, DeployerMessageSubCode.General, e, e.Message);
                }
            }
        }

        public void Disconnect()
        {
            if (!IsConnected)
            {
                Utilities.Log(LogLevel.Information, "Not connected");
                return;
            }

            lock (_createSessionLock)
            {
                if (IsConnected)
                {
                    Log(LogLevel.Trace, "{0}: '{1}' - Disconnect '{2}' for User {3} ", ToString(), Session.DataSourceName, Session.ID, Session.UserID);

                    // Only the local reference is cleared; no service call ends the new session
                    // here.
                    _session = null;
                }
            }
        }

        /// <summary>
        /// Issues a one-time ProcessAutomation token against the initial session and logs in with
        /// it as a service login, so no username or password is set on the properties.
        /// </summary>
        private void createSessionFromCoreAccessToken()
        {
            // Token creation is outside the try, so its failures skip the error-viewer entries but
            // are still wrapped by Connect.
            string tokenId = CoreAccessTokenManager.CreateToken(_initialSession, CoreAccessTokenProduct.ProcessAutomation, CoreAccessTokenType.OneTime);

            try
            {
                var authProps = new AuthenticationProperties();
                authProps.Datasource = _initialSession.DataSourceName;
                authProps.AuthenticationMethod = Authentication.AuthenticationMethod.CoreAccessToken;
                authProps.SignedProperties.ServiceLogin = true;

                authProps.Token = new AuthenticationProperties.AccessToken
                {
                    UID = tokenId,
                    Usernum = 3L,    // hard coded
                    Product = CoreAccessTokenProduct.ProcessAutomation,
                    TokenType = CoreAccessTokenType.OneTime
                };
                // Writes _session directly, relying on Connect holding _createSessionLock; a throw
                // from Session.Connect leaves the field unchanged.
                _session = Meldanix.Core.Session.Connect(authProps);
            }
            catch (Exception e)
            {
                // Failures are written to the error viewer and rethrown unchanged for Connect to
                // wrap.
                ErrorViewerWriter.Write(0, ("Failed to create session for scheduler"), LogLevel.Error);
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
                throw;
            }
        }
    }
}
