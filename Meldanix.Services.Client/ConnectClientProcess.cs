/*
 * Builds a connect (login) request, sends it and turns the reply into a ConnectProcessResults.
 * Process first calls loadRequest, which picks the request name and parameters from the login
 * information's authentication type and from the license consume type in the event args.
 * executeConnectRequest then tries the AuthService.asmx endpoint beside a SOAP client's URL, and
 * uses the inherited Execute on the given client when that attempt throws or the client isn't
 * SOAP. A reply without an error fills the results from named parameters and copies a SOAP
 * client's cookie into the login information; an error reply is stored in the results instead.
 */
using System;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Provides the logical control for connecting to a server.  Derived from <see cref="ClientProcess"/>.
    /// </summary>
    public class ConnectClientProcess : ClientProcess
    {
        /// <summary>
        /// Read for every request parameter and also written to: Process updates its Cookie and
        /// loadRequest may set its ClientType, so the effects outlast a single call.
        /// </summary>
        private ServiceLoginInformation _loginInfo;
        private ConnectProcessLoginEventArgs _args;
        /// <summary>
        /// When true (the constructor default), Process calls Validate on the reply before any
        /// results are stored.
        /// </summary>
        private bool _throwExceptionOnError;
        /// <summary>
        /// Replaced by a new instance on each Process call and null until the first call.
        /// </summary>
        private ConnectProcessResults _latestResults;

        internal ConnectClientProcess(ServiceLoginInformation loginInfo, ConnectProcessLoginEventArgs args, bool throwExceptionOnError = true)
        {
            _args = args;
            _loginInfo = loginInfo;
            _throwExceptionOnError = throwExceptionOnError;
        }

        #region ClientProcess Overrides

        public override void Process(IServiceClient serviceClient, string sessionID)
        {
            // Starts as the generic CONNECT request; loadRequest may rename it for some auth
            // types, and later steps check this name to decide whether AuthType and the client
            // type are added.
            var request = new Request
            {
                Name = "desktop\\CONNECT",
                ServiceProvider = "OnBase\\desktop"
            };

            loadRequest(serviceClient, request);

            Response response = executeConnectRequest(serviceClient, request);

            if (_throwExceptionOnError)
                response.Validate();
            // Created even when the reply carries an error, so callers can read Error from the
            // results.
            _latestResults = new ConnectProcessResults();
            if (response.Error == null)
            {
                // special case desktop; they want to maintain one session per instance
                var soapServiceClient = serviceClient as SoapServiceClient;

                //Cloud Authentication: Only Update cookie if the Session GUID can be retrieved from them in the response.
                if (soapServiceClient != null)
                {
                    var cookies = GetCookiesFromSoapServiceClient(soapServiceClient);
                    // The cookie is written back only when it differs from the stored value.
                    if (_loginInfo.Cookie != cookies)
                        _loginInfo.Cookie = cookies;
                }

                // Values are read by fixed keys. For a null value, Convert.ToBoolean gives false
                // and Convert.ToInt64 gives 0, while the "as string" casts give null.
                _latestResults.PasswordExpired = Convert.ToBoolean(response.Parameters.Values["changePassword"]);

                var sessionId = response.Parameters.Values["sessionId"] as string;
                _latestResults.SessionId = sessionId;

                _latestResults.UserID = Convert.ToInt64(response.Parameters.Values["userID"]);
                _latestResults.UserName = response.Parameters.Values["userName"] as string;
                _latestResults.RealName = response.Parameters.Values["realName"] as string;
                _latestResults.DisplayName = response.Parameters.Values["displayName"] as string;
                _latestResults.EmailAddress = response.Parameters.Values["email"] as string;
                _latestResults.UniqueID = Convert.ToInt64(response.Parameters.Values["uniqueID"]);
                _latestResults.EncryptionAlgorithm = Convert.ToInt64(response.Parameters.Values["encryptionAlgorithm"]);
                // lastLoginTime arrives as an epoch number and is converted through
                // Utility.EpochToDateTime; a null value becomes 0 before the conversion.
                long lgnTime = Convert.ToInt64(response.Parameters.Values["lastLoginTime"]);
                _latestResults.LastLoginTime = Utility.EpochToDateTime(lgnTime);
                // emergencyOverride is optional: when it is null, the result keeps its default
                // value instead of being set from the reply.
                object emergencyOverride = response.Parameters.Values["emergencyOverride"];
                if (emergencyOverride != null)
                {
                    _latestResults.EmergencyOverride = Convert.ToBoolean(emergencyOverride);
                }
            }
            else
            {
                // The "as" cast leaves Error null if the reply's error isn't a ServiceError.
                _latestResults.Error = response.Error as ServiceError;
            }
        }

        /// <summary>
        /// Only a SoapServiceClient gets the AuthService attempt. Any other client, or an attempt
        /// that threw, goes through the inherited Execute on the original client with the same
        /// request.
        /// </summary>
        private Response executeConnectRequest(IServiceClient serviceClient, Request request)
        {
            Response response = null;

            var basicHttpClient = serviceClient as SoapServiceClient;

            if (basicHttpClient == null || !trySendRequestToAuthSvc(basicHttpClient.URL, request, out response))
            {
                response = Execute(serviceClient, request);
            }

            return response;
        }

        /// <summary>
        /// Returns true with the reply when the call to AuthService.asmx succeeds. Any exception is
        /// logged and turned into false with a null reply, so the caller falls back to the normal
        /// client.
        /// </summary>
        private bool trySendRequestToAuthSvc(string url, Request request, out Response response)
        {
            var authClient = SoapServiceClient.GetServiceClient(url, new DesktopClientState(), _loginInfo.OBToken);

            // The client from GetServiceClient is pointed at the auth endpoint only for this call.
            // The finally block restores this saved URL whether or not Execute throws, so later
            // users of that client keep the original address.
            var oldUrl = authClient.URL;

            try
            {
                Uri baseUri = new Uri(url);
                // Relative resolution replaces the last path segment: a base path of
                // .../app/service.asmx resolves to .../app/AuthService.asmx, while a base path
                // ending in a slash keeps all its segments.
                Uri authUri = new Uri(baseUri, "AuthService.asmx");
                authClient.URL = authUri.ToString();
                response = Execute(authClient, request);
                return true;
            }
            catch (Exception e)
            {
                DiagnosticsLogger.WriteError(e);
                response = null;
                return false;
            }
            finally
            {
                authClient.URL = oldUrl;
            }
        }

        /// <summary>
        /// Fills the request in three stages: auth-type credentials (which may rename the request),
        /// then the institution and client machine parameters, then the license and client type
        /// parameters. The ThickClientAuthenticated and CoreAccessToken cases return early and skip
        /// the later stages.
        /// </summary>
        private void loadRequest(IServiceClient serviceClient, Request request)
        {
            // Added for every auth type; the two early-return cases remove it again.
            request.AddParameter("datasource", _loginInfo.ServiceLocation.DataSource);

            switch (_loginInfo.AuthenticationType)
            {
                case ServiceLoginInformation.AuthType.Domain:
                    request.AddParameter("authenticationAgent", "DOMAIN");
                    request.AddParameter("username", _loginInfo.UserName);
                    request.AddParameter("password", _loginInfo.Password);
                    request.AddParameter("domain", _loginInfo.Domain);
                    break;
                case ServiceLoginInformation.AuthType.ThickClientAuthenticated:
                    request.Name = "desktop\\ConnectClientAuthenticated";
                    request.AddParameter("LoginModel", _loginInfo.TokenModel.BackingElement);
                    request.AddParameter("PreAuthenticatedUser", _loginInfo.PreAuthUserId);
                    request.AddParameter("PreAuthenticatedWorkstation", _loginInfo.PreAuthWorkstationId);
                    request.AddParameter("PreAuthenticatedSessionId", _loginInfo.PreAuthSessionId);
                    //we don't need that anymore as we send the connect string with the tokenmodel.
                    request.RemoveParameter("datasource");
                    // Returning here skips the institution, machine, license and clientType
                    // parameters for this auth type.
                    return;
                case ServiceLoginInformation.AuthType.CoreAuthenticated:
                    request.Name = "desktop\\ConnectCoreAuthentication";
                    request.AddParameter("ExistingSessionId", _loginInfo.PreAuthSessionGuid);
                    request.AddParameter("username", _loginInfo.UserName);
                    request.AddParameter("domain", _loginInfo.Domain);
                    break;
                case ServiceLoginInformation.AuthType.UserNameToken:
                    {
                        //this is the case for username based authentication, generatedone timeuse tokens
                        Guard.StringIsNotNullOrEmpty(_loginInfo.UserName, "username");
                        request.AddParameter("authenticationAgent", "USERNAMETOKEN");
                        request.AddParameter("username", _loginInfo.UserName);
                        if (_loginInfo.OneTimeUseTokenGenerator != null)
                        {
                            // The one-time token is generated against a time source built from the
                            // same service client. Without a generator, no passwordEquivalent is
                            // sent.
                            var timeSource = new SynchronizedTimeSource(serviceClient);
                            request.AddParameter("passwordEquivalent", _loginInfo.OneTimeUseTokenGenerator.GenerateOneTimeUseToken(timeSource).ToString());
                        }
                    }
                    break;
                case ServiceLoginInformation.AuthType.FiservUserCode:
                    {
                        request.AddParameter("username", _loginInfo.UserCode);
                        request.AddParameter("password", _loginInfo.Password);
                    }
                    break;
                case ServiceLoginInformation.AuthType.IdpToken:
                    {
                        request.AddParameter("IdpToken", _loginInfo.IdpToken);
                    }
                    break;
                case ServiceLoginInformation.AuthType.CoreAccessToken:
                    request.Name = "desktop\\ConnectAccessToken";
                    //PEOPLETOOLS-23 - core login models
                    request.AddParameter("LoginModel", _loginInfo.TokenModel.BackingElement);
                    // This case adds its own machine parameters because it returns before the
                    // common ones further down.
                    request.AddParameter("clientComputerName", System.Environment.MachineName);
                    request.AddParameter("clientMACAddress", Meldanix.Common.Utility.ClientUtility.GetMacAddresses());
                    request.AddParameter("clientMachineID", Meldanix.Common.Utility.ClientUtility.GetOBMachineID());
                    request.AddParameter("terminalSessionID", Meldanix.Common.Utility.ClientUtility.GetTerminalSessionID());
                    // These core tokens have their data sources saved in the claims in the login token.  So the client doesn't need to send it to the server
                    request.RemoveParameter("datasource");

                    //Server only allows "UnityClient" login type to set clientType=UnityClient
                    if (_args.LicenseConsumeType == LicenseConsumeType.UnityClient)
                    {
                        // Set here because this case returns before the license switch below, and
                        // that switch only sets the client type for requests still named CONNECT.
                        _loginInfo.ClientType = Meldanix.Common.Core.LoginClientType.UnityClient;
                    }
                    if (_loginInfo.ClientType != null)
                    {
                        // The nullable ClientType is sent as a long only when it has a value.
                        request.AddParameter("clientType", (long)_loginInfo.ClientType);
                    }
                    return;
                default:
                    // Username/password is the default. When the service location uses ADFS, no
                    // credentials are added, so only datasource and the common parameters are
                    // sent.
                    if (!_loginInfo.ServiceLocation.UseADFS)
                    {
                        //this is the case for username/password type authentication which is the default
                        Guard.StringIsNotNullOrEmpty(_loginInfo.UserName, "username");
                        request.AddParameter("username", _loginInfo.UserName);
                        request.AddParameter("password", _loginInfo.Password);
                    }
                    break;
            }

            // Reached by every auth type except the two that return early above.
            if (_loginInfo.InstitutionID.HasValue)
                request.AddParameter("institution", _loginInfo.InstitutionID.Value);

            //This can (at least in theory) not work with new login servers -- since desktop might no longer be installed, it'll throw app exceptions to the user.  
            //Does not apply to core tokens.
            if (request.Name == "desktop\\CONNECT")
            {
                // Sent only while the name is still CONNECT, so CoreAuthenticated requests, which
                // were renamed above, don't carry AuthType.
                request.AddParameter("AuthType", (int)_loginInfo.AuthenticationUsed);
            }

            request.AddParameter("clientComputerName", System.Environment.MachineName);
            request.AddParameter("clientMACAddress", Meldanix.Common.Utility.ClientUtility.GetMacAddresses());
            request.AddParameter("clientMachineID", Meldanix.Common.Utility.ClientUtility.GetOBMachineID());
            request.AddParameter("terminalSessionID", Meldanix.Common.Utility.ClientUtility.GetTerminalSessionID());

            // License parameters depend only on the event args; a consume type with no case here
            // adds nothing.
            switch (_args.LicenseConsumeType)
            {
                case LicenseConsumeType.ConsumeNone:
                    request.AddParameter("license", "consumeLicense:false");
                    break;
                case LicenseConsumeType.FieldReportingLicense:
                    request.AddParameter("license", "licenseType:fieldReportingClient");
                    break;
                case LicenseConsumeType.MedicalRecords:
                    request.AddParameter("privilege", "client");
                    //PEOPLETOOLS-23  -- these login models don't support sending license types
                    if (_loginInfo.AuthenticationType != ServiceLoginInformation.AuthType.CoreAuthenticated && _loginInfo.AuthenticationType != ServiceLoginInformation.AuthType.ThickClientAuthenticated)
                        request.AddParameter("productType", MRM_PRODUCTTYPE);
                    break;
                case LicenseConsumeType.AgendaMinutes:
                    request.AddParameter("license", "licenseType:AgendaManagement");
                    break;
                case LicenseConsumeType.UnityClient:
                    request.AddParameter("privilege", "client");
                    // The client type is set only for CONNECT-named requests; a renamed
                    // CoreAuthenticated request with this license gets the privilege parameter but
                    // keeps its client type.
                    if (request.Name == "desktop\\CONNECT")
                    {
                        _loginInfo.ClientType = Meldanix.Common.Core.LoginClientType.UnityClient;
                    }
                    break;
                case LicenseConsumeType.RevenueCycleManagement:
                    request.AddParameter("license", "licenseType:RevenueCycleManagement");
                    break;
                case LicenseConsumeType.OnBaseStudio:
                    request.AddParameter("license", "consumeLicense:false");
                    break;
            }
            //Server only allows "UnityClient" login type to set clientType=UnityClient
            if (_loginInfo.ClientType != null)
            {
                // Sends whatever ClientType the login information holds, including a value set by
                // the caller or by an earlier call, not only one set above.
                request.AddParameter("clientType", (long)_loginInfo.ClientType);
            }
        }

        /// <summary>
        /// Null until Process has run at least once.
        /// </summary>
        internal ConnectProcessResults ConnectProcessResults
        {
            get { return _latestResults; }
        }

        protected override void Dispose(bool isDisposing)
        { }

        #endregion

        /// <summary>
        /// Sent as the productType parameter for MedicalRecords licenses.
        /// </summary>
        private static long MRM_PRODUCTTYPE = 205;

        #region Helpers

        /// <summary>
        /// Gets and returns the cookies from the supplied <see cref="SoapServiceClient"/>.
        /// </summary>
        private static string GetCookiesFromSoapServiceClient(SoapServiceClient ssc)
        {
            return ssc.Cookie;
        }

        #endregion
    }
}
