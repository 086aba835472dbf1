/*
 * Manages a session with an application server through a service client. Connect logs in with
 * credentials built from the connection properties, then stores the returned session ID and a
 * service connection. That session ID string is the only connected state; IsConnected, SessionGUID
 * and ServiceConnection are all derived from it. ExecuteRequest sends one request over the stored
 * connection and stamps it with the session ID, so Connect must succeed before requests are sent.
 * Disconnect sends its request through ExecuteRequest and then clears the session ID, whether or
 * not that request succeeded.
 */
using System;
using System.Text;

using Meldanix.Common.Core;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Services.Client;

using Meldanix.Types;
using ServiceClientType = Meldanix.Services.Client.ServiceClientType;

namespace Meldanix.Core.AdvancedAdmin.Common
{
    /// <summary>
    /// Application Server Connection 
    /// </summary>
    public class AppServerConnection : Connection
    {
        private const string DesktopServiceProviderName = "OnBase\\desktop";
        private const string DisconnectMethodName = "desktop\\disconnect";

        /// <summary>
        /// Set only by a successful Connect and not cleared by Disconnect; the ServiceConnection
        /// property hides it once the session ID is cleared.
        /// </summary>
        private ServiceConnection _serviceConnection = null;
        private string _sessionIdentifier = null;


        public AppServerConnection(Interfaces.IConnectionProps connectionprops) : base(connectionprops) { }

        public override ConnectionType ConnectionType
        {
            get { return ConnectionType.AppServerURL; }
        }

        /// <summary>
        /// Null whenever IsConnected is false, so a cleared or whitespace identifier never leaks
        /// out.
        /// </summary>
        public override string SessionGUID
        {
            get
            {
                return (IsConnected ? _sessionIdentifier : null);
            }
        }

        /// <summary>
        /// Always throws, because this connection type reaches the server only through requests and
        /// has no in-process session object.
        /// </summary>
        public override ISession Session
        {
            get
            {
                throw new NotImplementedException(ToString() + ": No direct access to session ");
            }
        }

        public override bool IsConnected
        {
            get
            {
                // Connection state rests entirely on the session ID: null, empty or whitespace all
                // count as disconnected.
                return (!String.IsNullOrWhiteSpace(_sessionIdentifier));
            }
        }

        public ServiceConnection ServiceConnection
        {
            get
            {
                return (IsConnected ? _serviceConnection : null);
            }
        }

        public const string SessionIdParameterName = "sessionid";

        public override void Connect()
        {
            // Calling Connect twice is harmless; the second call only logs and keeps the existing
            // session.
            if (IsConnected)
            {
                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Information, "Already connected: " + ToString() + " Session Id '" + SessionGUID + "'");
                return;
            }

            IServiceClientInternal serviceclient = ServiceClientFactory.GetServiceClient(AppServerUrl, ServiceClientType.Final, new DesktopClientState(), string.Empty);

            ServiceLoginInformation serviceLoginInformation = createServiceLoginInformation();
            string sessionid = String.Empty;

            using (ReconnectProcess reconnectprocess = new ReconnectProcess())
            {
                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Connecting to application server...");
                reconnectprocess.Connect(serviceLoginInformation, true);

                if (reconnectprocess.ConnectSuccess)
                {
                    sessionid = reconnectprocess.ConnectProcessResults.SessionId;
                    Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Information, "Connected to application server (session id: {0})", sessionid);
                }
                else
                {
                    // On failure neither field is set, so IsConnected stays false and no exception
                    // reaches the caller.
                    Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Error, ToString() + ": Failed to connect to application server");
                    return;
                }

