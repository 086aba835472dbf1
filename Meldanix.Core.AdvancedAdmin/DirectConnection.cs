/*
 * Opens and closes one application-services session using the credentials held in the inherited
 * connection properties. Connect builds authentication properties from the configured auth type
 * and asks AppServices for a session ID. It then resolves that ID to a Session and publishes it
 * under _createSessionLock. Disconnect ends the session through the same AppServices instance and
 * clears the field. IsConnected, SessionGUID and Session all read the single _session field
 * through that lock, so they show whatever Connect or Disconnect last published. Validate adds a
 * data-source check on top of the base validation.
 */
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Core.AdvancedAdmin.Common.Exceptions;
using Meldanix.Core.AdvancedAdmin.Common.Interfaces;
using Meldanix.Services;
using System;
using System.Text;
using static Meldanix.Core.AdvancedAdmin.Common.Utilities;

namespace Meldanix.Core.AdvancedAdmin
{
    // Services and Authentication name the product's client and authentication namespaces here,
    // not Meldanix.Core's own.
    using Services = Meldanix.Services;
    using Authentication = Meldanix.Authentication;

    public class DirectConnection : Connection
    {
        private readonly long _instanceID;
        /// <summary>
        /// Each connection owns its own AppServices, so the session ID returned by its Connect is
        /// passed back to this same instance's TryGetSession and Disconnect.
        /// </summary>
        private readonly AppServices _appServices = new AppServices();
        /// <summary>
        /// Guards session creation, teardown and every read of _session; Monitor locks are
        /// reentrant, so Disconnect can read Session while already holding this lock.
        /// </summary>
        private readonly object _createSessionLock = new object();
        /// <summary>
        /// Null means disconnected; it is assigned only after a session has been created and
        /// resolved without error.
        /// </summary>
        private Session _session;

        public DirectConnection(IConnectionProps connectionprops)
            : base(connectionprops)
        {
            _instanceID = DateTime.Now.Ticks;
        }

        public override ConnectionType ConnectionType
        {
            get { return ConnectionType.Direct; }
        }

        public override string SessionGUID
        {
            get { return IsConnected ? Session.ID : null; }
        }

        public override bool IsConnected
        {
            get { return Session != null; }
        }

         public override ISession Session
        {
            get
            {
                lock (_createSessionLock)
               {
                   return _session;
               }
            }
        }

        public override void Connect()
        {
            // This check is outside the lock, so two callers can both pass it; the check under the
            // lock stops the second one from creating another session.
            if (IsConnected)
            {
                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Information, "Already connected: " + ToString() + " Session Id '" + SessionGUID + "'");
                return;
            }

            // Built before the lock and outside the try blocks, so an unsupported auth type throws
            // NotImplementedException straight to the caller, without the DeployerException
            // wrapping below.
            AuthenticationProperties authprops = getBaseAuthenticationProperties();

            Session session = null;

            // Session creation runs under the lock. The result is kept in a local and published
            // before the lock is released.
            lock (_createSessionLock)
            {
                // This early return is silent, unlike the logged one above.
                if (_session != null)
                    return;

                try
                {
                    string sessionid = null;
                    try
                    {
                        // A null or empty ID counts as a failed login; a non-empty ID means a
                        // server-side session exists and must be released if any later step fails.
                        sessionid = _appServices.Connect(authprops);

                        if (string.IsNullOrEmpty(sessionid))
                            throw new ApplicationException(string.Format("{0}: '{1}' Failed to Connect via Application Services, Username '{2}'", ToString(), authprops.Datasource, authprops.Username));

                        // When the lookup fails, the ID is still non-empty, so the catch below
                        // disconnects it.
                        if (!_appServices.TryGetSession(sessionid, out session))
                            throw new ApplicationException(string.Format("{0}: '{1}': Failed to Create Session '{2}' via Application Services, Username '{3}'", ToString(), authprops.Datasource, sessionid, authprops.Username));

                        Log(Microsoft.Extensions.Logging.LogLevel.Trace, "{0}: '{1}' - Connected '{2}' for User {3} ", ToString(), session.DataSourceName, session.ID, session.User.ID);
                    }
                    catch (Exception e)
                    {
                        string message = string.Format("{0}: create Session for User '{1}' Failed", ToString(), authprops.Username);
                        Log(Microsoft.Extensions.Logging.LogLevel.Error, message);

                        // Only a non-empty ID means AppServices holds a session, and disconnecting
                        // it here keeps a half-created session from staying open. The log shows 0
                        // and NULL when no Session object was obtained.
                        if (!string.IsNullOrEmpty(sessionid))
                        {
                            Log(Microsoft.Extensions.Logging.LogLevel.Error, "{0}: '{1}': Remove Session {2} '{3}' for User {4}", ToString(), authprops.Datasource, session == null ? 0 : session.SessionID, session == null ? "NULL" : session.ID, authprops.Username);
                            _appServices.Disconnect(sessionid);
                            session = null;
                        }

                        // Inner failures leave as a DeployerException that carries the original
                        // exception as its inner exception.
                        throw new DeployerException(DeployerMessageCode.SessionCreationFailed, DeployerMessageSubCode.General, e, message);
                    }
                }
                catch (Exception e)
                {
                    // Reports to the service error channel first; a DeployerException passes
                    // through unchanged, and any other exception is wrapped with its own message.
                    ReportServiceException(ComponentInstanceName, DataSourceName, e);
                    if (e is DeployerException) throw;

                    throw new DeployerException(DeployerMessageCode.SessionCreationFailed, DeployerMessageSubCode.General, e, e.Message);
                }

                // Reached only when no exception escaped, so _session never holds a partly created
                // session.
                _session = session;
            }
        }

