/*
 * Authenticates a SMART on FHIR launch against the application server.
 * ExecuteAuthenticationRequest starts from a failed response and packs the data source, user,
 * browser and launch id, issuer and token into AuthProps. Session details go into Properties,
 * reusing the HTTP session's stored ID or a valid shared session found by the session manager. One
 * AuthenticateSoF request is sent over SOAP to the authentication URL, its validated reply goes to
 * HandleAuthenticationResponse, and the server must report the SMART on FHIR method. Any exception
 * is logged, disconnects a session already created, and returns a failure with a generic localized
 * message.
 */
using Meldanix.Types;
using System;
using System.Linq;
using System.Text;
using Meldanix.Public;
using MeldanixPublicUtility = Meldanix.Public.Utility;
using Meldanix.Authentication;
using Meldanix.Logging;
using Meldanix.Localization;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Handles SMART on FHIR Authentication.  See Login.cs for more information.
    /// </summary>
    public class SmartOnFhirLogin : Login
    {
        public SmartOnFhirLogin(string dataSourceName) : base(dataSourceName) { }

        /// <summary>
        /// Must be set before authentication runs; a null value makes the launch lookups throw,
        /// which ends as the generic failure.
        /// </summary>
        public SmartOnFhirInfo SmartOnFhirInfo { get; set; }

        /// <summary>
        /// Validates SMART on FHIR login, returns properties and messaging to client about specific failures.
        /// </summary>
        protected override LoginResponse ExecuteAuthenticationRequest()
        {
            LoginResponse loginResponse = new LoginResponse();
            loginResponse.errorStatus = AuthenticationStatus.Failed;
            // Flags the session as unmanaged whenever a session ID was supplied to this login.
            loginResponse.unmanagedSession = this.SessionId != null;

            try
            {

                Element authProps = new Element("AuthProps");
                authProps["DataSource"] = loadedDataSourceProperties.DataSourceName;
                authProps["UserName"] = UserName;
                authProps["SecurityLogClientType"] = SecurityLogClientType;

                if (!string.IsNullOrEmpty(BrowserIdentifier))
                {
                    authProps["BrowserIdentifier"] = BrowserIdentifier;
                }

                authProps["LaunchID"] = SmartOnFhirInfo.id;
                authProps["LaunchIssuer"] = SmartOnFhirInfo.iss;
                authProps["LaunchToken"] = SmartOnFhirInfo.launch;

                Element props = new Element("Properties");
                props["SessionID"] = SessionId;
                props["LocaleName"] = this.LocaleName;

                if (this.Property != null)
                    props["Properties"] = String.Join(";", this.Property);

                // A session ID already held in the HTTP session overrides the one in Properties;
                // with sharing on, the shared manager is attached but not loaded.
                if (this._httpSessionState[this.SessionIdIdentifier] != null)
                {
                    props["SessionID"] = this._httpSessionState[this.SessionIdIdentifier];

                    if (this.EnableSessionSharing)
                    {
                        this._sessionManager = Utilities.SessionManager.Current;
                    }
                }
                else if (this.EnableSessionSharing && !this.IsAppServerSessionRecoveryMode)
                {
                    string uname = UserName ?? string.Empty;
                    if (string.IsNullOrEmpty(uname))
                    {
                        string contextUname = this._currentHttpContext.User.Identity.Name;

                        if (!string.IsNullOrEmpty(contextUname))
                        {
                            string[] parts = contextUname.Split('\\');
                            if (parts.Length == 2)
                                uname = parts[1];
                        }
                    }

                    this._sessionManager = Utilities.SessionManager.Current;
                    this._sessionManager.Load(this.loadedDataSourceProperties.DataSourceName, uname);

                    // A valid stored session ID is offered to the server for validation instead of
                    // opening a new session.
                    if (this._sessionManager.IsLoaded && this._sessionManager.HasValidSessionId(this.SessionIdIdentifier))
                    {
                        props["ValidateCredentials"] = true;
                        props["ExistingSessionId"] = this._sessionManager.SessionId(this.SessionIdIdentifier);
                    }
                }

                props["BrowserNameWithVersion"] = this.BrowserNameWithVersion;

                IRequest authReq = (IRequest)Meldanix.Public.Factory.CreateObject(typeof(IRequest));
                authReq.ServiceProvider = @"ONBASE\CLIENT";
                authReq.Name = @"Login\AuthenticateSoF";

                authReq.AddParameter("AuthProps", authProps);
                authReq.AddParameter("Properties", props);

                if (!IsWebClient)
                    authReq.AddParameter("isWebClient", false);

                if (ClientMachine.clientComputerName != null)
                {
                    Element clientMachineInfo = new Element("ClientMachineInfo");
                    clientMachineInfo["ClientComputerName"] = ClientMachine.clientComputerName;
                    clientMachineInfo["ClientMACAddress"] = ClientMachine.clientMACAddress;
                    clientMachineInfo["ClientMachineID"] = ClientMachine.machineID;
                    clientMachineInfo["TerminalSessionID"] = ClientMachine.terminalSessionID;
                    authReq.AddParameter("ClientMachineInfo", clientMachineInfo);
                }

                // The client is pointed at the authentication server for this call and set back to
                // the SOAP app server URL after the reply is validated.
                SoapServiceClient soapClient = SoapServiceClient.GetServiceClient(_authAppServerUrl, new WebClientState());
                soapClient.URL = _authAppServerUrl;
                IRequestList reqs = Meldanix.Public.Factory.CreateObject(typeof(IRequestList)) as IRequestList;
                reqs.Add(authReq);

                IResponse authResp = soapClient.Execute(reqs)[0];
                authResp.Validate();

                soapClient.URL = _soapAppServerUrl;
                loginResponse = HandleAuthenticationResponse(authResp, loginResponse);

                // Any other authentication type is treated as a failure, even when the reply
                // carried a session.
                if ((long)loginResponse.authenticationType != Convert.ToInt64(AuthenticationMethod.SmartOnFhir))
                {
                    throw new LoginException("Invalid authentication type returned by the server.", "Authentication failed.");
                }

            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, true);

                // A session can already exist when the failure comes after
                // HandleAuthenticationResponse; it is disconnected, and stored shared-session info
                // is cleared so no half-finished login remains.
                if (loginResponse.sessionId != null)
                {
                    DisconnectSession(loginResponse.sessionId);

                    if (this._sessionManager != null && this._sessionManager.IsLoaded)
                        this._sessionManager.ClearSessionInfo(this.SessionIdIdentifier);
                }

                loginResponse.sessionId = null;
                loginResponse.errorStatus = AuthenticationStatus.Failed;
                loginResponse.errorMessage = Strings.GetString("STR_RC_UNKNOWNLOGINERROR");
            }

            return loginResponse;
        }
    }
}