                serviceLoginInformation = reconnectprocess.ServiceLoginInformation;
            }
            // The service connection is created before the session ID is stored, so IsConnected
            // never turns true while _serviceConnection still lacks a value.
            _serviceConnection = ServiceConnectionFactory.CreateConnection(serviceclient, sessionid, false, false);
            _sessionIdentifier = sessionid;
        }

        public override void Disconnect()
        {
            if (!IsConnected)
            {
                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Information, "Not connected: " + ToString());
                return;
            }

            Request disconnectRequest = new Request();
            disconnectRequest.ServiceProvider = DesktopServiceProviderName;
            disconnectRequest.Name = DisconnectMethodName;
            // SessionGUID is read here and again inside ExecuteRequest for the token, so the
            // identifier must be cleared only after the request has been sent.
            disconnectRequest.AddParameter(SessionIdParameterName, SessionGUID);

            try
            {
                Response response = ExecuteRequest(disconnectRequest);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed so that local state is still reset below.
                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Error, string.Format("Disconnect failed: {0}", ex));
            }

            // Cleared even when the server call failed, so afterwards the object reports
            // disconnected whatever state the server is in.
            _sessionIdentifier = null;
        }

        protected override bool Validate()
        {
            bool ok = base.Validate();
            if (ok)
            {
                // A missing URL fails validation, but a missing data source only logs a warning
                // and leaves ok true.
                if (string.IsNullOrWhiteSpace(ConnectionProps.AppServerUrl))
                {
                    ok = false;
                    Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Error, ToString() + ": Empty App Server URL");
                }

                if (string.IsNullOrWhiteSpace(ConnectionProps.DataSourceName))
                {
                    Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Warning, ToString() + ": Empty Datasource");
                }
            }

            return ok;
        }


        private ServiceLoginInformation createServiceLoginInformation()
        {
            ServiceLoginInformation serviceLoginInformation = new ServiceLoginInformation();
            
            // Stays NotSet unless the switch picks Active Directory, the only case that marks
            // username and password as the method used.
            ServiceLoginInformation.AuthUsed serviceLoginInformationAuthUsed = ServiceLoginInformation.AuthUsed.NotSet;

            switch (AuthType)
            {
                case ServiceLoginInformation.AuthType.OnBase:

                    serviceLoginInformation.AuthenticationType = AuthType;
                    serviceLoginInformation.UserName = UserName;
                    break;

                case ServiceLoginInformation.AuthType.ActiveDirectory:

                    serviceLoginInformation.AuthenticationType = AuthType;
                    serviceLoginInformation.UserName = UserName;
                    serviceLoginInformation.Domain = UserDomain;
                    serviceLoginInformationAuthUsed = ServiceLoginInformation.AuthUsed.UsernamePassword;
                    break;

                case ServiceLoginInformation.AuthType.Windows:

                    serviceLoginInformation.AuthenticationType = AuthType;
                    serviceLoginInformation.UserName = UserName;
                    // For Windows logins the user name is also sent as the user code.
                    serviceLoginInformation.UserCode = UserName;
                    break;

                default:
                    // Any authentication type not listed above stops the login here, before the
                    // password is read.
                    throw new NotImplementedException(String.Format("Authentication Type {0} not implemented", AuthType));
            }

            long institutionid = InstitutionID;
            // Zero or a negative ID leaves InstitutionID at its default, so the server picks the
            // institution.
            if (institutionid > 0)
            {
                serviceLoginInformation.InstitutionID = institutionid;
            }

            // Unicode because it's likely the password will have non-ANSI characters
            Encoding enc = new UnicodeEncoding();
            // The stored bytes are read as UTF-16 little-endian, so bytes 0x61 0x00 0x62 0x00 give
            // "ab"; bytes in any other encoding give the wrong password.
            serviceLoginInformation.Password = enc.GetString(Password);
            serviceLoginInformation.ClientType = LoginClientType.Desktop;
            serviceLoginInformation.ServiceLocation = new ServiceLocation(
                ComponentInstanceName,
                DataSourceName,
                AppServerUrl,
                serviceLoginInformationAuthUsed,
                true,
                null,
                null,
                null);

            return serviceLoginInformation;
        }

        public Response ExecuteRequest(Request request)
        {
            // A token the caller has already set is kept; only requests without one get the
            // current session ID.
            if (request.AuthenticationToken == null)
            {
                AuthenticationToken authenticationToken = new AuthenticationToken();
                authenticationToken.AddParameter("sessionID", SessionGUID);
                request.AuthenticationToken = authenticationToken;
            }

            RequestList requestList = new RequestList();
            requestList.Add(request);

            IAsyncResult result = _serviceConnection.BeginExecute(requestList, null, null);
            // EndExecute is called right after BeginExecute, so the call blocks until the server
            // answers.
            ResponseList responselist = _serviceConnection.EndExecute(result);

            if (responselist == null || responselist.Count == 0)
            {
                throw new Exception(string.Format("Service Provider '{0}' Request '{1}': No response received", request.ServiceProvider, request.Name));
            }

            Response response = null;
            if (responselist != null && responselist.Count > 0)
            {
                // Only the first response is used, which matches the single request in the list;
                // Validate runs on it before it is returned.
                response = (Response)responselist[0];
                response.Validate();
            }

            return response;
        }

        public override string ToString()
        {
            return "App Sever Connection URL '" + AppServerUrl + "' ('" + HostName + "' '" + HostDomain + "')";
        }

    }

}