        public override void Disconnect()
        {
            // Cheap unlocked check; the repeat of it inside the lock is the one that decides.
            if (!IsConnected)
            {
                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Information, "Not connected: " + ToString());
                return;
            }

            lock (_createSessionLock)
            {
                if (IsConnected)
                {
                    Log(Microsoft.Extensions.Logging.LogLevel.Trace, "{0}: '{1}' - Disconnect '{2}' for User {3} ", ToString(), Session.DataSourceName, Session.ID, Session.UserID);

                    // Ends the session on the service side before the field is cleared. If this
                    // call throws, _session keeps its value and IsConnected stays true.
                    _appServices.Disconnect(Session.ID);

                    _session = null;
                }
            }
        }

         /// <summary>
         /// Base validation runs first, and the data-source checks run only if it passed. A blank
         /// name, or one not found in AllDataSources.Instance, logs an error and returns false
         /// instead of throwing.
         /// </summary>
         protected override bool Validate()
        {
            bool valid = base.Validate();

            if (valid)
            {
                if (string.IsNullOrWhiteSpace(ConnectionProps.DataSourceName))
                {
                    valid = false;
                    Log(Microsoft.Extensions.Logging.LogLevel.Error, ToString() + ": Empty Data Source");
                }
                else if (!AllDataSources.Instance.Contains(ConnectionProps.DataSourceName))
                {
                    valid = false;
                    Log(Microsoft.Extensions.Logging.LogLevel.Error, ToString() + ": Data Source '" + ConnectionProps.DataSourceName + "' not found");
                }
            }

            return valid;
        }

         /// <summary>
         /// Serves as the prefix of the log and error messages in this class.
         /// </summary>
         public override string ToString()
         {
             return ("Direct Connection Data Source '" + DataSourceName + "' ('" + HostName + "' '" + HostDomain + "')");
         }



        /// <summary>
        /// Maps the inherited connection settings onto AuthenticationProperties for
        /// AppServices.Connect. License consumption and query metering are always off, and
        /// ServiceLogin follows IsServiceAccount.
        /// </summary>
        private AuthenticationProperties getBaseAuthenticationProperties()
        {
            AuthenticationProperties authprops = new AuthenticationProperties()
            {
                Datasource = DataSourceName,
                Username = UserName,
                InstitutionID = InstitutionID,
            };

            authprops.SignedProperties.ServiceLogin = IsServiceAccount;
            authprops.SignedProperties.ConsumeLicense = false;
            authprops.SignedProperties.QueryMetering = false;

            switch (AuthType)
            {
                case Services.Client.ServiceLoginInformation.AuthType.WindowsOrArSystemOrSrsTrusted:
                    authprops.AuthenticationMethod = Authentication.AuthenticationMethod.WindowsTrusted;
                    // Falls through into the username and password branch, so trusted logins also
                    // get domain, institution and password, while keeping WindowsTrusted as the
                    // method.
                    goto case Services.Client.ServiceLoginInformation.AuthType.UserNameAndPassword;

                case Services.Client.ServiceLoginInformation.AuthType.UserNameToken:
                    throw new NotImplementedException("UserNameToken Authentication Type not implemented");

                case Services.Client.ServiceLoginInformation.AuthType.IdpTokenBased:
                    throw new NotImplementedException("IdpToken Authentication Type not implemented");

                case Services.Client.ServiceLoginInformation.AuthType.UserNameAndPassword:
                case Services.Client.ServiceLoginInformation.AuthType.ServiceLogin:
                    // A blank domain is sent as null rather than as an empty or whitespace string.
                    authprops.Domain = string.IsNullOrWhiteSpace(UserDomain) ? null : UserDomain;

                    var institutionID = InstitutionID;  // cache off to prevent unnecessary trips to SensitiveData
                    // Only a positive value is assigned again; zero or negative leaves the value
                    // from the initializer.
                    if (institutionID > 0)
                        authprops.InstitutionID = institutionID;

                    var encoding = new UnicodeEncoding();
                    // Password bytes are read as UTF-16 little-endian; for example, bytes 61 00 62
                    // 00 become "ab".
                    authprops.Password = encoding.GetString(Password);
                    break;

                // Any auth type without a case above throws NotImplementedException.
                default:
                    throw new NotImplementedException(string.Format("Authentication Type {0} not implemented", AuthType));
            }

            return authprops;
        }


     }
}
