/*
 * Authenticates a web user against an application server and records the outcome in the ASP.NET
 * session. Each instance serves one request: construction loads the data source's settings, checks
 * that the web and core versions match and confirms licences. The caller then sets the user's
 * inputs and calls Authenticate, which sends one of three request kinds and turns the reply into a
 * LoginResponse plus session entries. A shared SessionManager lets applications keyed by
 * "sessionid" and "sessionid_ufkey" share one core session, and static helpers manage a 60-second
 * login ticket cookie and session teardown. Successful logins cache their inputs for recovery
 * mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.SessionState;

using Meldanix.Applications.Web.SOA;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Applications.Web.Security.AntiForgery;
using Meldanix.Authentication;
using Meldanix.Authentication.Configuration;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Localization;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Server;
using Meldanix.Services.Client;

using Newtonsoft.Json;
using Factory = Meldanix.Public.Factory;
using Utility = Meldanix.Applications.Web.Utilities.Utility;

using DateTimeFormatUtility = Meldanix.Common.DateTimeFormatUtility;
using OnBaseUtility = Meldanix.Common.OnBaseUtility;
using Strings = Meldanix.Localization.Strings;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Inputs are kept in private fields behind property setters, many of them without a public
    /// getter. Values therefore leave the instance only through the request elements built in the
    /// Execute methods and through the recovery cache. ExecuteAuthenticationRequest and
    /// InitDataSource are virtual, and HandleAuthenticationResponse and
    /// CacheSessionRecoveryRequestVars are protected, so a subclass can change how credentials are
    /// sent or how settings load while keeping the same response handling.
    /// </summary>
    public class Login
    {

        /// <summary>
        /// Captured from HttpContext.Current in init, so an instance works on the request and
        /// session that were current at construction; when there was no current context, init's
        /// catch leaves both this and the session field null.
        /// </summary>
        protected HttpContext _currentHttpContext;
        protected HttpSessionState _httpSessionState;
        /// <summary>
        /// Set only by InitDataSource. Every Web.config-backed property below except SystemType
        /// dereferences it directly, so they may only be read when DataSourceLoaded is true.
        /// </summary>
        protected DataSourceProperties loadedDataSourceProperties;
        /// <summary>
        /// Stays null until an Execute method assigns SessionManager.Current.
        /// HandleAuthenticationResponse and the catch blocks check for null before registering or
        /// clearing an application instance, so a credentials login with sharing turned off never
        /// touches the shared session.
        /// </summary>
        protected SessionManager _sessionManager;
        /// <summary>
        /// The session key and application type must stay paired; the SessionIdIdentifier setter
        /// keeps them in step.
        /// </summary>
        private SessionManager.ApplicationType _sessionManagerAppType = Meldanix.Applications.Web.Utilities.SessionManager.ApplicationType.PrimaryId;
        /// <summary>
        /// Both lists stay null unless the licence constructor supplies them or recovery restores
        /// them after init. CheckLicenses treats null as "not given", and when both are non-null
        /// only the required list is checked, because the one-of branch is an else-if.
        /// </summary>
        private long[] _requiredLicenses = null;
        private long[] _licensesRequireOneOf = null;

        /// <summary>
        /// Shared by every instance and created once in the static constructor, so token exchanges
        /// reuse one HttpClient instead of creating one per login.
        /// </summary>
        private static readonly HttpClient _httpClient = null;
        protected static readonly string _authAppServerUrl = string.Empty;
        protected static readonly string _soapAppServerUrl = string.Empty;

        private string rcDomain = string.Empty;
        private string rcLogin = string.Empty;
        private string rcPassword = string.Empty;
        private string rcUsername = string.Empty;
        private string rcInstitution = string.Empty;
        private string rcCopyrightSymbol = string.Empty;
        /// <summary>
        /// Starts true and is forced to false by CheckLicenses whenever a licence list is present.
        /// ExecuteAuthenticationRequest sends the isWebClient parameter only when it is false, so
        /// ordinary web logins send no such parameter at all.
        /// </summary>
        private bool _isWebClient = true;

        /// <summary>
        /// Both culture names default to "en-us" until a setter runs. The setters pass every value
        /// through Locale.ReturnSupportedCultureCode, so these fields only ever hold what that
        /// method returns.
        /// </summary>
        private string _localeName = "en-us";
        private string _localeUIName = "en-us";

        private string _userName;
        private string _userPassword;
        private string _domainName;
        private string _idpToken;
        /// <summary>
        /// A non-null value supplied before Authenticate marks the response as an unmanaged session
        /// and is sent as SessionID. An id already stored in the ASP.NET session under
        /// SessionIdIdentifier replaces it in the request.
        /// </summary>
        private string _sessionId;
        private string _sessionIdIdentifier;
        private string _coreAccessToken;
        private OAuth2Info _oAuth2Info;
        private bool _forceSSO;
        private bool _enableAutoLogin;

        private bool _enableCoreQueryAPILicense;

        private bool _enableSessionSharing = true;
        private string _navData;
        /// <summary>
        /// Zero unless set; ExecuteAuthenticationRequest always sends it as InstitutionID, so zero
        /// reaches the server as a real value.
        /// </summary>
        private long _institutionId;
        /// <summary>
        /// Sent as one string joined with ";", e.g. { "a", "b" } becomes "a;b". A null array omits
        /// the parameter, while an empty array sends an empty string.
        /// </summary>
        private string[] _property;
        /// <summary>
        /// Only clientComputerName is tested. When it is null, none of the three Execute methods
        /// sends a ClientMachineInfo element; when it is set, the other three fields are copied as
        /// they are, null or not.
        /// </summary>
        private ClientMachineInfo _clientMachine;
        private string _browserIdentifier;
        /// <summary>
        /// Three-state: null leaves tellerOnly out of the request, while true and false are both
        /// sent.
        /// </summary>
        private bool? _tellerOnly;
        private string _epicEncryptedToken;
        private string _externalclientnum;
        private string _userType;
        private bool _enableMeditechIPBasedAuthentication;
        /// <summary>
        /// Starts at None rather than the enum's default value. ExecuteAuthenticationRequest
        /// derives a type from app settings only while it is still None, and sends OEMType only
        /// when the result differs from None.
        /// </summary>
        private OEMType _oemType = OEMType.None;
        private bool _restricDocumentQueries;

        private string _browserNameWithVersion = string.Empty;
        private bool _limitFunctionality;
        /// <summary>
        /// Set in InternalInitDataSource: true only after InitDataSource returned without throwing,
        /// and false when the name was empty or when loading or the version check failed.
        /// </summary>
        private bool _dataSourceLoaded;

        // Exposed Properties
        public bool IsWebClient
        {
            // CheckLicenses may force the field to false during construction, so a value set
            // through this property after construction takes precedence over that choice.
            protected get { return _isWebClient; }
            set { _isWebClient = value; }
        }

        public string UserName
        {
            protected get { return _userName; }
            set { _userName = value; }
        }

        public string UserPassword
        {
            set { _userPassword = value; }
        }

        public string DomainName
        {
            set { _domainName = value; }
        }

        public string IdPToken
        {
            set { _idpToken = value; }
        }

        /// <summary>
        /// Set only by the recovery constructor, before init runs. When true, Authenticate leaves
        /// culture and system properties in session alone, and the credentials request skips the
        /// shared-session lookup by user name. HandleAuthenticationResponse also neither caches the
        /// request nor applies the EULA, token and shared-session handling.
        /// </summary>
        protected bool IsAppServerSessionRecoveryMode { get; private set; }

        #region Web.config Properties

        public bool EnableChallengeLogon
        {
            get
            {
                // If ADFS web auth is enabled, we will always load the external authentication page for challenge logon
                // override the web.config setting if ADFS web auth is enabled
                if (AuthenticationConfigurationSection.Current.AdfsConfig != null &&
                    AuthenticationConfigurationSection.Current.AdfsConfig.Enabled)
                    return false;

                return loadedDataSourceProperties.EnableChallengeLogon;
            }
        }

        public bool DomainRequired
        {
            get { return loadedDataSourceProperties.DomainRequired; }
        }

        public AuthenticationMethod AuthenticationMethod
        {
            get { return loadedDataSourceProperties.AuthenticationMethod; }
        }

        public bool AllowFailoverToInteractiveMode
        {
            get { return loadedDataSourceProperties.AllowFailOverToInteractiveMode; }
        }

        public ArrayList SpecifiedDomains
        {
            get { return loadedDataSourceProperties.SpecifiedDomains; }
        }

        public string DefaultSpecifiedDomain
        {
            get { return loadedDataSourceProperties.DefaultSpecifiedDomain; }
        }

        public bool PromptForUnacceptedEula
        {
            get { return loadedDataSourceProperties.PromptUserForUnacceptedEula; }
        }

        #endregion

        /// <summary>
        /// The only data-source property that tolerates a failed load: when init could not load
        /// settings, it reports Unknown instead of throwing.
        /// </summary>
        public DataSourceProperties.SystemTypes SystemType
        {
            get
            {
                var retValue = DataSourceProperties.SystemTypes.Unknown;
                if (loadedDataSourceProperties != null)
                {
                    retValue = loadedDataSourceProperties.SystemType;
                }
                return retValue;
            }
        }
        public bool EnableInstitution
        {
            get { return loadedDataSourceProperties.EnableInstitution; }
        }

        public string LocaleName
        {
            protected get { return _localeName; }
            // The single value is wrapped in a one-element array because
            // ReturnSupportedCultureCode takes a list of candidates. Whatever supported code it
            // picks is what goes into the request and the session.
            set { _localeName = Locale.ReturnSupportedCultureCode(new[] { value }); }
        }

        public string LocaleUIName
        {
            // The UI culture is used only by SetCultureInSession; it is not sent to the server and
            // is not cached for recovery.
            set { _localeUIName = Locale.ReturnSupportedCultureCode(new[] { value }); }
        }

        /// <summary>
        /// Setting this before Authenticate marks the response as unmanaged. In
        /// HandleAuthenticationResponse, that sends a login without a loaded shared session down
        /// the unmanaged branch.
        /// </summary>
        public string SessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }

        public string SessionIdIdentifier
        {
            get
            {
                // When no identifier is set, "sessionid" is the session key for the core session
                // id.
                return string.IsNullOrEmpty(_sessionIdIdentifier) ? "sessionid" : _sessionIdIdentifier;
            }

            set
            {
                _sessionIdIdentifier = value;
                // The "sessionid_ufkey" key marks the session as the AltId application; every
                // other key stays PrimaryId.
                if (string.Compare(_sessionIdIdentifier, "sessionid_ufkey", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _sessionManagerAppType = Meldanix.Applications.Web.Utilities.SessionManager.ApplicationType.AltId;
                }
            }
        }

        public string CoreAccessToken
        {
            set { _coreAccessToken = value; }
        }

        public OAuth2Info OAuth2Info
        {
            set { _oAuth2Info = value; }
        }

        public bool ForceSSO
        {
            set { _forceSSO = value; }
        }

        /// <summary>
        /// Sent as EnableAutoLogin in the credentials request's Properties element and cached for
        /// recovery; the access-token and code-grant requests do not send it.
        /// </summary>
        public bool EnableAutoLogin
        {
            get { return _enableAutoLogin; }
            set { _enableAutoLogin = value; }
        }

        /// <summary>
        /// Reflects only the data-source load; licence problems are reported separately through
        /// InvalidLicense.
        /// </summary>
        public bool DataSourceLoaded
        {
            get
            {
                return _dataSourceLoaded;
            }
        }

        /// <summary>
        /// Sent by the credentials and code-grant requests but not by the access-token request.
        /// </summary>
        public bool EnableCoreQueryAPILicense
        {
            set
            {
                _enableCoreQueryAPILicense = value;
            }
        }

        /// <summary>
        /// Sent only when non-empty and not part of the recovery cache, so a recovered login
        /// carries no navigation data.
        /// </summary>
        public string NavData
        {
            get { return _navData; }
            set { _navData = value; }
        }

        public long InstitutionId
        {
            set { _institutionId = value; }
        }

        public string[] Property
        {
            get { return _property; }
            set { _property = value; }
        }

        public bool EnableSessionSharing
        {
            get { return _enableSessionSharing; }
            set { _enableSessionSharing = value; }
        }

        public ClientMachineInfo ClientMachine
        {
            get { return _clientMachine; }
            set { _clientMachine = value; }
        }

        public string BrowserIdentifier
        {
            get { return _browserIdentifier; }
            set { _browserIdentifier = value; }
        }

        public bool? tellerOnly
        {
            get { return _tellerOnly; }
            set { _tellerOnly = value; }
        }

        /// <summary>
        /// Sent only when non-null, so an empty string is still sent while null omits the element.
        /// </summary>
        public string EpicEncryptedToken
        {
            set { _epicEncryptedToken = value; }
        }

        public string ExternalClientNum
        {
            set { _externalclientnum = value; }
        }

        public string UserType
        {
            set { _userType = value; }
        }

        /// <summary>
        /// When true, the request carries a flag plus an IPv4 address taken from IPAddressUtility
        /// for the InterNetwork family at the moment the request is built.
        /// </summary>
        public bool EnableMeditechIPBasedAuthentication
        {
            set { _enableMeditechIPBasedAuthentication = value; }
        }

        /// <summary>
        /// Setting any value other than None before Authenticate stops ExecuteAuthenticationRequest
        /// from deriving one from the dmsOEMName and dmsOEMProductName app settings.
        /// </summary>
        public OEMType oemType
        {
            get { return _oemType;}
            set { _oemType = value; }
        }

        public bool RestrictDocumentQueries
        {
            set { _restricDocumentQueries = value; }
        }

        public string BrowserNameWithVersion
        {
            protected get { return _browserNameWithVersion; }
            set { _browserNameWithVersion = value; }
        }

        public bool LimitFunctionality
        {
            set { _limitFunctionality = value; }
        }

        /// <summary>
        /// Starts true. Only the access-token constructor with a non-empty token, or a
        /// CheckLicenses run that throws nothing, clears it.
        /// </summary>
        public bool InvalidLicense
        {
            get { return _invalidLicense; }
        }

        /// <summary>
        /// Sent in the AuthProps of the credentials request and cached for recovery; the other two
        /// request kinds do not send it.
        /// </summary>
        public LoginClientType SecurityLogClientType
        {
            protected get { return _securityLogClientType; }
            set { _securityLogClientType = value; }
        }

        /// <summary>
        /// Each member is a distinct power of two, so contexts combine with bitwise OR, e.g.
        /// WebClient | DocPop is 3 and DocPop | PdfPop is 34.
        /// </summary>
        [Flags]
        public enum Context
        {
            WebClient = 1,
            DocPop = 2,
            FolderPop = 4,
            DKTReader = 8,
            ModalDialog = 16,
            PdfPop = 32,
            WVPop = 64,
            FormPop = 128,
            Workflow = 256,
            WorkView = 512,
            ApplicationClientConnector = 1024,
            ExternalAccessClient = 2048,
            Sharepoint = 4096,
            PacketPop = 8192,
            OnBaseApps = 16384,
            KnowledgeTransfer = 32768
        }

        /// <summary>
        /// Members without explicit values number from 0, so ITI is 0 up to Amicas at 7, and None
        /// is pinned at 10. Since default(OEMType) is therefore ITI, the field initialiser to None
        /// is what makes "not set" detectable.
        /// </summary>
        public enum OEMType
        {
            ITI, PCS, TorsaVel, Sparak, Wausau, OSAM, Epic, Amicas, None = 10
        }

        private bool _invalidLicense = true;
        private LoginClientType _securityLogClientType;

        /// <summary>
        /// Runs once per application domain, before the first instance is created or a static
        /// member is used.
        /// </summary>
        static Login()
        {
            _httpClient = new HttpClient();
            // Keeps the configured service URL up to and including its last '/', e.g.
            // "x/app/Service.asmx" gives "x/app/" and hence "x/app/AuthService.asmx". A URL
            // without '/' gives index -1 + 1 = 0 and an empty prefix. An exception here makes
            // every later use of the type fail with TypeInitializationException.
            var authAppServerUrl =
                ServiceClientConfiguration.Instance.Url.Substring(0,
                                                     ServiceClientConfiguration.Instance.Url.LastIndexOf('/')+1);
            _authAppServerUrl = authAppServerUrl + "AuthService.asmx";
            _soapAppServerUrl = authAppServerUrl + "Service.asmx";
        }

        public Login(string dataSourceName)
        {
            init(dataSourceName);
        }

        public Login(string dataSourceName, bool isAppServerSessionRecoveryMode)
        {
            IsAppServerSessionRecoveryMode = isAppServerSessionRecoveryMode;
            init(dataSourceName);
            // Cached inputs are restored only after init, so construction ran CheckLicenses with
            // no licence lists and no access token; the restored lists are not checked again by
            // this instance.
            LoadFromCachedRecoveryRequestVars();
        }

        public Login(string dataSourceName, long[] requiredLicenses, long[] licensesRequireOneOf)
        {
            _requiredLicenses = requiredLicenses;
            _licensesRequireOneOf = licensesRequireOneOf;
            init(dataSourceName);
        }

        public Login(string dataSourceName, string coreAccessToken)
        {
            _coreAccessToken = coreAccessToken;
            // Only a non-empty token clears InvalidLicense here. Init skips CheckLicenses for any
            // non-null token, so an empty string leaves the flag true, while Authenticate still
            // takes the access-token path because it tests only for null.
            if (!string.IsNullOrEmpty(_coreAccessToken)) _invalidLicense = false;
            init(dataSourceName);
        }

        private void init(string dataSourceName)
        {
            // Any failure is logged and swallowed, leaving DataSourceLoaded false or
            // InvalidLicense true; callers must check those rather than expect an exception.
            try
            {
                // With no current context, this dereference throws and the catch below leaves the
                // context, session and data-source fields unset.
                _currentHttpContext = HttpContext.Current;
                _httpSessionState = _currentHttpContext.Session;
                // Localised labels are loaded before the data source, so they are filled even when
                // loading fails.
                TranslateStrings();
                InternalInitDataSource(dataSourceName);
                // A core access token skips the licence checks, and the token constructor has
                // already cleared InvalidLicense.
                if (_coreAccessToken == null)
                {
                    CheckLicenses(dataSourceName);
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, true, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// The Execute methods catch their own errors, so the LoginResponse's errorStatus is how
        /// failure is reported. Only the session writes after them can still throw, for example
        /// when data-source settings were never loaded.
        /// </summary>
        public LoginResponse Authenticate()
        {
            LoginResponse serverResponse;

            // Authentication mode is chosen in a fixed order: an access token wins over an OAuth
            // code, and the password request runs only when neither is present. _oAuth2Info is
            // dereferenced here, so it must be set whenever no access token is supplied.
            if (_coreAccessToken != null)
            {
                serverResponse = ExecuteCoreAccessTokenRequest();
            }
            else if (!string.IsNullOrEmpty(_oAuth2Info.authorizationCode))
            {
                serverResponse = ExecuteAuthorization_CodeGrantRequest();
            }
            else
            {
                serverResponse = ExecuteAuthenticationRequest();
            }

            // In recovery mode the culture and system properties already in session are left
            // untouched; only the core session is re-established.
            if (!IsAppServerSessionRecoveryMode)
            {
                // These run whatever the outcome, so culture and system settings land in session
                // even when the response reports an error.
                SetCultureInSession();
                SetSystemPropertiesInSession();
            }
            return serverResponse;
        }

        /// <summary>
        /// Builds two elements: Properties for session options, and AuthProps for credentials and
        /// identity. It then adds optional parameters and posts the request straight to the auth
        /// service endpoint rather than through Accessor. The response begins as Error, and only
        /// HandleAuthenticationResponse can turn it into Success.
        /// </summary>
        protected virtual LoginResponse ExecuteAuthenticationRequest()
        {
            // unmanagedSession is fixed here from the caller-supplied SessionId and is not changed
            // later in this method.
            var serverResponse = new LoginResponse
            {
                errorStatus = AuthenticationStatus.Error,
                unmanagedSession = (_sessionId != null)
            };
            try
            {

                // The SessionID set here may be replaced further down by the id already stored in
                // the ASP.NET session.
                var propsElem = new Element("Properties");
                propsElem["SessionID"] = _sessionId;
                propsElem["EnableAutoLogin"] = _enableAutoLogin;
                propsElem["ForceSSO"] = _forceSSO;
                propsElem["EnableInstitution"] = loadedDataSourceProperties.EnableInstitution;
                if (!string.IsNullOrEmpty(_navData))
                {
                    propsElem["NavData"] = _navData;
                }
                // A missing Application["userCodes"] entry converts to false, since
                // Convert.ToBoolean treats null as false.
                propsElem["UserCodes"] = Convert.ToBoolean(_currentHttpContext.Application["userCodes"]);
                propsElem["LocaleName"] = _localeName;
                propsElem["EnableCoreQueryAPILicense"] = _enableCoreQueryAPILicense;
                if (Property != null)
                {
                    propsElem["Properties"] = string.Join(";", Property);
                }
                propsElem["RestrictDocumentQueries"] = _restricDocumentQueries;

                var authPropsElem = new Element("AuthProps");
                authPropsElem["DataSource"] = loadedDataSourceProperties.DataSourceName;
                authPropsElem["UserName"] = _userName;
                authPropsElem["Password"] = _userPassword;
                authPropsElem["idpToken"] = _idpToken;
                authPropsElem["SecurityLogClientType"] = _securityLogClientType;

                // Either setting may be missing; Convert.ToString then yields null, which the
                // check below treats as no OEM name.
                var oemName = Convert.ToString(WebConfigurationManager.AppSettings["dmsOEMName"]);
                var oemProductName = Convert.ToString(WebConfigurationManager.AppSettings["dmsOEMProductName"]);
                // Derivation runs only when the name is set, differs case-insensitively from the
                // literal compared here, and no type was chosen earlier. For example, the name
                // "PCS" gives PCS, while an unmatched name resets to None.
                if (!string.IsNullOrEmpty(oemName) && string.Compare("OnBase", oemName, true, CultureInfo.InvariantCulture) != 0 && oemType == OEMType.None)
                {
                    switch (oemName.ToUpper())
                    {
                        case "FISERV":
                            // Within this case, the product setting picks the type. Both
                            // comparisons run, and a product that matches neither leaves oemType
                            // at None.
                            if (string.Compare(oemProductName, "Director", true, CultureInfo.InvariantCulture) == 0)
                            {
                                oemType = OEMType.ITI;
                            }
                            if (string.Compare(oemProductName, "Nautilus", true, CultureInfo.InvariantCulture) == 0)
                            {
                                oemType = OEMType.TorsaVel;
                            }
                            break;
                        case "PCS":
                            oemType = OEMType.PCS;
                            break;
                        default:
                            oemType = OEMType.None;
                            break;
                    }
                }

                // InstitutionID and DomainName are always present in AuthProps, zero or null
                // included.
                authPropsElem["InstitutionID"] = _institutionId;
                authPropsElem["DomainName"] = _domainName;
                if (tellerOnly.HasValue)
                {
                    authPropsElem["tellerOnly"] = _tellerOnly;
                }
                if (_epicEncryptedToken != null)
                {
                    authPropsElem["EpicEncryptedToken"] = _epicEncryptedToken;
                }
                if (!string.IsNullOrEmpty(_userType))
                {
                    authPropsElem["UserType"] = _userType;
                }
                if (!string.IsNullOrEmpty(_externalclientnum))
                {
                    authPropsElem["ExternalClientNum"] = _externalclientnum;
                }
                if (_enableMeditechIPBasedAuthentication)
                {
                    authPropsElem["isMeditechIPBasedAuthentication"] = true;
                    authPropsElem["IPAddressForMeditechAuthentication"] = IPAddressUtility.GetIPAddress(AddressFamily.InterNetwork);
                }
                if (!string.IsNullOrEmpty(_browserIdentifier))
                {
                    authPropsElem["BrowserIdentifier"] = _browserIdentifier;
                }

                // An existing core session id in the ASP.NET session is reused; otherwise, with
                // sharing on and outside recovery mode, the shared session for this data source
                // and user is looked up so the server can validate credentials against it instead
                // of creating a new one.
                if (_httpSessionState[SessionIdIdentifier] != null)
                {
                    propsElem["SessionID"] = _httpSessionState[SessionIdIdentifier];
                    if (_enableSessionSharing)
                    {
                        _sessionManager = SessionManager.Current;
                    }
                }
                else if (_enableSessionSharing && !IsAppServerSessionRecoveryMode)
                {
                    var sessionUserName = _userName ?? string.Empty;
                    if (string.IsNullOrEmpty(sessionUserName))
                    {
                        var identityName = _currentHttpContext.User.Identity.Name;
                        if (!string.IsNullOrEmpty(identityName))
                        {
                            var identityParts = identityName.Split('\\');
                            if (identityParts.Length == 2)
                            {
                                sessionUserName = identityParts[1];
                            }
                        }
                    }
                    // Load is called even with an empty user name; whether that finds a shared
                    // session is decided by SessionManager.
                    _sessionManager = SessionManager.Current;
                    _sessionManager.Load(loadedDataSourceProperties.DataSourceName, sessionUserName);
                    // ValidateCredentials and ExistingSessionId are added only when a loaded
                    // shared session holds a valid id for this key; otherwise neither property is
                    // sent.
                    if (_sessionManager.IsLoaded && _sessionManager.HasValidSessionId(SessionIdIdentifier))
                    {
                        propsElem["ValidateCredentials"] = true;
                        propsElem["ExistingSessionId"] = _sessionManager.SessionId(SessionIdIdentifier);
                    }
                }
                propsElem["BrowserNameWithVersion"] = _browserNameWithVersion;
                propsElem["LimitFunctionality"] = _limitFunctionality;

                // Provider and name are fixed strings; the code-grant request reuses the same name
                // with different AuthProps contents.
                var authRequest = (IRequest)Factory.CreateObject(typeof(IRequest));
                authRequest.ServiceProvider = "OnBase\\Client";
                authRequest.Name = "Login\\Authenticate";
                ((IParameterized)authRequest).AddParameter("AuthProps", authPropsElem);
                ((IParameterized)authRequest).AddParameter("Properties", propsElem);
                if (!_isWebClient)
                {
                    ((IParameterized)authRequest).AddParameter("isWebClient", _isWebClient);
                }

                // The test reads the property and the parameter reads its backing field, so the
                // value sent is the one derived above or set by the caller.
                if (oemType != OEMType.None)
                {
                    ((IParameterized)authRequest).AddParameter("OEMType", _oemType);
                }

                // The same ClientMachineInfo block is built in all three Execute methods, so a
                // change to its fields has to be made in each of them.
                if (_clientMachine.clientComputerName != null)
                {
                    var clientMachineInfoElem = new Element("ClientMachineInfo");
                    clientMachineInfoElem["ClientComputerName"] = _clientMachine.clientComputerName;
                    clientMachineInfoElem["ClientMACAddress"] = _clientMachine.clientMACAddress;
                    clientMachineInfoElem["ClientMachineID"] = _clientMachine.machineID;
                    clientMachineInfoElem["TerminalSessionID"] = _clientMachine.terminalSessionID;
                    ((IParameterized)authRequest).AddParameter("ClientMachineInfo", clientMachineInfoElem);
                }

                // A new client state is created for every login, and the connection is pointed at
                // the auth endpoint built in the static constructor.
                var authenticationConnection = SoapServiceClient.GetServiceClient(_authAppServerUrl, new WebClientState(), "");
                authenticationConnection.URL = _authAppServerUrl;
                var requestList = Factory.CreateObject(typeof(IRequestList)) as IRequestList;
                requestList.Add(authRequest);
                // Only one request is in the list, so the first entry of the returned responses is
                // the only one read.
                var authResponse = authenticationConnection.Execute(requestList)[0];

                // Validate runs before the URL is switched back to the general service, so a
                // failed authentication response throws into the catch block and any session id
                // already in the response is disconnected.
                authResponse.Validate();
                authenticationConnection.URL = _soapAppServerUrl;

                // Anything HandleAuthenticationResponse throws, such as an unknown loginType or a
                // missing user property, lands in the catch below.
                serverResponse = HandleAuthenticationResponse(authResponse, serverResponse);
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, true, null, LogLevel.Error);
                // serverResponse.sessionId is only set once HandleAuthenticationResponse has
                // returned, so a failure after a session was created is cleaned up on the server
                // and in the shared session manager before the error is reported.
                if (serverResponse.sessionId != null)
                {
                    DisconnectSession(serverResponse.sessionId);
                    if (_sessionManager != null && _sessionManager.IsLoaded)
                    {
                        _sessionManager.ClearSessionInfo(SessionIdIdentifier);
                    }
                }
                // On this exception path the server's own message is never shown; every failure
                // becomes the same localised generic text.
                serverResponse.sessionId = null;
                serverResponse.errorStatus = AuthenticationStatus.Error;
                serverResponse.errorMessage = Strings.GetString("STR_RC_UNKNOWNLOGINERROR");
            }
            return serverResponse;
        }

        /// <summary>
        /// Sends the token as "cat" with only the locale, browser and functionality options, goes
        /// through Accessor instead of the auth endpoint, and does no shared-session lookup before
        /// sending.
        /// </summary>
        private LoginResponse ExecuteCoreAccessTokenRequest()
        {
            var serverResponse = new LoginResponse();
            serverResponse.errorStatus = AuthenticationStatus.Error;
            try
            {
                // Assigned unconditionally but not loaded here. Whether
                // HandleAuthenticationResponse registers the application directly or first loads
                // the shared session depends on the state SessionManager.Current already has.
                _sessionManager = SessionManager.Current;

                var authPropsElem = new Element("AuthProps");
                authPropsElem["DataSource"] = loadedDataSourceProperties.DataSourceName;
                authPropsElem["cat"] = _coreAccessToken;

                var propsElem = new Element("Properties");
                propsElem["LocaleName"] = _localeName;
                propsElem["BrowserNameWithVersion"] = _browserNameWithVersion;
                propsElem["LimitFunctionality"] = _limitFunctionality;

                var request = (IRequest)Factory.CreateObject(typeof(IRequest));
                request.ServiceProvider = "OnBase\\Client";
                request.Name = "Login\\AuthenticateCAT";
                ((IParameterized)request).AddParameter("AuthProps", authPropsElem);
                ((IParameterized)request).AddParameter("Properties", propsElem);

                if (_clientMachine.clientComputerName != null)
                {
                    var clientMachineInfoElem = new Element("ClientMachineInfo");
                    clientMachineInfoElem["ClientComputerName"] = _clientMachine.clientComputerName;
                    clientMachineInfoElem["ClientMACAddress"] = _clientMachine.clientMACAddress;
                    clientMachineInfoElem["ClientMachineID"] = _clientMachine.machineID;
                    clientMachineInfoElem["TerminalSessionID"] = _clientMachine.terminalSessionID;
                    ((IParameterized)request).AddParameter("ClientMachineInfo", clientMachineInfoElem);
                }

                var response = Accessor.ExecuteRequest(request, false);

                serverResponse = HandleAuthenticationResponse(response, serverResponse);
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, true, null, LogLevel.Error);
                if (serverResponse.sessionId != null)
                {
                    DisconnectSession(serverResponse.sessionId);
                    if (_sessionManager != null && _sessionManager.IsLoaded)
                    {
                        _sessionManager.ClearSessionInfo(SessionIdIdentifier);
                    }
                }
                serverResponse.sessionId = null;
                serverResponse.errorStatus = AuthenticationStatus.Error;
                serverResponse.errorMessage = Strings.GetString("STR_RC_UNKNOWNLOGINERROR");
            }
            return serverResponse;
        }

        /// <summary>
        /// Exchanges the code with the identity provider first. It then sends the resulting access
        /// and id tokens under the same request name as the credentials login, adding the browser
        /// identifier and the core query licence option.
        /// </summary>
        private LoginResponse ExecuteAuthorization_CodeGrantRequest()
        {
            var serverResponse = new LoginResponse();
            serverResponse.errorStatus = AuthenticationStatus.Error;
            try
            {
                _sessionManager = SessionManager.Current;
                // Exchange failures throw here, before any server request is built, so the catch
                // finds no session id to disconnect.
                var token = ExchangeAuthorizationCodeForAccessToken();

                var authPropsElem = new Element("AuthProps");
                authPropsElem["DataSource"] = loadedDataSourceProperties.DataSourceName;
                // A provider reply without "access_token" throws KeyNotFoundException and is
                // reported as the generic login error; a missing "id_token" has already thrown
                // inside the exchange.
                authPropsElem["access_token"] = token["access_token"];
                authPropsElem["id_token"] = token["id_token"];
                if (!string.IsNullOrEmpty(_browserIdentifier))
                {
                    authPropsElem["BrowserIdentifier"] = _browserIdentifier;
                }

                var propsElem = new Element("Properties");
                propsElem["LocaleName"] = _localeName;
                propsElem["BrowserNameWithVersion"] = _browserNameWithVersion;
                propsElem["LimitFunctionality"] = _limitFunctionality;
                propsElem["EnableCoreQueryAPILicense"] = _enableCoreQueryAPILicense;

                var request = (IRequest)Factory.CreateObject(typeof(IRequest));
                request.ServiceProvider = "OnBase\\Client";
                request.Name = "Login\\Authenticate";
                ((IParameterized)request).AddParameter("AuthProps", authPropsElem);
                ((IParameterized)request).AddParameter("Properties", propsElem);

                if (_clientMachine.clientComputerName != null)
                {
                    var clientMachineInfoElem = new Element("ClientMachineInfo");
                    clientMachineInfoElem["ClientComputerName"] = _clientMachine.clientComputerName;
                    clientMachineInfoElem["ClientMACAddress"] = _clientMachine.clientMACAddress;
                    clientMachineInfoElem["ClientMachineID"] = _clientMachine.machineID;
                    clientMachineInfoElem["TerminalSessionID"] = _clientMachine.terminalSessionID;
                    ((IParameterized)request).AddParameter("ClientMachineInfo", clientMachineInfoElem);
                }

                var response = Accessor.ExecuteRequest(request, false);

                serverResponse = HandleAuthenticationResponse(response, serverResponse);
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, true, null, LogLevel.Error);
                if (serverResponse.sessionId != null)
                {
                    DisconnectSession(serverResponse.sessionId);
                    if (_sessionManager != null && _sessionManager.IsLoaded)
                    {
                        _sessionManager.ClearSessionInfo(SessionIdIdentifier);
                    }
                }
                serverResponse.sessionId = null;
                serverResponse.errorStatus = AuthenticationStatus.Error;
                serverResponse.errorMessage = Strings.GetString("STR_RC_UNKNOWNLOGINERROR");
            }
            return serverResponse;
        }

        /// <summary>
        /// Turns the server reply into the LoginResponse and session entries. Error replies only
        /// set the status. Success replies also copy user properties into session, add status
        /// flags, and outside recovery mode cache the request and link the core session to the
        /// shared session manager.
        /// </summary>
        protected LoginResponse HandleAuthenticationResponse(IResponse authenticationResponse, LoginResponse loginResponse)
        {
            // Enum.Parse throws when "loginType" is missing or unknown, which sends the caller to
            // its catch block and marks the login as failed.
            loginResponse.authenticationType =
                    (AuthenticationMethod)Enum.Parse(typeof(AuthenticationMethod),
                            ((IParameterized)authenticationResponse).Parameters.Values["loginType"] as string);

            // Presence alone decides failure: any non-null ErrorMessage, even an empty string,
            // marks the login as failed and clears the session id.
            if (((IParameterized)authenticationResponse).Parameters.Values["ErrorMessage"] != null)
            {
                loginResponse.sessionId = null;
                loginResponse.errorStatus = AuthenticationStatus.Error;
                loginResponse.errorMessage = ((IParameterized)authenticationResponse).Parameters.Values["ErrorMessage"] as string;
            }
            else
            {
                // Success is set before the user properties are read. A missing property makes
                // ToString throw, and the caller's catch then overwrites the status with Error.
                loginResponse.errorStatus = AuthenticationStatus.Success;
                loginResponse.sessionId = ((IParameterized)authenticationResponse).Parameters.Values["SessionId"] as string;

                var userProps = ((IParameterized)authenticationResponse).Parameters.AccessElement("UserProps");
                var isExpired = Convert.ToBoolean(userProps.Properties["IsExpired"]);

                var isEmergencyOverride = Convert.ToBoolean(userProps.Properties["EmergencyOverride"]);

                // The timeout goes through ToString and ConvertToInt32, so it is read whatever
                // type the server put in the property.
                loginResponse.timeout = OnBaseUtility.ConvertToInt32(userProps.Properties["timeout"].ToString());
                // The server's user name is stored under both the "username" and the "loginname"
                // keys.
                _httpSessionState["username"] = userProps.Properties["UserName"].ToString();
                _httpSessionState["displayedusername"] = userProps.Properties["UserDisplayName"].ToString();
                _httpSessionState["loginname"] = userProps.Properties["UserName"].ToString();
                _httpSessionState["useremailaddress"] = userProps.Properties["UserEmailAddress"].ToString();
                _httpSessionState["userrealname"] = userProps.Properties["UserRealName"].ToString();
                var lastLoginString = string.Format("{0:T}", userProps.Properties["LastLogin"]);
                // The last-login value is blanked when its formatted text contains "1964" or "83";
                // any other value is converted to a right-to-left aware display string before it
                // is stored in session.
                if (lastLoginString.Contains("1964") || lastLoginString.Contains("83"))
                {
                    lastLoginString = "";
                }
                else
                {
                    lastLoginString = HttpUtility.HtmlDecode(DateTimeFormatUtility.GetRTLDateTimeDisplayString(lastLoginString));
                }

                // Written through HttpContext.Current.Session rather than the field; both are the
                // same session when this runs inside the request that built the instance.
                HttpContext.Current.Session["lastlogintime"] = lastLoginString;

                // The status flags are OR-ed onto Success, so callers must test individual flags
                // rather than compare the status for equality.
                if (isExpired)
                {
                    loginResponse.errorStatus |= AuthenticationStatus.NeedChangePassword;
                }

                if (isEmergencyOverride)
                {
                    loginResponse.errorStatus |= AuthenticationStatus.EmergencyOverride;
                }

                //  don't cache the login request if we're in anything but the Operation Context.  WCF will be responsible for recovering
                if (!IsAppServerSessionRecoveryMode)
                {
                    // The cache is written before the EULA and shared-session handling, so it
                    // records the inputs of this login, not the session id chosen afterwards.
                    CacheSessionRecoveryRequestVars();

                    // The EULA flag comes from data-source settings, not from the server reply,
                    // and is OR-ed onto the status like the others.
                    if (PromptForUnacceptedEula)
                    {
                        loginResponse.errorStatus |= AuthenticationStatus.PromptForEula;
                    }

                    // The anti-forgery token is applied only once per ASP.NET session; PostInit
                    // marks that initial setup is done and stops CreateOBLoginTicket from
                    // abandoning the session afterwards.
                    if (_httpSessionState["_OBToken"] == null)
                    {
                        AntiForgeryToken.Apply(string.Empty);
                        _httpSessionState["PostInit"] = true;
                    }

                    // A loaded shared session (and no emergency override) registers this
                    // application against it, and the id it returns replaces the one the server
                    // issued.
                    if (_sessionManager != null &&
                        _sessionManager.IsLoaded && !isEmergencyOverride)
                    {
                        loginResponse.sessionId = _sessionManager.AddApplicationInstance(SessionIdIdentifier, _sessionManagerAppType, loginResponse.sessionId);
                    }
                    // Value 1048576 is HTML reader and 196608 is Passive Sts. if active, these values will
                    // make unmanagedSession = true and we do not want to capture the session. Bug Fix DR 5276.
                    // Anonymous Login (196608 || 262912) OR (Digital Assertion Login 394240)
                    else if (loginResponse.unmanagedSession
                        || loginResponse.authenticationType == AuthenticationMethod.HTMLReader
                        || (loginResponse.authenticationType & AuthenticationMethod.PassiveStsAuthentication) == AuthenticationMethod.PassiveStsAuthentication
                        || loginResponse.authenticationType == AuthenticationMethod.IISSecurityMode
                        || loginResponse.authenticationType == AuthenticationMethod.DigitalReader
                        || loginResponse.authenticationType == AuthenticationMethod.ADFSAuthentication)
                    {
                        // For unmanaged or non-interactive logins the shared session is loaded by
                        // the user name the server returned; if another application already holds
                        // a valid, different core session, the new one is disconnected and the
                        // existing one is adopted.
                        if (_sessionManager != null && !_sessionManager.IsLoaded)
                        {
                            _sessionManager.Load(loadedDataSourceProperties.DataSourceName, userProps.Properties["UserName"] as string);
                            if (_sessionManager.IsLoaded)
                            {
                                if (_sessionManager.ActiveInstancesExist(SessionIdIdentifier, _sessionManagerAppType))
                                {
                                    if (_sessionManager.HasValidSessionId(SessionIdIdentifier) &&
                                        _sessionManager.SessionId(SessionIdIdentifier) != loginResponse.sessionId)
                                    {
                                        // The ASP.NET session key is updated before the new
                                        // session is disconnected, and the final write after this
                                        // block stores the same adopted id again.
                                        _httpSessionState[SessionIdIdentifier] = _sessionManager.SessionId(SessionIdIdentifier);
                                        DisconnectSession(loginResponse.sessionId);
                                        loginResponse.sessionId = _sessionManager.SessionId(SessionIdIdentifier);
                                    }
                                }
                                // Registration happens whether or not an existing session was
                                // adopted, and its return value is not used here, unlike in the
                                // loaded-session branch above.
                                _sessionManager.AddApplicationInstance(SessionIdIdentifier, _sessionManagerAppType, loginResponse.sessionId);
                            }
                        }
                    }
                }

                // Logging only. The value found is either an earlier id for this key or the id
                // adopted in the unmanaged branch.
                if (!string.IsNullOrEmpty(Convert.ToString(_httpSessionState[SessionIdIdentifier])))
                {
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Session {0} :: Encountered Existing Core Session: {1} - {2}",
                        _httpSessionState.SessionID, _httpSessionState[SessionIdIdentifier], loginResponse.sessionId);
                }

                // The core session id is always written under the current identifier key,
                // overwriting any earlier value logged just above.
                _httpSessionState[SessionIdIdentifier] = loginResponse.sessionId;
            }

            return loginResponse;
        }

         /// <summary>
         /// Everything needed to rebuild the login request is stored in session so that recovery
         /// mode can re-authenticate without the user; the password is deliberately not part of it.
         /// </summary>
         protected void CacheSessionRecoveryRequestVars()
        {
            var request = new AppSessionRecoveryRequest
            {
                EnableAutoLogin = _enableAutoLogin,
                ForceSSO = _forceSSO,
                LocaleName = _localeName,
                EnableCoreQueryAPILicense = _enableCoreQueryAPILicense,
                Property = _property,
                RestrictDocumentQueries = _restricDocumentQueries,
                IdpToken = _idpToken,
                SecurityLogClientType = _securityLogClientType,
                InstitutionId = _institutionId,
                DomainName = _domainName,
                TellerOnly = _tellerOnly,
                EpicEncryptedToken = _epicEncryptedToken,
                UserType = _userType,
                Externalclientnum = _externalclientnum,
                EnableMeditechIPBasedAuthentication = _enableMeditechIPBasedAuthentication,
                BrowserNameWithVersion = _browserNameWithVersion,
                LimitFunctionality = _limitFunctionality,
                IsWebClient = _isWebClient,
                OEMType = _oemType,
                ClientMachine = _clientMachine,
                CoreAccessToken = _coreAccessToken,
                OAuth2Info = _oAuth2Info,
                LicensesRequireOneOf = _licensesRequireOneOf,
                RequiredLicenses = _requiredLicenses
            };

            // A later successful login in the same ASP.NET session replaces the stored request.
            _httpSessionState["SessionRecoveryRequest"] = request;
        }

        /// <summary>
        /// Requires a cached request from an earlier successful login; without one, request is null
        /// and the first property access throws inside the recovery constructor.
        /// </summary>
        private void LoadFromCachedRecoveryRequestVars()
        {
            // The as-cast yields null both for a missing entry and for a value of another type.
            var request = _httpSessionState["SessionRecoveryRequest"] as AppSessionRecoveryRequest;

            EnableAutoLogin = request.EnableAutoLogin;
            ForceSSO = request.ForceSSO;
            // Going through the public setters re-normalises the locale via
            // ReturnSupportedCultureCode, just as the original assignment did.
            LocaleName = request.LocaleName;
            EnableCoreQueryAPILicense = request.EnableCoreQueryAPILicense;
            Property = request.Property;
            RestrictDocumentQueries = request.RestrictDocumentQueries;
            IdPToken = request.IdpToken;
            SecurityLogClientType = request.SecurityLogClientType;
            InstitutionId = request.InstitutionId;
            DomainName = request.DomainName;
            tellerOnly = request.TellerOnly;
            EpicEncryptedToken = request.EpicEncryptedToken;
            UserType = request.UserType;
            ExternalClientNum = request.Externalclientnum;
            EnableMeditechIPBasedAuthentication = request.EnableMeditechIPBasedAuthentication;
            BrowserNameWithVersion = request.BrowserNameWithVersion;
            LimitFunctionality = request.LimitFunctionality;
            IsWebClient = request.IsWebClient;
            oemType = request.OEMType;
            ClientMachine = request.ClientMachine;
            BrowserIdentifier = request.BrowserIdentifier;
            CoreAccessToken = request.CoreAccessToken;
            OAuth2Info = request.OAuth2Info;
            // The licence lists have no setters, so they go straight into the fields; init has
            // already run by this point.
            _licensesRequireOneOf = request.LicensesRequireOneOf;
            _requiredLicenses = request.RequiredLicenses;
        }

        /// <summary>
        /// Performs an OAuth 2.0 authorization-code exchange. It posts the code, redirect URI and
        /// client credentials as a form to the provider's token endpoint, keeps the id token in
        /// session, and returns the JSON reply as a string dictionary.
        /// </summary>
        private Dictionary<string, string> ExchangeAuthorizationCodeForAccessToken()
        {
            Dictionary<string, string> token = null;
            // All five values come from OAuth2Info, and the client secret travels in the form body
            // rather than in an Authorization header.
            var content = new FormUrlEncodedContent(new[]
                {
                        new KeyValuePair<string, string>("grant_type", "authorization_code"),
                        new KeyValuePair<string, string>("code", _oAuth2Info.authorizationCode),
                        new KeyValuePair<string, string>("redirect_uri", _oAuth2Info.redirect_uri),
                        new KeyValuePair<string, string>("client_id", _oAuth2Info.client_id),
                        new KeyValuePair<string, string>("client_secret", _oAuth2Info.client_secret),
                    });

            // Disposing the request message also disposes the form content attached to it.
            using (var request = new HttpRequestMessage())
            {
                // A token path that is not an absolute URI throws UriFormatException here, which
                // the caller reports as the generic login error.
                request.RequestUri = new Uri(_oAuth2Info.idpUriwithConnectTokenPath);
                request.Method = HttpMethod.Post;
                request.Content = content;
                // .Result blocks the request thread until the identity provider responds; a
                // non-success status throws, which the caller turns into a generic login error.
                using (var response = _httpClient.SendAsync(request).Result)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        // The body is also read synchronously. JSON that cannot be read as a
                        // string-to-string dictionary throws from DeserializeObject.
                        token = JsonConvert.DeserializeObject<Dictionary<string, string>>(response.Content.ReadAsStringAsync().Result);

                        // The id token is kept in session; a response without "id_token" throws
                        // KeyNotFoundException here.
                        _httpSessionState["id_token"] = token["id_token"];
                    }
                    else
                    {
                        throw new Exception("Authorization Connect request failed for Uri: " + _oAuth2Info.idpUriwithConnectTokenPath);
                    }
                }
            }

            return token;
        }

        /// <summary>
        /// Static, so other code can end a core session without a Login instance. Null or empty ids
        /// are ignored, and the trace log reads HttpContext.Current.Session, so it must run inside
        /// a request that has session state.
        /// </summary>
        public static void DisconnectSession(string coreSessionID)
        {
            if (!string.IsNullOrEmpty(coreSessionID))
            {
                var request = Accessor.CreateRequest("OnBase\\Client", "Logout\\DisconnectSession", coreSessionID, false);
                ((IParameterized)request).AddParameter("SessionID", coreSessionID);
                Accessor.ExecuteRequest(request, false);
                Logger.ILogger.LogTraceProfile(LogLevel.Information, "Session {0} :: Disconnected Core Session {1}",
                    HttpContext.Current.Session.SessionID, coreSessionID);
            }
        }

        /// <summary>
        /// Stores the language codes and culture names in session for later requests, and switches
        /// the current thread's culture for the rest of this one.
        /// </summary>
        private void SetCultureInSession()
        {
            _httpSessionState["languageParam"] = Locale.GetLanguageCode(_localeName);
            _httpSessionState["languageUIParam"] = Locale.GetLanguageCode(_localeUIName);
            _httpSessionState["UsersCultureCode"] = _localeName;
            _httpSessionState["UsersUICultureCode"] = _localeUIName;
            Locale.SetCurrentThreadsCulture(_localeName, _localeUIName);
        }

        /// <summary>
        /// Copies the data-source flags into session under fixed keys. It needs a loaded data
        /// source; otherwise the first read throws.
        /// </summary>
        private void SetSystemPropertiesInSession()
        {
            _httpSessionState["DomainAuthenticationType"] = loadedDataSourceProperties.AuthenticationMethod;
            _httpSessionState["PreventLeadingWildcardsInKeywordQueries"] = loadedDataSourceProperties.PreventLeadingWildcardsInKeywordQueries;
            _httpSessionState["PreventTrailingWildcardsInKeywordQueries"] = loadedDataSourceProperties.PreventTrailingWildcardsInKeywordQueries;
            _httpSessionState["DisplayMikgValue"] = loadedDataSourceProperties.DisplayMikgValue;
            _httpSessionState["NoReverseAutofillFilter"] = loadedDataSourceProperties.NoReverseAutofillFilter;
            _httpSessionState["UseUnicode"] = loadedDataSourceProperties.UseUnicode;
            _httpSessionState["DatabaseIs64bit"] = loadedDataSourceProperties.DatabaseIs64bit;
        }

        /// <summary>
        /// Returns false both when the server says the id is invalid and when the request fails or
        /// IsValid is missing, since null converts to false.
        /// </summary>
        public bool ValidateSessionId(string sessionId)
        {
            var isValid = false;
            try
            {
                var request = (IRequest)Factory.CreateObject(typeof(IRequest));
                request.ServiceProvider = "OnBase\\Client";
                request.Name = "Login\\ValidateSessionId";
                ((IParameterized)request).AddParameter("SessionID", sessionId);
                var response = Accessor.ExecuteRequest(request, false);

                isValid = Convert.ToBoolean(((IParameterized)response).Parameters.Values["IsValid"]);
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, true, null, LogLevel.Error);
            }

            return isValid;
        }

        /// <summary>
        /// Both short overloads pass a null application path, so the full overload derives it from
        /// DetermineApplicationPath.
        /// </summary>
        public static string CreateOBLoginTicket(HttpContext currentContext)
        {
            return CreateOBLoginTicket(currentContext, null, null);
        }

        public static string CreateOBLoginTicket(HttpContext currentContext, string sessionIdKey)
        {
            return CreateOBLoginTicket(currentContext, null, sessionIdKey);
        }

        public static string CreateOBLoginTicket(HttpContext currentContext, string applicationPath, string sessionIdKey)
        {
            // A missing PostInit entry converts to false, so a session that never completed a
            // login counts as not yet initialised.
            var postInit = Convert.ToBoolean(currentContext.Session["PostInit"]);

            if (string.IsNullOrEmpty(applicationPath))
            {
                applicationPath = Utility.DetermineApplicationPath();
            }

            // A case mismatch between the request path and the application path makes this false,
            // which skips the session reset below.
            var pathMatchesCasing = ValidatePathCasing(currentContext, applicationPath);

            // The ASP.NET session is abandoned and its cookie blanked only before the first
            // successful login (PostInit is set once the anti-forgery token is applied) and only
            // when the request path contains the application path with the same casing, so the
            // cookie path written here matches what the browser sends back.
            if (!postInit && pathMatchesCasing)
            {
                currentContext.Session.Abandon();
                // An empty cookie with the same name and path replaces the browser's session id
                // cookie, so the next request starts a new ASP.NET session.
                var cookie = new HttpCookie("ASP.NET_SessionId", string.Empty);
                cookie.Path = applicationPath;
                cookie.HttpOnly = true;
                if (Utility.IsVirtualRootSecure)
                    cookie.Secure = true;

                SessionManager.ApplySameSite(cookie);

                currentContext.Response.Cookies.Add(cookie);
            }

            // The ticket lives for 60 seconds and is both returned to the caller and set as the
            // "lat" cookie; ValidateOBLoginTicket only accepts it when the posted form field "lat"
            // equals the cookie value, so the caller must echo the returned string back in the
            // login form.
            string encryptedTicket = FormsAuthentication.Encrypt(
                    new FormsAuthenticationTicket(1, "lat", DateTime.Now, DateTime.Now.AddSeconds(60),
                            false, string.Empty));

            // The ticket cookie follows the same path, HttpOnly and Secure rules as the session
            // cookie above.
            var authCookie = new HttpCookie("lat", encryptedTicket);
            authCookie.Path = applicationPath;
            authCookie.HttpOnly = true;
            if (Utility.IsVirtualRootSecure)
                authCookie.Secure = true;

            SessionManager.ApplySameSite(authCookie);

            // Set replaces any "lat" cookie already queued in this response, so repeated calls
            // send only the newest ticket.
            currentContext.Response.Cookies.Set(authCookie);

            return encryptedTicket;
        }

        public static bool ValidateOBLoginTicket(HttpContext currentContext)
        {
            // Starts false; every failure path below, including an exception, leaves it false.
            var validTicket = false;
            FormsAuthenticationTicket authTicket = null;
            try
            {
                // A missing "lat" cookie throws a NullReferenceException here; it is caught and
                // logged below and the ticket is treated as invalid.
                var cookieLAT = currentContext.Request.Cookies["lat"].Value;
                var hiddenLAT = currentContext.Request.Form["lat"];

                // string.Compare is case-sensitive and ordinal-like here; a missing form field
                // gives null, which never equals a non-null cookie value, so the ticket is not
                // decrypted and validation fails.
                if (string.Compare(cookieLAT, hiddenLAT) == 0)
                {
                    // A value that cannot be decrypted either throws, which is caught below, or
                    // yields null; both leave authTicket null.
                    authTicket = FormsAuthentication.Decrypt(cookieLAT);
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
            }

            // Expired compares the ticket's expiry, 60 seconds after issue, with the current local
            // time.
            if (authTicket != null && !authTicket.Expired)
            {
                // On success the "lat" cookie is overwritten with an empty value so the same
                // ticket cannot be replayed from the browser after it has been used once.
                var emptyCookie = new HttpCookie("lat", string.Empty);
                emptyCookie.Path = Utility.DetermineApplicationPath();
                emptyCookie.HttpOnly = true;
                if (Utility.IsVirtualRootSecure)
                    emptyCookie.Secure = true;
                SessionManager.ApplySameSite(emptyCookie);


                currentContext.Response.Cookies.Set(emptyCookie);

                validTicket = true;
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Session {0} :: Login Authentication Ticket valid", currentContext.Session.SessionID);
            }
            else
            {
                // Failures are logged with the session id, but the method itself never throws.
                ErrorViewerWriter.Write(4015,
                        "Session " + currentContext.Session.SessionID + " :: Login Authentication Ticket invalid", LogLevel.Error);
            }

            return validTicket;
        }

        /// <summary>
        /// String.Contains is ordinal and case-sensitive. For example, the application path "/App"
        /// is not found in "/app/Login.aspx", so the callers that use this check skip their cookie
        /// path changes.
        /// </summary>
        private static bool ValidatePathCasing(HttpContext currentContext, string applicationPath)
        {
            return currentContext.Request.Url.AbsolutePath.Contains(applicationPath);
        }

        /// <summary>
        /// Seeds default language entries. For page requests it then adjusts the session cookie and
        /// replaces the culture default using the browser's languages.
        /// </summary>
        public static void GlobalSessionStart(HttpContext currentContext)
        {
            var sessionId = currentContext.Session.SessionID;
            Logger.ILogger.LogTraceProfile(LogLevel.Information, "HttpSession {0} :: Session Start Event from page '{1}'", sessionId, currentContext.Request.Path);

            // These defaults hold until a login or the loop below replaces them.
            currentContext.Session["languageParam"] = 9u;
            currentContext.Session["UsersCultureCode"] = "en-us";

            // Service endpoints get no session cookie changes; for page requests the ASP.NET
            // session cookie is narrowed to the application path, made HttpOnly and marked Secure
            // on a secure virtual root.
            if (!IsDesktopServiceHandler(currentContext))
            {
                // Looks up the session cookie by name, ignoring case, among the cookies already
                // queued on the response.
                for (int i = 0; i < currentContext.Response.Cookies.Keys.Count; i++)
                {
                    if (string.Compare(currentContext.Response.Cookies.Keys[i], "ASP.NET_SessionId", true, CultureInfo.InvariantCulture) == 0)
                    {
                        var cookie = currentContext.Response.Cookies[i];
                        if (cookie != null)
                        {
                            string applicationPath = Utility.DetermineApplicationPath();
                            // With a casing mismatch, the cookie keeps its existing path but is
                            // still made HttpOnly and, on a secure virtual root, Secure.
                            if(ValidatePathCasing(currentContext, applicationPath))
                            {
                                cookie.Path = applicationPath;
                            }
                            cookie.HttpOnly = true;
                            if (Utility.IsVirtualRootSecure)
                                cookie.Secure = true;

                            break;
                        }
                    }
                    // This runs once per cookie examined before the session cookie is found, and
                    // not at all when no response cookies exist, in which case "en-us" remains.
                    currentContext.Session["UsersCultureCode"] = Locale.DetermineandSetUICulture(currentContext.Request.UserLanguages);
                }
            }
        }

        public static bool IsDesktopServiceHandler(HttpContext currentContext)
        {
            // Only the final path segment is compared, e.g. "/app/AuthService.asmx" yields
            // "/AuthService.asmx"; a path with no slash makes LastIndexOf return -1 and Substring
            // throw.
            var lastIndexOfSlash = currentContext.Request.Path.Substring(currentContext.Request.Path.LastIndexOf('/'));

            // Compared case-insensitively against four fixed endpoints; "/Execute" has no
            // extension, so a path ending in "/execute" matches too.
            return string.Equals("/service.asmx", lastIndexOfSlash, StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals("/Execute", lastIndexOfSlash, StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals("/OptimizedServicePipeline.ashx", lastIndexOfSlash, StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals("/AuthService.asmx", lastIndexOfSlash, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// The instance is removed only when the shared session is loaded; the clean-up check then
        /// runs in every case.
        /// </summary>
        public static void RemoveAndClearSessionStateIfLastApplication(HttpContext currentContext, SessionManager.ApplicationType appType, string sessionIdKey, bool isUnmanagedSession)
        {
            var sessionManager = SessionManager.Current;
            if (sessionManager.IsLoaded)
            {
                sessionManager.RemoveApplicationInstance(sessionIdKey, appType);
            }
            ClearSessionStateIfNoApplications(currentContext, appType, sessionIdKey, isUnmanagedSession);
        }

        public static void ClearSessionStateIfNoApplications(HttpContext currentContext, SessionManager.ApplicationType appType, string sessionIdKey, bool isUnmanagedSession)
        {
            var sessionManager = SessionManager.Current;
            bool clearApplicationSettings = true;
            bool removeApplicationSession = true;
            // Each key has a partner: "sessionid" pairs with "sessionid_ufkey" as AltId and vice
            // versa, so a core session still used by the partner application keeps the ASP.NET
            // session alive.
            var sessionIdFromOtherApps = "sessionid_ufkey";
            var sessionIdAppShareType = SessionManager.ApplicationType.AltId;
            if (string.Compare(sessionIdKey, "sessionid_ufkey", true) == 0)
            {
                sessionIdFromOtherApps = "sessionid";
                sessionIdAppShareType = SessionManager.ApplicationType.PrimaryId;
            }

            if (sessionManager.IsLoaded)
            {
                // Read only for the log line below.
                var coreSessionId = sessionManager.SessionId(sessionIdKey);
                // While this application type still has instances, nothing is cleared; the session
                // manager state is read only when it is loaded, otherwise both flags stay true and
                // everything is cleared.
                if (sessionManager.GetApplicationCount(sessionIdKey, appType) > 0)
                {
                    clearApplicationSettings = false;
                    removeApplicationSession = false;
                }
                // Example: key "sessionid" with a PrimaryId count of 0, while "sessionid_ufkey"
                // has an AltId count of 2. The key is removed from session, but the ASP.NET
                // session is kept for the partner application.
                if (clearApplicationSettings &&
                    sessionManager.GetApplicationCount(sessionIdFromOtherApps, sessionIdAppShareType) > 0)
                {
                    removeApplicationSession = false;
                }

                Logger.ILogger.LogTraceProfile(LogLevel.Information, "Session {0} :: ClearSessionStateIfNoApplications Core Session: {1} Session Count: {2} Remove Id: {3} Clear: {4}",
                    currentContext.Session.SessionID, coreSessionId, sessionManager.CurrentSessionAppCount, clearApplicationSettings, removeApplicationSession);
            }


            // Only this application's key is removed; entries under the partner key and all other
            // session values stay.
            if (clearApplicationSettings)
            {
                currentContext.Session.Remove(sessionIdKey);
            }

            if (removeApplicationSession)
            {
                // Unmanaged sessions keep the ASP.NET session and cookie and only empty their
                // contents; managed ones abandon it and blank the cookie when headers can still be
                // sent.
                if (!isUnmanagedSession)
                {
                    var cookie = new HttpCookie("ASP.NET_SessionId", "");
                    cookie.Path = Utility.DetermineApplicationPath();
                    cookie.HttpOnly = true;
                    if (Utility.IsVirtualRootSecure)
                        cookie.Secure = true;

                    SessionManager.ApplySameSite(cookie);

                    //make sure that headers are not written out, because we can't do anything about that at this point in the code
                    if(!currentContext.Response.HeadersWritten)
                    {
                        currentContext.Response.Cookies.Add(cookie);
                    }
                    // Abandon runs even when headers were already written and the blank cookie
                    // could not be added.
                    currentContext.Session.Abandon();
                }
                else
                {
                    // RemoveAll empties the session but keeps its id, so the browser's cookie
                    // still points at it.
                    currentContext.Session.RemoveAll();
                }
            }
        }

        /// <summary>
        /// Sets the loaded flag and rethrows, so init's catch logs the failure. An empty name
        /// throws a LoginException with the localised connection error as its user text.
        /// </summary>
        private void InternalInitDataSource(string dataSourceName)
        {
            try
            {
                if (!string.IsNullOrEmpty(dataSourceName))
                {
                    InitDataSource(dataSourceName);
                    _dataSourceLoaded = true;
                }
                else
                {
                    throw new LoginException("Property DataSourceName, can not be null.", Strings.GetString("STR_RC_ERRORCONNECTINGTODATABASE"));
                }
            }
            catch (Exception)
            {
                _dataSourceLoaded = false;
                throw;
            }
        }

        /// <summary>
        /// Loads settings for the named data source and, when a web version is configured, compares
        /// it with the core version. A mismatch throws a LoginException carrying both versions in
        /// the log text and the localised connection error for the user.
        /// </summary>
        protected virtual void InitDataSource(string dataSourceName)
        {
            DataSourcePropertiesCollection dataSourcePropertiesCollection = new DataSourcePropertiesCollection(dataSourceName);
            loadedDataSourceProperties = dataSourcePropertiesCollection.GetDataSourceProperties();

            // Read with AppSettings.Get, so a missing key yields null, which the next step turns
            // into an empty string.
            var webversion_ = WebConfigurationManager.AppSettings.Get("version_num");

            string coreversion_ = string.Empty;
            // When the web version setting is absent the core version is left empty too, so the
            // two empty strings match and no compatibility check is enforced.
            if (string.IsNullOrEmpty(webversion_))
            {
                webversion_ = string.Empty;
            }
            else
            {
                //get the core version here only if the web version is there because if the web version
                //is empty we no need to know the core version
                coreversion_ = loadedDataSourceProperties.CoreVersion;
            }

            if (!checkVersionMatch(webversion_, coreversion_))
            {
                throw new LoginException(string.Format("Web Server version '{0}' can not connect to Application Server version '{1}'", webversion_, coreversion_),
                        Strings.GetString("STR_RC_ERRORCONNECTINGTODATABASE"));
            }
        }

        private bool checkVersionMatch(string webVersion, string coreVersion)
        {
            // Versions are compared first as whole strings; when they differ only the first two
            // comma-separated parts (major and minor) must match, e.g. "18,0,1,5" and "18,0,2,9"
            // are accepted while "18,1,0,0" and "18,0,0,0" are not.
            var isMatch = string.Compare(webVersion, coreVersion, StringComparison.InvariantCultureIgnoreCase) == 0;
            if (!isMatch)
            {
                // check if major, minor versions are same
                var majorVersionIndex = 0;
                var minorVersionIndex = 1;
                // A version string with no comma yields a one-element array, so indexing the minor
                // part throws IndexOutOfRangeException; an empty web version only reaches here
                // when the core version is non-empty.
                var webVersionSplit = webVersion.Split(',');
                var coreVersionSplit = coreVersion.Split(',');

                // The parts are compared as text without trimming, so "18, 0" against "18,0" fails
                // on " 0" versus "0".
                isMatch = (string.Compare(webVersionSplit[majorVersionIndex],
                        coreVersionSplit[majorVersionIndex],
                        StringComparison.InvariantCultureIgnoreCase) == 0) &&
                        (string.Compare(webVersionSplit[minorVersionIndex],
                        coreVersionSplit[minorVersionIndex],
                        StringComparison.InvariantCultureIgnoreCase) == 0);
            }
            return isMatch;
        }
        /// <summary>
        /// Asks the server whether the data source has a web server licence. A log and user message
        /// pair is thrown only when both are non-empty; a lone message is ignored, and a missing
        /// Licensed value converts to false.
        /// </summary>
        private bool CheckWebServerLicense(string dataSourceName)
        {
            var request = Factory.CreateObject(typeof(IRequest)) as IRequest;
            request.ServiceProvider = "OnBase\\Client";
            request.Name = "Login\\CheckForWebServerLicense";
            ((IParameterized)request).AddParameter("DataSourceName", dataSourceName);

            var response = Accessor.ExecuteRequest(request, false);

            var logMessage = Convert.ToString(((IParameterized)response).Parameters.Values["LogMessage"]);
            var userMessage = Convert.ToString(((IParameterized)response).Parameters.Values["UserMessage"]);

            if (!string.IsNullOrEmpty(logMessage) && !string.IsNullOrEmpty(userMessage))
            {
                throw new LoginException(logMessage, userMessage);
            }

            return Convert.ToBoolean(((IParameterized)response).Parameters.Values["Licensed"]);
        }

        private void CheckLicenses(string dataSourceName)
        {
            // With no explicit licence lists only the web server licence is needed; it is cached
            // in ConfirmedActiveLicenses so later logins to the same data source skip the server
            // round trip.
            if ((_requiredLicenses == null) && (_licensesRequireOneOf == null))
            {
                if (!loadedDataSourceProperties.ConfirmedActiveLicenses.Contains(26L))
                {
                    if (CheckWebServerLicense(dataSourceName))
                    {
                        loadedDataSourceProperties.ConfirmedActiveLicenses.Add(26L);
                        CheckAELicenseAndNotify(dataSourceName);
                    }
                    else
                    {
                        _invalidLicense = true;
                        throw new LoginException(string.Format("Failed to find Web Server license for data source: '{0}'", dataSourceName),
                                Strings.GetString("STR_RC_ERRORCONNECTINGTODATABASE"));
                    }
                }
            }
            else
            {
                // Records whether anything has to go to the server; it stays false when every
                // required licence is already confirmed.
                bool licensesModified = false;
                var licenseCheckRequest = Factory.CreateObject(typeof(IRequest)) as IRequest;
                licenseCheckRequest.ServiceProvider = "OnBase\\Client";
                licenseCheckRequest.Name = "Login\\CheckLicenses";
                ((IParameterized)licenseCheckRequest).AddParameter("Datasource", dataSourceName);

                if (_requiredLicenses != null)
                {
                    IElementList requiredLicsList = new ElementList("RequiredLicenses");
                    IElement requiredLicsElement = null;

                    // Example: required licences {5, 12} with 5 already confirmed send only 12.
                    for (int i = 0, n = _requiredLicenses.Length; i < n; i++)
                    {
                        long reqLic = _requiredLicenses[i];
                        if (!loadedDataSourceProperties.ConfirmedActiveLicenses.Contains(reqLic))
                        {
                            requiredLicsElement = new Element();
                            requiredLicsElement.Properties["license"] = reqLic;
                            requiredLicsList.Add(requiredLicsElement);

                            licensesModified = true;
                        }
                    }
                    // Only required licences not already confirmed are sent; if all are confirmed,
                    // no request is made and the licence is considered valid.
                    if (licensesModified)
                    {
                        ((IParameterized)licenseCheckRequest).AddParameter("RequiredLicenses", requiredLicsList);
                    }
                    // Any caller passing licence lists is treated as a non-web client, which adds
                    // isWebClient=false to the authentication request.
                    _isWebClient = false;
                }
                else if (_licensesRequireOneOf != null)
                {
                    // The one-of list is never cached, so it is always sent to the server for
                    // checking.
                    licensesModified = true;
                    IElementList licOneOfList = new ElementList("LicensesRequireOneOf");
                    IElement requiredLicsElement = null;

                    for (int i = 0, n = _licensesRequireOneOf.Length; i < n; i++)
                    {
                        long reqLic = _licensesRequireOneOf[i];
                        requiredLicsElement = new Element();
                        requiredLicsElement.Properties["license"] = reqLic;
                        licOneOfList.Add(requiredLicsElement);
                    }
                    ((IParameterized)licenseCheckRequest).AddParameter("LicensesRequireOneOf", licOneOfList);

                    _isWebClient = false;
                }

                if (licensesModified)
                {
                    var response = Accessor.ExecuteRequest(licenseCheckRequest, false);
                    // A missing list and an empty list both count as success.
                    IElementList unacquiredLicenses = ((IParameterized)response).Parameters.AccessList("UnacquiredLicenses");

                    if (unacquiredLicenses != null && unacquiredLicenses.Count > 0)
                    {
                        _invalidLicense = true;
                        // Numbers are joined with ", ", so 5 and 12 give "5, 12"; the capacity is
                        // only an initial size.
                        StringBuilder unacquiredLicList = new StringBuilder(unacquiredLicenses.Count * 3);

                        for (int i = 0, n = unacquiredLicenses.Count; i < n; i++)
                        {
                            unacquiredLicList.Append(unacquiredLicenses[i].Properties["license"]);
                            if (i != n - 1) unacquiredLicList.Append(", ");
                        }

                        throw new LoginException(string.Format("Failed to acquire required licenses ({0}) for data source: '{1}'", unacquiredLicList.ToString(), dataSourceName),
                                Strings.GetString("STR_RC_ERRORCONNECTINGTODATABASE"));
                    }
                    else
                    {
                        // Every required licence is recorded once the server has confirmed them;
                        // the Contains test skips those recorded earlier, so no duplicates are
                        // added.
                        if (_requiredLicenses != null)
                        {
                            for (int i = 0, n = _requiredLicenses.Length; i < n; i++)
                            {
                                long reqLic = _requiredLicenses[i];
                                if (!loadedDataSourceProperties.ConfirmedActiveLicenses.Contains(reqLic))
                                    loadedDataSourceProperties.ConfirmedActiveLicenses.Add(reqLic);
                            }
                        }
                    }
                }
            }
            // Reached only when no check threw, so the licence flag is cleared only after every
            // required check has passed.
            _invalidLicense = false;
        }

        /// <summary>
        /// Checks the extra integration licence only when either app setting enables it. A valid
        /// reply records two more licence numbers as confirmed, while an invalid one is logged
        /// without failing the login.
        /// </summary>
        private void CheckAELicenseAndNotify(string dataSourceName)
        {
            // A missing setting converts to false, while text other than "true" or "false" throws
            // FormatException and fails init.
            if (Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["sv_LaunchAppEnabler"])
                    || Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["sv_AppEnableIntegration"]))
            {
                var aeLicenseRequest = Factory.CreateObject(typeof(IRequest)) as IRequest;
                aeLicenseRequest.ServiceProvider = "Meldanix\\AppEnabler";
                aeLicenseRequest.Name = "Configuration\\GetAELicenses";
                ((IParameterized)aeLicenseRequest).AddParameter("DataSourceName", dataSourceName);

                // The as-cast gives null when the list has another type, which also throws on the
                // next line.
                ElementList aeConfigList = ((IParameterized)Accessor.ExecuteRequest(aeLicenseRequest, false)).Parameters.AccessList("aeLicensesList") as ElementList;
                // Assumes the server returns at least one list entry; an empty or missing list
                // throws and fails init.
                var aeLicenseResp = Convert.ToBoolean(aeConfigList[0].Properties["ValidAELicense"]);
                if (aeLicenseResp)
                {
                    loadedDataSourceProperties.ConfirmedActiveLicenses.Add(74L);
                    loadedDataSourceProperties.ConfirmedActiveLicenses.Add(158L);
                }
                else
                {
                    ErrorViewerWriter.Write(0, "The sv_LaunchAppEnabler and sv_AppEnableIntegration Web.config appsettings are enabled, but Application Enabler is not licensed for this system.", LogLevel.Error);
                }
            }
        }

        private void TranslateStrings()
        {
            rcDomain = Strings.GetString("STR_RC_DOMAIN");
            rcLogin = Strings.GetString("STR_RC_LOGIN");
            rcPassword = Strings.GetString("STR_RC_PASSWORD");
            rcUsername = Strings.GetString("STR_RC_USERNAME");
            rcInstitution = Strings.GetString("STR_RC_INSTITUTION");
            rcCopyrightSymbol = Strings.GetString("STR_RC_COPYRIGHTSYMBOL", new CultureInfo("en-us"));
        }
    }
}
