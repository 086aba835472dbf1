/*
 * Renders a login page over several posts back to itself and, once a login is accepted, emits
 * script that opens the target page. The first request carries no LanguageParam, so
 * CreateLanguageParamScript echoes the request's query, form, header and body values as hidden
 * inputs and a script posts the page back with the browser's language. On that second post, OnInit
 * sets the culture and builds the Login object. CreateChildControls then checks browser support
 * and may send the user to an identity provider, or gathers the posted credentials and decides
 * whether to authenticate before drawing the login form, an error-only page or the opener script.
 * Settings read from app settings are held in static fields set once by the static constructor,
 * while per-request state lives in instance fields and session keys. Subclasses supply the
 * browser-support checks through the two abstract members.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Services.Client;
using Meldanix.Workflow;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.SessionState;
using System.Security.Principal;
using Meldanix.Localization;
using System.IO;
using System.Web.Configuration;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Meldanix.Authentication;
using Meldanix.Applications.Web.OEM.TorsaVel;
using Utilities = Meldanix.Applications.Web.Utilities;

// WebResource.axd serves an embedded resource only where its assembly declares it.
[assembly: WebResource("Meldanix.Controls.Web.Login.LoginCtrl.js", "text/javascript")]

namespace Meldanix.Controls.Web.Login
{
	using Login = Meldanix.Applications.Web.Login;

	/// <summary>
	///		Summary description for LoginCtrl.
	/// </summary>
	[
	DefaultProperty("Text"),
	ToolboxData("<{0}:LoginCtrl runat=server></{0}:LoginCtrl>")
	]
	public abstract class LoginCtrl : MeldanixWebControl, IRequiresSessionState
	{
		/// <summary>
		/// Holds the IdPUrl app setting, set once in the static constructor. When it is non-empty,
		/// CreateChildControls posts the user to this address instead of authenticating locally,
		/// unless ShouldRedirectToIdP finds a token, code or session id already in the request.
		/// </summary>
		static string _idpUrl = String.Empty;
		/// <summary>
		/// Filled only when IdPUrl holds a semicolon-separated list that parses. Otherwise it keeps
		/// its default, with url null, and the code that tests url falls back to the plain IdP form
		/// post. IsPresentInFormOrIdpState, PopulateLanguageFormHiddenInputs and
		/// CreateIdPServerForm read the same field.
		/// </summary>
		static OAuth2Configuration _oauth2Config;
		/// <summary>
		/// Built once for the AppDomain. CreateChildControls copies its Text into a new
		/// LiteralControl on each request instead of adding this instance, because a control
		/// instance can have only one parent.
		/// </summary>
		static LiteralControl _stylesheetLink = null;

		/// <summary>
		/// Names of request keys that are not echoed back as hidden inputs. All sets ignore case
		/// and are built in layers: the "error" set adds one key to the common set, and the
		/// target-page set adds client-machine, language, token and dark-mode keys on top of that.
		/// </summary>
		private static readonly HashSet<string> hashIgnoredKeysCommon;
		private static readonly HashSet<string> hashIgnoredKeysCommonWithError;
		private static readonly HashSet<string> hashIgnoredKeysTargetPageForm;
		private static readonly HashSet<string> hashIgnoredKeysHeaders;
		/// <summary>
		/// Written to the form's autocomplete attribute. It becomes "on" only when
		/// EnableLoginAutocomplete parses as true.
		/// </summary>
		static string _autoCompleteState = "off";
		private const string _userIconClass = "loginIcon loginIcon-user";
		private const string _passwordIconClass = "loginIcon loginIcon-password";
		private const string _domainIconClass = "loginIcon loginIcon-domain";
		private const string _languageIconClass = "loginIcon loginIcon-language";
		private const string _institutionIconClass = "loginIcon loginIcon-institution";

		/// <summary>
		/// Captured when the control is constructed, so the control must be created while a request
		/// is being handled. Later code uses this field instead of HttpContext.Current.
		/// </summary>
		protected HttpContext _currentContext = HttpContext.Current;
		/// <summary>
		/// Assigned in OnInit only when LanguageParam is present. The branches of
		/// CreateChildControls that dereference it run only after the same LanguageParam test has
		/// passed.
		/// </summary>
		private Login _login = null;
		private BrowserType _browserType = BrowserType.None;
		protected HttpSessionState _httpSessionState = HttpContext.Current.Session;
		private Meldanix.Applications.Web.EmbeddedResourceProvider.EmbeddedResourceManager embeddedResourceManager = HttpContext.Current.GetEmbeddedResourceManager();
		private bool _enableInstitution = false;
		private bool _enableChallengeLogon = false;
		private bool _domainRequired = false;
		/// <summary>
		/// Pixel offsets for the login panel and the error box. InitUI moves them when a large
		/// on-disk background is used, and AddLoginPanelDiv, AddErrorBoxDiv and
		/// CreateLoginTimeoutScreen apply them.
		/// </summary>
		private string _loginDivTop = "220px";
		private string _loginDivLeft = "360px";
		private string _errorboxDivTop = "150px";
		private string _erroboxDivLeft = "335px";
		private string _erroboxDivWidth = "350px";
		private string _userName = null;
		private string _userPassword = null;
		private string _domainName = null;
		private string _idpToken = null;
		/// <summary>
		/// The value -1 means no institution was posted. GetPostedValues replaces it with 0 when
		/// the form has no institution field, because Convert.ToInt64(null) returns 0.
		/// </summary>
		private long _institutionId = -1;
		private string _localeName = null;
		private string _localeUIName = null;
		private string _navData = null;
		private bool _tellerOnly = false;
		private string _usersBrowserFullVersion = null;
		private string _coreAccessToken = null;
		/// <summary>
		/// When true, the username and password boxes render empty. When false, they are filled
		/// from default_username and default_password. DisplayErrorMessage clears it on a hidden
		/// error, and CreateLoginUI forces it back to true for some system types.
		/// </summary>
		private bool _clearInputs = true;
		private string _clientComputerName = null;
		private string _clientMACAddress = null;
		private string _terminalSessionID = null;
		private string _machineID = null;
		/// <summary>
		/// DisplayErrorMessage and AddErrorBoxDiv use this single instance and the exclamation
		/// image below. Settings made before the box is placed in the tree still appear when it
		/// renders.
		/// </summary>
		private ErrorBoxCtrl _errorBox = new ErrorBoxCtrl();
		private HtmlImage _imgExclamation = new HtmlImage();
		private bool? _enableLanguageDropDown = null;
		/// <summary>
		/// Localized per request by TranslateStrings. Strings that are placed inside JavaScript
		/// string literals use the octal escape type, and those placed in HTML use EscapeType.All.
		/// </summary>
		private string rcDomain = string.Empty;
		private string rcLogin = string.Empty;
		private string rcPassword = string.Empty;
		private string rcUsername = string.Empty;
		private string rcInstitution = string.Empty;
		private string rcITIInstitution = string.Empty;
		private string rcPopupBlocker = string.Empty;
		private string rcUnblockConfirmation = string.Empty;
		private string rcFailToUnblock = string.Empty;
		private string rcActiveX = string.Empty;
		private string rcHTML = string.Empty;
		private string rcLanguage = string.Empty;
		private string rcInvalidUserNameAndPassword = string.Empty;
		private string rcInvalidUserNameAndPasswordAndDomain = string.Empty;
		private string rcLoggingInPleaseWait = string.Empty;
		private string rcFailedToLoadPopUpBlocker = string.Empty;
		/// <summary>
		/// Static names for the language drop-down. TranslateLanguageStrings fills each one once,
		/// in its own culture, so every option shows the language under its own name whatever the
		/// current UI culture is.
		/// </summary>
		private static string rcArabic = String.Empty;
		private static string rcBosnian = String.Empty;
		private static string rcChineseSimplified = String.Empty;
		private static string rcChineseTraditional = String.Empty;
		private static string rcCroatian = String.Empty;
		private static string rcCzech = String.Empty;
		private static string rcDanish = String.Empty;
		private static string rcDutch = String.Empty;
		private static string rcGerman = String.Empty;
		private static string rcGreek = String.Empty;
		private static string rcEnglish = String.Empty;
		private static string rcFrench = String.Empty;
		private static string rcHungarian = String.Empty;
		private static string rcItalian = String.Empty;
		private static string rcJapanese = String.Empty;
		private static string rcKorean = String.Empty;
		private static string rcNorwegian = String.Empty;
		private static string rcPolish = String.Empty;
		private static string rcPortuguese = String.Empty;
		private static string rcRomanian = String.Empty;
		private static string rcRussian = String.Empty;
		private static string rcSerbian = String.Empty;
		private static string rcSpanish = String.Empty;
		private static string rcSwedish = String.Empty;
		private static string rcThai = String.Empty;
		private static string rcTurkish = String.Empty;
		private static string rcVietnamese = String.Empty;
		/// <summary>
		/// The static constructor sets all four to 999.0.0. With these values the min-version
		/// fallback never accepts a real browser unless a subclass overrides the matching
		/// MinXVersion property.
		/// </summary>
		private static BrowserVersion _minVersionEdge;
		private static BrowserVersion _minVersionChrome;
		private static BrowserVersion _minVersionFirefox;
		private static BrowserVersion _minVersionSafari;
		private bool _restrictDocumentQueries = false;
		private string _fullStylePath = null;
		private bool? _enableClientTypeOptions = null;
		private bool _enableCoreQueryAPILicense = false;
		private string _virtualRootPath = null;
		private string _targetPage = null;
		private ViewingProperties _targetPageViewingProperties = new ViewingProperties();
		private string _loginPageName = null;
		private bool _storeLoginPageUrl = true;
		private string _dataSourceName = null;
		private string _sessionIdIdentifier = null;
		private string _oemName = null;
		private string _oemProductName = null;
		private string _defaultUserName = null;
		private string _defaultUserPassword = null;
		private string _defaultInstitution = null;
		private string _defaultDomainName = null;
		private bool? _enableAutoLogin = null;
		private bool? _forceSSO = null;
		private bool _ignoreSessionOverride = false;
		private bool _bypassUI = false;
		private string _webClientType = null;
		private LoginClientType _securityLogClientType = LoginClientType.None;
		private string _defaultUILocale = null;
		private bool? _overrideUILocale = null;
		private string _overriddenFormatCulture = null;
		private string _versionNumber = null;
		private string _displayVersionNumber = null;
		private string _themeFolderName = null;
		private string _sessionId = null;
		private bool _allowSettingSessionId = false;
		private bool? _overrideUnmanagedSession = null;
		private string _windowTitleWithSystemType = null;
		private string _windowTitle = null;
		private string _popUpBlockerCodeBase = null;
		private bool _performPopupBlockerCheck = false;
		private string[] _property = null;
		private bool _enableSessionSharing = true;
		private bool _embeddedTargetPage = false;
		/// <summary>
		/// Read from the authentication section of web.config by GetSAMLTokenName. When it is set,
		/// CreateTargetPageForm leaves a form field of this name out of the target-page post.
		/// </summary>
		[NonSerialized]
		private static string _samlTokenName = null;
		private string _backgroundImageLarge = null;
		private string _oemSkewStripes = null;
		private long[] _requiredLicenses = null;
		private long[] _licensesRequireOneOf = null;
		private bool _authenticated = false;
		private bool _processingModule = false;
		private bool _sessionTimeoutLoginScreen = false;
		private string _sessionTimeoutMessage = null;
		private string _epicEncryptedToken = null;
		private bool _integratedLogin = false;
		private bool _enableMeditechIPBasedAuthentication = false;
		private BackgroundImage _uiBackround;
		/// <summary>
		/// Tri-state caches. Null means not yet computed. Each property or method computes its
		/// value on first use and then keeps it for the life of this control instance.
		/// </summary>
		private bool? _isBrowserIE = null;
		private bool? _isInternetExplorerVersionSupported = null;

		public bool? _isBrowserEdgiOS = null;
		private bool? _isBrowserEdge = null;
		private bool? _isEdgeVersionOniOSSupported = null;
		private bool? _isEdgeVersionSupported = null;

		private bool? _isBrowserFirefox = null;
		private bool? _isFirefoxVersionSupported = null;
		
		private bool? _isBrowserSafari = null;
		private bool? _isSafariVersionSupported = null;
		
		private bool? _isBrowserChrome = null;
		public bool? _isBrowserCriOS = null;
		public bool? _isBrowserMeldanixMobile = null;
		private bool? _isChromeVersionSupported = null;
		private bool? _isChromeVersionOniOSSupported = null;
		
		private bool? _is64bit = null;
		private bool? _preserveIdPSession = null;
		private bool _limitedBrowserSupport = false;
		private bool? _isActiveX = null;
		private bool? _isHTML = null;

		/// <summary>
		/// Runs once for the AppDomain on first use of the type, so the values read here follow the
		/// configuration at that moment. GetSAMLTokenName needs HttpContext.Current, so the type
		/// must first be touched during a request.
		/// </summary>
		static LoginCtrl()
		{
			// An OEM stylesheet takes precedence. Otherwise the embedded stylesheet URL is
			// requested through a new Page, because no page exists in a static context.
			string stylesheetLocation = MeldanixBasePage.tryGetOEMCssFile("LoginCtrl.css");
			if (StringUtils.IsNullOrEmpty(stylesheetLocation))
			{
				Page p = new Page();
				stylesheetLocation = p.ClientScript.GetWebResourceUrl(typeof(LoginCtrl), "Meldanix.Controls.Web.Login.Styles.LoginCtrl.css");
			}
			_stylesheetLink = new LiteralControl(string.Format("<link id='LoginCtrl' rel='stylesheet' href='{0}' />", stylesheetLocation));

			_minVersionChrome = new BrowserVersion(999, 00, 00);
			_minVersionEdge = new BrowserVersion(999, 00, 00);
			_minVersionFirefox = new BrowserVersion(999, 00, 00);
			_minVersionSafari = new BrowserVersion(999, 00, 00);
			
			GetSAMLTokenName();
			TranslateLanguageStrings();

			if (!string.IsNullOrEmpty(WebConfigurationManager.AppSettings.Get("IdPUrl")))
			{
				_idpUrl = WebConfigurationManager.AppSettings.Get("IdPUrl");

				// A value such as "u;t;c;s" is read as url, tenant, client id and secret, and
				// _idpUrl is then reduced to "u".
				if (_idpUrl.Contains(";"))
				{
					// If the list has fewer than four parts, the struct constructor throws. The
					// exception is logged, _oauth2Config keeps a null url, and _idpUrl keeps the
					// raw text with its semicolons.
					try
					{
						_oauth2Config = new OAuth2Configuration(WebConfigurationManager.AppSettings["idpUrl"]);
						_idpUrl = _oauth2Config.url;
					}
					catch (Exception exception)
					{
						Meldanix.Logging.ErrorViewerWriter.Write(exception);
					}
				}
			}

			// Convert.ToBoolean returns false for a missing key. Any value other than "true" or
			// "false" throws FormatException, which a static constructor turns into a type
			// initialization failure.
			if (Convert.ToBoolean(WebConfigurationManager.AppSettings.Get("EnableLoginAutocomplete")))
			{
				_autoCompleteState = "on";
			}

			// The login fields, view-state fields, "state" and "lat" are kept out of the echoed
			// inputs so they are not posted twice. They are either emitted explicitly or rebuilt
			// on each render.
			hashIgnoredKeysCommon = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) {
				"username", "password", "domain", "institution", "formInput", "webclienttype", "languageuidisplayname", "ddllanguageselect", "__viewstate", "__eventvalidation", "__viewstategenerator", "state", "lat"};

			hashIgnoredKeysCommonWithError = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { "error" };
			hashIgnoredKeysCommonWithError.UnionWith(hashIgnoredKeysCommon);

			hashIgnoredKeysTargetPageForm = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { "clientComputerName", "clientMACAddress", "terminalSessionID", "machineID", "languageparam", "languageuiparam", "obidtok", "OBToken", "darkmode", "browserIdentifier" };
			hashIgnoredKeysTargetPageForm.UnionWith(hashIgnoredKeysCommonWithError);

			// Transport and browser headers are left out when headers are echoed as hidden inputs
			// in PopulateLanguageFormHiddenInputs.
			hashIgnoredKeysHeaders = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) {"Connection", "Content-Encoding", "Content-Length", "Accept", "Accept-Charset", "Accept-Encoding",
				"Accept-Language", "Authorization", "Cookie", "Host", "User-Agent", "UA-CPU", "Cache-Control", "Referer", "Content-Type", "Pragma", "Origin", "Upgrade-Insecure-Requests",
				"DNT", "X-Forwarded-For", "Forwarded", "sec-ch-ua", "sec-ch-ua-mobile"};
		}

		public LoginCtrl()
		{
			// The browser type is computed once here and feeds every IsBrowserX property.
			_browserType = _currentContext.Request.GetBrowserType();
		}

		protected override void CreateChildControls()
		{
			Controls.Add(new LiteralControl(_stylesheetLink.Text));
			base.CssClass += " loginCtrlStyleWrapper";
			// View state is off, so each post rebuilds the whole tree from the request and session
			// only.
			EnableViewState = false;

			_imgExclamation.Visible = false;
			Page.Form.Attributes.Add("autocomplete", _autoCompleteState);

			// Chooses one of four paths: the session-timeout screen, the first pass that collects
			// the language, the unsupported-browser page, or the authentication path.
			if (SessionTimeoutLoginScreen) {
				TranslateStrings();
				EnsureAppGuidIsPresent();
				CreateLoginTimeoutScreen();
			}
			else if (string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "LanguageParam"))) {
				_currentContext.Response.Clear();

				if (!ProcessingModule) {
					// The login ticket goes in the hidden "lat" input. It is created only when the
					// control is not processing a module, because that path skips ticket
					// validation.
					CreateLatHiddenInput(Login.CreateOBLoginTicket(_currentContext, SessionIdIdentifier));
				}

				CreateLanguageParamScript();
			}
			else if (!IsBrowserSupported()) {
				TranslateStrings();
				DisplayIncompatibleBrowserError();
			}
			else {
				//If _idpUrl is defined, we won't even attempt to authenticate the user at this point.
				//We'll send the user to the IDP and hope for the best. Once the SAML is valid, we'll end up back
				//here to deal with possible license errors, etc.
				if (!string.IsNullOrEmpty(_idpUrl) && ShouldRedirectToIdP) {
					// CheckForSessionOverride always emits its script. The IdP form is created
					// only when no override dialog will be shown, so the two scripts never race on
					// page load.
					bool needToCreateIdPServerForm = !CheckForSessionOverride(_login);
					if (needToCreateIdPServerForm) {
						CreateIdPServerForm();
					}
				}
				else {
					bool readyForAuthentication = false;
					string errorMessage = string.Empty; // Don't set to null to avoid Sonar error

					// The order matters. TranslateStrings runs before InitValues because
					// InitValues may throw a LoginException whose handler shows localized text.
					// GetPostedValues fills the fields that DetermineIfReadyForAuthentication
					// reads, and SetAuthentication copies locale and client-machine data into the
					// Login object.
					try {
						TranslateStrings();
						InitValues(_login);
						GetPostedValues(_login);
						EnsureAppGuidIsPresent();
						_login.SessionIdIdentifier = SessionIdIdentifier;
						SetAuthentication(_login);

						readyForAuthentication = DetermineIfReadyForAuthentication(_login);

						// Module processing and NavData posts skip the ticket check. Otherwise the
						// ticket is validated only when the request is ready to authenticate, and
						// an invalid ticket makes readyForAuthentication false.
						bool isValidOBLoginTicket = false;
						if (ProcessingModule || !string.IsNullOrEmpty(_login.NavData)) {
							isValidOBLoginTicket = true;
						}
						else if (readyForAuthentication) {
							isValidOBLoginTicket = Login.ValidateOBLoginTicket(_currentContext);
						}
						readyForAuthentication = readyForAuthentication && isValidOBLoginTicket;
					}
					catch (LoginException ex) {
						Meldanix.Logging.ErrorViewerWriter.Write(ex);

						string formatedErrorMessage = string.Empty;

						if (!_login.DataSourceLoaded) {
							formatedErrorMessage = MeldanixWebControl.Localize("STR_RC_ERRORCONNECTINGTODATABASE");
						}
						else if (_login.InvalidLicense) {
							formatedErrorMessage = MeldanixWebControl.Localize("STR_RC_FAILEDTOACQUIRELICENSE");
						}

						DisplayErrorMessage(formatedErrorMessage, "visible", true, null);
						CreateNonInteractiveUI();
						return;
					}
					catch (Exception exception)	{
						Meldanix.Logging.ErrorViewerWriter.Write(exception);

						string formatedErrorMessage = MeldanixWebControl.Localize("STR_RC_ERRORLOGGINGIN");

						DisplayErrorMessage(formatedErrorMessage, "visible", true, null);
						CreateNonInteractiveUI();
						return;
					}

					// This check runs on every authentication path, and its script declares
					// suppressOpeningTargetPage. The windowHandler script that OpenTargetModule
					// emits tests that variable, so this call must come before Authenticate.
					bool sessionOverrideOccurred = CheckForSessionOverride(_login);

					if (!sessionOverrideOccurred && readyForAuthentication) {
						_login.SecurityLogClientType = this.SecurityLogClientType;

						//  This instantiates the login object on the application server
						//  and returns the SessionID - the login object is kept on the application server
						LoginResponse loginResponse = Authenticate(_login);

						// A failed SSO or IdP login is sent to CustomSSOAuthenticationFailurePage
						// when one is configured, or else shown as an SSO error. A failed form
						// login keeps the server's message and gets a new ticket, so the retry
						// post validates.
						if (loginResponse.errorStatus == AuthenticationStatus.Failure) {
							if (loginResponse.authenticationType == AuthenticationMethod.Saml || !string.IsNullOrEmpty(_idpUrl)) {
								if (!string.IsNullOrEmpty(WebConfigurationManager.AppSettings["CustomSSOAuthenticationFailurePage"])) {
									Context.Response.Redirect(WebConfigurationManager.AppSettings["CustomSSOAuthenticationFailurePage"]);
									return;
								}
								else {
									DisplayErrorMessage(MeldanixWebControl.Localize("STR_RC_SSO_LOGINFAILED"), "visible", true, null);
									CreateNonInteractiveUI();
									return;
								}
							}
							errorMessage = loginResponse.errorMessage;
							CreateLatHiddenInput(Login.CreateOBLoginTicket(_currentContext, SessionIdIdentifier));
						}
					}
					else if (!readyForAuthentication) {
						CreateLatHiddenInput(Login.CreateOBLoginTicket(_currentContext, SessionIdIdentifier));
						AddBrowserIdentifierScript();
					}

					if (string.IsNullOrEmpty(errorMessage) &&
							!string.IsNullOrEmpty(_currentContext.Request.Form["Error"])) {
						// Decoding before encoding leaves the message encoded exactly once. For
						// example, "a &lt;b&gt;" decodes to "a <b>" and encodes back to "a
						// &lt;b&gt;", and raw "a <b>" also ends as "a &lt;b&gt;".
						errorMessage = HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(_currentContext.Request.Form["Error"]));
					}

					// When a LoginRedirect page is stored in session, errors are shown there
					// instead. The error and LoginTarget are URL-encoded into the query, and
					// passing true ends the response.
					if (!string.IsNullOrEmpty(errorMessage) && _httpSessionState["LoginRedirect"] != null) {
						string loginRedirect = _httpSessionState["LoginRedirect"].ToString();
						string loginTarget = MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "LoginTarget");
						_currentContext.Response.Redirect(string.Format("{0}?Error={1}&LoginTarget={2}", loginRedirect,
							HttpUtility.UrlEncode(errorMessage), HttpUtility.UrlEncode(loginTarget)), true);
					}

					if (!string.IsNullOrEmpty(errorMessage)) {
						DisplayErrorMessage(errorMessage);
					}
					else {
						// With no error, the box is still created but hidden. Hiding it also sets
						// _clearInputs to false.
						DisplayErrorMessage(string.Empty, "hidden", false, null);
					}

					// On success the page shows only the title and a loading badge. The script
					// added by OpenTargetModule does the rest.
					if (string.IsNullOrEmpty(errorMessage) && Authenticated) {
						HtmlHead loginHead = Page.Header;

						// Change the title of the window
						loginHead.Title = WindowTitleWithSystemType;

						Controls.Add(new LiteralControl(string.Format("" +
						"<div id=\"SPANLoggingIn\" class=\"loginLoadingState loadingState loadingState-badge\">" +
						"<div><i></i><p>{0}</p></div></div>", rcLoggingInPleaseWait)));
					}
					else if (!ProcessingModule) {
						// Auto-login without challenge logon has no form to fall back to, so an
						// empty error becomes the unknown-login message. When a session override
						// occurred, the error is replaced by a fresh ticket, because the override
						// dialog will resubmit the form.
						if (EnableAutoLogin && !_enableChallengeLogon) {
							if (string.IsNullOrEmpty(errorMessage)) {
								errorMessage = MeldanixWebControl.Localize("STR_RC_UNKNOWNLOGINERROR", EscapeType.All);
							}

							if (!sessionOverrideOccurred) {
								DisplayErrorMessage(errorMessage);
							}
							else {
								CreateLatHiddenInput(Login.CreateOBLoginTicket(_currentContext));
							}

							CreateNonInteractiveUI();
						}
						else if (_integratedLogin && !string.IsNullOrEmpty(errorMessage)) {
							CreateNonInteractiveUI();	
						}
						else {
							CreateLoginUI();
						}
					}
					else if (!string.IsNullOrEmpty(errorMessage)) {
						DisplayErrorMessage(errorMessage);
						CreateNonInteractiveUI();
					}
				}
			}
		}

		private void AddBrowserIdentifierScript() {
			// The posted value may already be echoed as a hidden input, or may come back inside
			// the OAuth2 state, so a second input with the same name is added only when neither
			// holds it.
			if (!IsPresentInFormOrIdpState("browserIdentifier")) {
				Controls.Add(new LiteralControl("<input type=\"hidden\" id=\"browserIdentifier\" name=\"browserIdentifier\" />"));
			}
		}

		/// <summary>
		/// Called from OpenTargetModule after a login is accepted. The inline script removes every
		/// localStorage key that OBStorage reports as transient, then stores RTL, culture, UI
		/// culture and AppGuid under the General settings group.
		/// </summary>
		private void CacheClientsideData()
		{
			var clientSettings = new
				{RTL = Utilities.Locale.IsRTL, Culture = _localeName, UICulture = _localeUIName, AppGuid = VirtualRootPath};

			var script = $@"(function(){{
				var clientSettings = {MeldanixWebUtility.JSON.Instance.SerializeObject(clientSettings)};
				var storageEnum = OBStorage.ClientSettingsGroup.General;
				Object.keys(localStorage).forEach(function(storageKey){{
					if(OBStorage.isTransientKey(storageKey)){{
						localStorage.removeItem(storageKey);
					}}
				}});
				$OB.each(clientSettings, function(value, settingName){{
					OBStorage.setItem(storageEnum[settingName], value);
				}});
			}})();";

			embeddedResourceManager.Scripts.IncludeInnerText(script);
		}

		/// <summary>
		/// A "cat" token in the query string or form builds a token-based Login. Otherwise the
		/// Login is built from the data source and the two license lists. OnInit calls this only on
		/// the second pass.
		/// </summary>
		protected virtual Login GetAuthenticationObject()
		{
			Login login = null;

			if (!string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "cat")))
			{
				_coreAccessToken = MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "cat");
				login = new Login(DataSourceName, _coreAccessToken);
			}
			else
			{
				login = new Login(DataSourceName, RequiredLicenses, LicensesRequireOneOf);
			}

			return login;
		}

		/// <summary>
		/// Runs only when __SupportedEdgeVersions is empty. The major part of the version is
		/// compared with MinEdgeVersion: "120" gives 120, which is less than the default 999, so
		/// the result is false unless a subclass lowers the minimum. On success the major number,
		/// as an int, is added to the list.
		/// </summary>
		bool MinVersionCheckEdgeSupport(string browserVersion, ArrayList edgeSupportedVersions)
		{
			bool browserSupported = false;

			// Check for version in the WebConfig under EdgeSupportedVersions
			if (string.IsNullOrEmpty(WebConfigurationManager.AppSettings["__SupportedEdgeVersions"]))
			{
				BrowserVersion version = new BrowserVersion(browserVersion);

				if (version.major >= MinEdgeVersion.major)
				{
					browserSupported = true;

					// Store this supported version number in the list
					edgeSupportedVersions.Add(version.major);
				}
			}

			return browserSupported;
		}

		/// <summary>
		/// Same rule as the Edge check, keyed on __SupportedFirefoxVersions and MinFirefoxVersion.
		/// A passing major number is added to the list as a string.
		/// </summary>
		bool MinVersionCheckFirefoxSupport(string browserVersion, ArrayList firefoxSupportedVersions)
		{
			bool browserSupported = false;

			// Check for version in the WebConfig under FirefoxSupportedVersions
			if (string.IsNullOrEmpty(WebConfigurationManager.AppSettings["__SupportedFirefoxVersions"]))
			{
				BrowserVersion version = new BrowserVersion(browserVersion);

				if (version.major >= MinFirefoxVersion.major)
				{
					browserSupported = true;

					// Store this supported version number in the list
					firefoxSupportedVersions.Add(Convert.ToString(version.major));
				}
			}

			return browserSupported;
		}

		/// <summary>
		/// Same rule keyed on __SupportedSafariVersions and MinSafariVersion, and it is virtual so
		/// a subclass can replace it. A passing version is added to the list as the full string,
		/// such as "17.4.1".
		/// </summary>
		protected virtual bool MinVersionCheckSafariSupport(string browserVersion, ArrayList safariSupportedVersions)
		{
			bool browserSupported = false;

			// Check for version in the WebConfig under SafariSupportedVersions
			if (string.IsNullOrEmpty(WebConfigurationManager.AppSettings["__SupportedSafariVersions"]))
			{
				BrowserVersion version = new BrowserVersion(browserVersion);

				if (version.major >= MinSafariVersion.major)
				{
					browserSupported = true;

					// Store this supported version number in the list
					safariSupportedVersions.Add(browserVersion);
				}
			}

			return browserSupported;
		}

		/// <summary>
		/// Same rule keyed on __SupportedChromeVersions and MinChromeVersion. A passing major
		/// number is added to the list as a string.
		/// </summary>
		private bool MinVersionCheckChromeSupport(string browserVersion, ArrayList chromeSupportedVersions)
		{
			bool browserSupported = false;

			//check for version in the WebConfig under chromeSupportedVersions
			if (string.IsNullOrEmpty(WebConfigurationManager.AppSettings["__SupportedChromeVersions"]))
			{
				BrowserVersion version = new BrowserVersion(browserVersion);

				if (version.major >= MinChromeVersion.major)
				{
					browserSupported = true;

					//store this supported version number in the list
					chromeSupportedVersions.Add(Convert.ToString(version.major));
				}
			}

			return browserSupported;
		}

		protected struct BrowserVersion
		{
			public int major;
			public int minor;
			public int build;

			public BrowserVersion(string version)
			{
				try
				{
					string[] temp = version.Split('.');
					if (temp.Length == 3)
					{
						major = OnBaseUtility.ConvertToInt32(temp[0]);
						minor = OnBaseUtility.ConvertToInt32(temp[1]);
						build = OnBaseUtility.ConvertToInt32(temp[2]);
					}
					else if (temp.Length == 2)
					{
						major = OnBaseUtility.ConvertToInt32(temp[0]);
						minor = OnBaseUtility.ConvertToInt32(temp[1]);
						build = 0;
					}
					else
					{
						major = OnBaseUtility.ConvertToInt32(temp[0]);
						minor = 0;
						build = 0;
					}
				}
				catch(Exception ex)
				{
					Meldanix.Logging.ErrorViewerWriter.Write(ex);
					major = 0;
					minor = 0;
					build = 0;
				}
			}

			/// <summary>
			/// Stores the three parts as given. The static constructor uses it for the 999.0.0
			/// defaults.
			/// </summary>
			public BrowserVersion(int major, int minor, int build)
			{
				try
				{
					this.major = major;
					this.minor = minor;
					this.build = build;
				}
				catch(Exception ex)
				{
					Meldanix.Logging.ErrorViewerWriter.Write(ex);
					this.major = 0;
					this.minor = 0;
					this.build = 0;
				}
			}

			public override string ToString()
			{
				// Always three dotted parts, so new BrowserVersion("120") prints as "120.0.0".
				return string.Format("{0}.{1}.{2}", major, minor, build);
			}
		}

		protected void DisplayIncompatibleBrowserError()
		{
			DisplayIncompatibleBrowserMessage();
			CreateNonInteractiveUI();
		}

		/// <summary>
		/// Splits a comma-separated app setting and trims each entry, so "11, 12 ,13" gives "11",
		/// "12", "13". The key must exist, because a missing value makes Split throw.
		/// </summary>
		protected static ArrayList ConvertWebConfigStringArrayToArrayList(string keyName)
		{
			ArrayList arrayList = new ArrayList();

			string[] valueArray = WebConfigurationManager.AppSettings[keyName].Split(',');
			for (int x = 0; x < valueArray.Length; ++x)
			{
				arrayList.Add(valueArray[x].Trim());
			}
			return arrayList;
		}

		/// <summary>
		/// Joins the entries with ", ". When the flag is set, the last character of each entry
		/// becomes 'x', so "11.0" gives "11.x" and "120" gives "12x". An empty list returns an
		/// empty string, and every entry must be non-empty when the flag is set.
		/// </summary>
		protected static string ConvertArrayListToCSV(ArrayList list, bool useXForMinorVersion)
		{
			string csv = string.Empty;
			for (int x = 0; x < list.Count; x++)
			{
				string value = Convert.ToString(list[x]);
				if (useXForMinorVersion)
				{
					// replace minor version with 'x'
					value = value.Remove(value.Length - 1) + "x";
				}

				if (x == 0)
				{
					csv = value;
				}
				else
				{
					csv = csv + ", " + value;
				}
			}

			return csv;
		}

		protected static string DisplayXForMinorVersion(object version)
		{
			// Same last-character rule as above for one value: "17.4" gives "17.x".
			string value = Convert.ToString(version);
			// replace minor version with 'x'
			return value.Remove(value.Length - 1) + "x";
		}

		private void InitValues(Login login)
		{
			// A missing data source or invalid license stops the request here. CreateChildControls
			// catches this exception and chooses the message from the same two flags.
			if (!login.DataSourceLoaded ||  login.InvalidLicense)
			{
				throw new LoginException();
			}

			if (login.AllowFailoverToInteractiveMode) {

				string windowsUserDomain = string.Empty;
				string contextUserName = _currentContext.User.Identity.Name;
				if (!string.IsNullOrEmpty(contextUserName)) {
					string[] userDomainFromIdentity = contextUserName.Split('\\');
					if (userDomainFromIdentity.Length == 2) {
						windowsUserDomain = userDomainFromIdentity[0];
					}
				}

				// If the logged-in user is on the system's list of domains,
				// do not enable failover to interactive mode.
				if (login.SpecifiedDomains.Contains(windowsUserDomain)) {
					_enableChallengeLogon = false;
				}
				// Otherwise, failover *is* allowed. Set the domain.
				else {
					DefaultDomainName = login.DefaultSpecifiedDomain;
					_enableChallengeLogon = true;
				}
			}
			else {
				_enableChallengeLogon = login.EnableChallengeLogon;
			}

			_domainRequired = login.DomainRequired;
			_enableInstitution = login.EnableInstitution;

			if (_epicEncryptedToken != null)
			{
				login.EpicEncryptedToken = _epicEncryptedToken;
			}

			login.EnableMeditechIPBasedAuthentication = _enableMeditechIPBasedAuthentication;

			if (_restrictDocumentQueries)
			{
				login.RestrictDocumentQueries = true;
			}

			login.LimitFunctionality = _limitedBrowserSupport;

			// Used only when no version-support check has already filled the field. The invariant
			// culture keeps the decimal point, so 11.0 prints as "11" and 11.5 prints as "11.5".
			if (string.IsNullOrEmpty(_usersBrowserFullVersion)) {
				double version = _currentContext.Request.GetBrowserVersion();
				if (version > 0) {
					_usersBrowserFullVersion = version.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			string x64 = string.Empty;
			if (Is64bitBrowser) {
				x64 = " x64";
			}

			// Gives strings such as "Chrome 120.0.6099 x64", formed from the browser-type name,
			// the version and the 64-bit suffix.
			login.BrowserNameWithVersion = string.Format("{0} {1}{2}", _browserType, _usersBrowserFullVersion, x64);
			// Stores the system type and its localized name in session.
			SetSystemType(login.SystemType);
		}

		private void InitUI()
		{	
			// Convert.ToBoolean returns false when the posted "darkmode" field is missing.
			// Non-short-circuit & evaluates both operands, and dark mode is on only when it is
			// available and was requested.
			bool isDarkModeEnabled = Convert.ToBoolean(_currentContext.Request.Form["darkmode"]);
			bool isDarkModeOn = Utilities.Utility.IsDarkModeAvailable & isDarkModeEnabled;
			_currentContext.Session["darkmode"] = isDarkModeOn;

			// A large background file in the theme folder replaces the embedded one at 816x540.
			// Unless OEMProductName matches one of the two names listed, case-insensitively, the
			// panel and error box are moved and the error box is narrowed.
			if (!string.IsNullOrEmpty(BackgroundImageLarge))
			{
				BackgroundImage b = new BackgroundImage();		
				b.PrimaryImage = string.Format("{0}/{1}", FullStylePath, BackgroundImageLarge);
				b.PrimaryWidth = 816;
				b.PrimaryHeight = 540;

				// Decrease width of error box
				if (String.Compare(OEMProductName, "Agile Enterprise", true) != 0 && String.Compare(OEMProductName, "Homecare AllDocs", true) != 0)
				{
					_loginDivTop = "175px";
					_loginDivLeft = "350px";
					_errorboxDivTop = "175px";
					_erroboxDivLeft = "85px";
					_erroboxDivWidth = "250px";
				}

				if (!string.IsNullOrEmpty(OemSkewStripes))
				{
					b.SecondaryImage = string.Format("{0}/{1}", FullStylePath, OemSkewStripes);
					b.SecondaryWidth = 795;
					b.SecondaryHeight = 118;
				}

				// BackgroundImage is a struct, so it is built in a local variable and stored
				// through UIBackground. Setting members through the property would change only a
				// copy.
				UIBackground = b;
			}
			else if (String.IsNullOrEmpty(UIBackground.PrimaryImage))
			{
				BackgroundImage b = new BackgroundImage();

				var suffix = string.Empty;
				if (isDarkModeOn)
				{
					suffix = Utilities.Locale.IsRTL ? ".login_foundation-rtl-darkmode.png" : ".login_foundation-darkmode.png";
				} else
				{
					suffix = Utilities.Locale.IsRTL ? ".login_foundation-rtl.png" : ".login_foundation.png";
				}

				// Use the code base to determine the web resource path
				b.PrimaryImage = System.Web.HttpUtility.HtmlEncode(Page.ClientScript.GetWebResourceUrl(typeof(LoginCtrl), typeof(LoginCtrl).Namespace + suffix));
				b.PrimaryWidth = 816;
				b.PrimaryHeight = 540;

				UIBackground = b;
			}
		}

		/// <summary>
		/// Adds application-name, tooltip and start-URL meta tags to the page head. The start URL
		/// is the login page under the virtual root.
		/// </summary>
		private void InsertPinnedSiteMetaTags()
		{
			HtmlMeta appMetaTag = new HtmlMeta();
			appMetaTag.Attributes.Add("name", "application-name");
			appMetaTag.Attributes.Add("content", WindowTitleWithSystemType);
			Page.Header.Controls.Add(appMetaTag);

			HtmlMeta appTooltipMetaTag = new HtmlMeta();
			appTooltipMetaTag.Attributes.Add("name", "msapplication-tooltip");
			appTooltipMetaTag.Attributes.Add("content", WindowTitleWithSystemType);
			Page.Header.Controls.Add(appTooltipMetaTag);

			HtmlMeta appStartUrlMetaTag = new HtmlMeta();
			appStartUrlMetaTag.Attributes.Add("name", "msapplication-starturl");
			appStartUrlMetaTag.Attributes.Add("content", VirtualRootPath + "/" + LoginPageName);
			Page.Header.Controls.Add(appStartUrlMetaTag);
		}

		private void GetPostedValues(Login login)
		{
			// If we're attempting to NavData authenticate,
			// We need to BypassUI
			if (Context.Request.Form["NavData"] != null) {
				_navData = Convert.ToString(Context.Request.Form["NavData"]);
				_bypassUI = true;
			}
			else if (!string.IsNullOrEmpty(Context.Request.Form["obidptok"])) {
				_idpToken = Context.Request.Form["obidptok"];
			}
			else if (!string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(Context.Request, "cat"))) {
				_coreAccessToken = MeldanixWebUtility.QueryStringOrForm(Context.Request, "cat");
			}
			else if (!_bypassUI) {
				_userName = _currentContext.Request.Form["username"];
				_userPassword = _currentContext.Request.Form["password"];
				// Convert.ToInt64 returns 0 when the field is absent and throws on non-numeric
				// text. CreateChildControls reports that exception as a generic login error.
				_institutionId = Convert.ToInt64(_currentContext.Request.Form["institution"]);
			}
			else if(!string.IsNullOrEmpty(DefaultInstitution)) {
				_institutionId = Convert.ToInt64(DefaultInstitution);
			}

			// Base64 text sent in a URL-encoded form can arrive with '+' turned into spaces, so
			// spaces are put back as '+' before decrypting. The key comes from the cipherKey
			// setting, hashed, and the user name falls back to nautilusUserName when username is
			// absent.
			if (_currentContext.Request.Form["nautilusPassword"] != null)
			{
				string secPass	= _currentContext.Request.Form["nautilusPassword"];
				BrimeTroVision fsv = new BrimeTroVision();
				string passKey = WebConfigurationManager.AppSettings["cipherKey"];
				secPass = secPass.Replace(" ", "+");
				string hash = fsv.GetHashString(passKey);
				_userPassword = fsv.DecryptAES256With16ByteIV(secPass, hash);
				_userName = (_currentContext.Request.Form["username"] == null) ? _currentContext.Request.Form["nautilusUserName"] : _currentContext.Request.Form["username"];
			}

			if (Context.Request.Form["tellerOnly"] != null)
			{
				_tellerOnly = Convert.ToBoolean(Context.Request.Form["tellerOnly"]);
				login.tellerOnly = _tellerOnly;
			}

			// Always overwritten, so an absent field leaves _domainName null.
			_domainName = _currentContext.Request.Form["domain"];

			// A posted session id is taken only when AllowSettingSessionId is on and the SessionId
			// property has not already set one. The form takes precedence over the query string.
			if (_allowSettingSessionId && !string.IsNullOrEmpty(_currentContext.Request.Form["sessionid"]) && _sessionId == null)
			{
				_sessionId = _currentContext.Request.Form["sessionid"];
			}
			else if (_allowSettingSessionId && !string.IsNullOrEmpty(_currentContext.Request.QueryString["sessionid"]) && _sessionId == null)
			{
				_sessionId = _currentContext.Request.QueryString["sessionid"];
			}

			// Only the first login page seen in a session is recorded.
			if (StoreLoginPageUrl && string.IsNullOrEmpty(Convert.ToString(_httpSessionState["loginpage"])))
			{
				_httpSessionState["loginpage"] = LoginPageName;
			}

			// A "datasource" value in the request overrides the config only when DataSourceName
			// was not set explicitly.
			if (_dataSourceName == null)
			{
				string tempDS = MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "datasource");
				if (tempDS != null && tempDS.Length > 0)
				{
					DataSourceName = tempDS;
				}
			}

			if (!ProcessingModule)
			{
				_httpSessionState["datasource"] = DataSourceName;

				// The client type is fixed for the session once it is stored. A posted choice
				// counts only when the selectable options are shown, and it passes through the
				// WebClientType setter's rules.
				if (string.IsNullOrEmpty(Convert.ToString(_httpSessionState["WebClientType"])))
				{
					if (EnableClientTypeOptions && _currentContext.Request.Form["WebClientType"] != null)
					{
						WebClientType = _currentContext.Request.Form["WebClientType"];
					}

					_httpSessionState["WebClientType"] = WebClientType;
				}
			}

			_httpSessionState["preserve_idp_session"] = PreserveIdPSession;

			bool isMobileDevice = Utilities.Utility.IsMobileDevice;
			_httpSessionState["isMobileDevice"] = isMobileDevice;
			// Stored as an iOS session only when the browser is Safari and the request comes from
			// a mobile device.
			_httpSessionState["isIOS"] = (_browserType == BrowserType.Safari && isMobileDevice);

			string docURL = MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "dktdocid");
			string readingGrp = MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "readinggroupid");

			// A null part joins as empty text, so readinggroupid=5 without dktdocid stores "5;".
			if (readingGrp != null || docURL != null)
			{
				_httpSessionState["ReadingGroupInfo"] = readingGrp + ";" + docURL;
			}

			// Try to get the client info from the posted data
			if (!string.IsNullOrEmpty(_currentContext.Request.Form["clientComputerName"]))
			{
				_clientComputerName = _currentContext.Request.Form["clientComputerName"];
			}

			if (!string.IsNullOrEmpty(_currentContext.Request.Form["clientMACAddress"]))
			{
				_clientMACAddress = _currentContext.Request.Form["clientMACAddress"];
			}

			if (!string.IsNullOrEmpty(_currentContext.Request.Form["terminalSessionID"]))
			{
				_terminalSessionID = _currentContext.Request.Form["terminalSessionID"];
			}

			if (!string.IsNullOrEmpty(_currentContext.Request.Form["machineID"]))
			{
				_machineID = _currentContext.Request.Form["machineID"];
			}

			if (_currentContext.Request.Form["browserIdentifier"] != null) {
				login.BrowserIdentifier = _currentContext.Request.Form["browserIdentifier"].ToString();
			}
		}

		/// <summary>
		/// Copies the control's settings into the Login object before
		/// DetermineIfReadyForAuthentication runs. Client-machine data is sent only when the name,
		/// MAC address and terminal session id are all known, while machineID may still be null.
		/// </summary>
		private void SetAuthentication(Login login)
		{
			login.Property = Property;
			login.EnableSessionSharing = _enableSessionSharing;
			login.EnableCoreQueryAPILicense = _enableCoreQueryAPILicense;

			login.LocaleUIName = _localeUIName;
			login.LocaleName = _localeName;

			if (_clientComputerName != null && _clientMACAddress != null && _terminalSessionID != null) {
				var clientMachine = new ClientMachineInfo();
				clientMachine.clientComputerName = _clientComputerName;
				clientMachine.clientMACAddress = _clientMACAddress;
				clientMachine.terminalSessionID = _terminalSessionID;
				clientMachine.machineID = _machineID;
				login.ClientMachine = clientMachine;
			}
		}

		protected virtual bool DetermineIfReadyForAuthentication(Login login)
		{
			bool readyForAuthentication = false;
			bool userNameSpecified = !string.IsNullOrEmpty(_userName);
			bool passwordSpecified = !string.IsNullOrEmpty(_userPassword);
			bool credentialsSpecified = userNameSpecified && passwordSpecified;
			// When no domain is required, the domain counts as set. The auto-login branches below
			// then accept an empty domain or fall back to DefaultDomainName.
			bool isDomainSet = _domainName != null && _domainName.Length > 0;

			if (!_domainRequired)
			{
				isDomainSet = true;
			}

			// The branches form a priority chain and the first match wins. A timed-out session
			// blocks every method, an existing session id comes next, and typed credentials rank
			// below every token and auto-login method.
			if (Convert.ToBoolean(_httpSessionState["Timedout"]))
			{
				readyForAuthentication = false;
			}
			else if (_ignoreSessionOverride && _httpSessionState[SessionIdIdentifier] != null)
			{
				readyForAuthentication = true;
			}
			else if (_sessionId != null)
			{
				login.SessionId = _sessionId;
				readyForAuthentication = true;
			}
			else if (_coreAccessToken != null)
			{
				login.CoreAccessToken = _coreAccessToken;
				readyForAuthentication = true;
			}
			else if (!string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "code")))
			{
				// Reached only when a "code" parameter is present. The endpoint, client
				// credentials and redirect URI all come from _oauth2Config and the login page
				// settings.
				OAuth2Info authModel = new OAuth2Info();
				// The token endpoint is the configured IdP URL with "/connect/token?idp-tenant="
				// and the tenant added. The redirect_uri must match the one sent in
				// CreateMeldanixIdPForm, or the code exchange will not match.
				authModel.idpUriwithConnectTokenPath = string.Format(_oauth2Config.url + "/connect/token?idp-tenant="+ _oauth2Config.tenant);
				authModel.type = "code";
				authModel.authorizationCode = MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "code");
				authModel.scope = "openid";

				authModel.client_id = _oauth2Config.clientId;
				authModel.client_secret = _oauth2Config.secret;
				authModel.redirect_uri = VirtualRootPath + "/" + LoginPageName;

				login.OAuth2Info = authModel;

				// Stores the IdP address in session under "idp_url".
				_httpSessionState["idp_url"] = _oauth2Config.url;

				readyForAuthentication = true;
			}
			else if (_idpToken != null)
			{
				login.IdPToken = _idpToken;
				readyForAuthentication = true;
			}
			else if (EnableAutoLogin && ForceSSO)
			{
				login.EnableAutoLogin = EnableAutoLogin;
				login.ForceSSO = ForceSSO;
				login.DomainName = (isDomainSet) ? _domainName : DefaultDomainName;
				readyForAuthentication = true;
			}
			else if (EnableAutoLogin && !_enableChallengeLogon)
			{
				login.EnableAutoLogin = EnableAutoLogin;
				readyForAuthentication = true;
			}
			else if (EnableAutoLogin && _enableChallengeLogon && credentialsSpecified && isDomainSet)
			{
				login.EnableAutoLogin = EnableAutoLogin;
				login.UserName = _userName;
				login.UserPassword = _userPassword;
				login.DomainName = _domainName;
				readyForAuthentication = true;
			}
			else if (_enableInstitution && credentialsSpecified || _isOemITI && userNameSpecified)
			{
				login.UserName = _userName;
				login.UserPassword = _userPassword;
				login.InstitutionId = _institutionId;
				readyForAuthentication = true;
			}
			else if (credentialsSpecified && !EnableAutoLogin)
			{
				login.UserName = _userName;
				login.UserPassword = _userPassword;
				readyForAuthentication = true;
			}
			else if (!string.IsNullOrEmpty(_navData))
			{
				login.NavData = _navData;
				readyForAuthentication = true;
			}
			else if (_epicEncryptedToken != null)
			{
				readyForAuthentication = true;
			}
			else if (_enableMeditechIPBasedAuthentication)
			{
				readyForAuthentication = true;
			}

			return readyForAuthentication;
		}

		private LoginResponse Authenticate(Login login)
		{
			// The server's LoginResponse carries flag values. Accepted is tested with a bit mask
			// because it can be combined with bits such as SoftLicense, ChangePassword or
			// UnacceptedEula.
			LoginResponse loginResponse = login.Authenticate();

			// Records an unmanaged session unless the "ous" request parameter overrides it.
			if (loginResponse.unmanagedSession && !OverrideUnmanagedSession)
			{
				_httpSessionState["UnmanagedSession"] = true;
			}

			if ((loginResponse.errorStatus & AuthenticationStatus.Accepted) == AuthenticationStatus.Accepted)
			{
				_authenticated = true;
				_httpSessionState["AuthenticationType"] = loginResponse.authenticationType;

				OpenTargetModule(loginResponse);

				// Set timeout if one was returned by the server
				if (loginResponse.timeout > 0)
				{
					_httpSessionState.Timeout = loginResponse.timeout;
				}
			}
			else
			{
				// On rejection, a stored session id and the unmanaged flag are removed, so a later
				// request does not try to reuse them.
				if (_httpSessionState[SessionIdIdentifier] != null)
				{
					_httpSessionState.Remove(SessionIdIdentifier);
					_httpSessionState.Remove("UnmanagedSession");
				}
			}

			return loginResponse;
		}

		/// <summary>
		/// Builds the script that opens the target page after an accepted login and raises
		/// PostLogin before adding the script to the page. A soft-license acceptance shows the
		/// override message, and windowHandler is not bound to window.onload on that path.
		/// </summary>
		protected virtual void OpenTargetModule(LoginResponse loginResponse)
		{
			CacheClientsideData();
			embeddedResourceManager.Scripts.Include<LoginCtrl>("LoginCtrl", "Meldanix.Controls.Web.Login.LoginCtrl.js");
			embeddedResourceManager.Scripts.Include<Meldanix.Applications.Web.EmbeddedScripts>("CreatePopup", "Meldanix.Web.Resources.Scripts.CreatePopup.js")
				.Include<Meldanix.Applications.Web.EmbeddedScripts>("WindowActions", "Meldanix.Web.Resources.Scripts.WindowActions.js");
			
			StringBuilder sb = new StringBuilder(1024);

			sb.Append("<script type=\"text/javascript\">");
			sb.Append("var continueOpen = true;var newWindow = null;");
			// String.Format writes a null session value as empty text, so the script variable
			// becomes an empty string rather than null.
			sb.AppendFormat("var __fontCss = {0};", string.Format("\"{0}\"", _httpSessionState["__fontCss"]) ?? "null");
			sb.AppendFormat("if (undefined !== window.sessionStorage){{window.sessionStorage.setItem(\"__UsersCultureCode\", \"{0}\");window.sessionStorage.setItem(\"__UsersUICultureCode\", \"{1}\");}}", _localeName, _localeUIName);

			// TargetPage is already JavaScript-string-encoded by its setter, so this URL can be
			// placed inside the script's quoted strings.
			string t = VirtualRootPath + "/" + TargetPage;
			CreateWindowHandlingScript(loginResponse.errorStatus, sb, t, true);

			if ((loginResponse.errorStatus & AuthenticationStatus.SoftLicense) == AuthenticationStatus.SoftLicense)
			{
				DisplayEmergencyOverride(sb);
			}
			else
			{
				sb.Append("window.onload = windowHandler;");
			}

			sb.Append("</script>");

			OnPostLoginEvent();

			Controls.Add(new LiteralControl(sb.ToString()));
		}

		protected void DisplayErrorMessage(string errorMessage)
		{
			// A visible box whose message is treated as not yet encoded.
			DisplayErrorMessage(errorMessage, "visible", false, null);
		}

		/// <summary>
		/// The visibility string goes into the CSS visibility style of both the icon and the text.
		/// A "hidden" box also turns off _clearInputs, so the form can prefill the default
		/// credentials.
		/// </summary>
		protected void DisplayErrorMessage(string errorMessage, string visibility, bool isErrorMessageEncoded,
				BulletedList list)
		{
			// Image
			_imgExclamation.Visible = true;
			_imgExclamation.Style.Add(HtmlTextWriterStyle.Visibility, visibility);

			// Text
			_errorBox.Visible = true;
			if (isErrorMessageEncoded)
			{
				_errorBox.TextErrorMessageEncoded = errorMessage;
			}
			else
			{
				_errorBox.TextErrorMessage = errorMessage;
			}
			_errorBox.DisplayType =
				ErrorBoxCtrl.ErrorDisplayType.regular;
			_errorBox.Style.Add(HtmlTextWriterStyle.Visibility, visibility);
			_errorBox.list = list;
			_errorBox.ID = "_loginErrorBox";

			if(visibility == "hidden")
			{
				_clearInputs = false;
			}
		}

		private bool CheckForSessionOverride(Login login)
		{
			StringBuilder sb = new StringBuilder(256);

			bool displaySessionOverride = false;

			// The stored session id is checked with the server only when there is a Login object,
			// a session id in session, no session id supplied by the caller, and overrides are not
			// ignored.
			if(login != null && _httpSessionState[SessionIdIdentifier] != null && _sessionId == null && !_ignoreSessionOverride)
			{
				displaySessionOverride = login.ValidateSessionId(Convert.ToString(_httpSessionState[SessionIdIdentifier]));
			}

			// Both variables are declared on every call because windowHandler and the override
			// dialog read them.
			sb.Append("<script type=\"text/javascript\">");
			sb.Append("var suppressOpeningTargetPage=false;");
			sb.AppendFormat("var displaySessionOverride={0};", displaySessionOverride ? "true" : "false");

			if(displaySessionOverride)
			{
				// On load, a dialog asks whether to end the earlier session. If the user agrees,
				// the script finds the earlier window by the name stored in session under
				// ControlWin and sends it to Close.aspx, or logs the session out remotely when
				// that window cannot be reached. A 500 ms timer then resubmits this form once the
				// earlier window has closed. If the user declines, this window closes and the
				// target page is suppressed.
				sb.AppendFormat(@"
				var oPreviousWindow = null;
				$OB(window).addEvent('load', overrideSessionMessage);
				function overrideSessionMessage(){{
					var options = {{url: ""{0}/EmbeddedPage/SessionOverride.aspx"", width: ""465px"", height: ""225px""}};

					DialogManager.show(options).then(function (bPreviousSessionClosed){{
					if (bPreviousSessionClosed){{
						var strPreviousWindowName = ""{1}"";
						if (strPreviousWindowName !== ""null""){{
							oPreviousWindow = window.open("""", strPreviousWindowName);
							if (null != oPreviousWindow){{
								if (oPreviousWindow.location.href == ""about:blank"")
								{{strPreviousWindowName = """";}}
								oPreviousWindow.open('{0}/EmbeddedPage/Close.aspx', '_self');
							}}
						}}
						if (strPreviousWindowName === """"){{
							$OB.ajax({{url: ""{0}/logout.aspx"", data: ""Close=true&Remote=true"", async: false}});
						}}

						winCloseTimer = window.setInterval(submitFormOnPreviousWindowClose,500);
					}}
					else{{
						window.opener = top;
						window.open('{0}/EmbeddedPage/Close.aspx', '_self');
						suppressOpeningTargetPage = true;
					}}}});
				}}

				var winCloseTimer = -1;
				function submitFormOnPreviousWindowClose(){{
					if (winCloseTimer>0){{
						try{{
						if (oPreviousWindow.closed || /close\.aspx/i.test(oPreviousWindow.location.href) ){{
							window.clearInterval(winCloseTimer);
							winCloseTimer = -1;
							$OB(document.forms[0]).submitForm();
						}}}}catch(e){{}}
					}}
				}}", VirtualRootPath, _httpSessionState["ControlWin"]);
			}

			sb.Append("</script>");

            Controls.Add(new LiteralControl(sb.ToString()));
			return displaySessionOverride;
		}

		/// <summary>
		/// First-pass page: it posts back to the login page with the collected request values.
		/// LoadInitInfo in the client script runs on load and fills languageParam, and the next
		/// request reaches the authentication path.
		/// </summary>
		private void CreateLanguageParamScript()
		{
			embeddedResourceManager.Scripts.Include<LoginCtrl>("LoginCtrl", "Meldanix.Controls.Web.Login.LoginCtrl.js");

			Page.Form.Action = this.VirtualRootPath + "/" + this.LoginPageName;

			HtmlHead loginHead = Page.Header;
			loginHead.Title = this.WindowTitle;

			PopulateLanguageFormHiddenInputs();

			Controls.Add(new LiteralControl("<input type=\"hidden\" id=\"languageParam\" name=\"languageParam\" />"));

			// The darkmode input is added only when the value is not already being echoed, to
			// avoid two fields of the same name.
			if (!IsPresentInFormOrIdpState("darkmode"))
			{
				Controls.Add(new LiteralControl("<input type=\"hidden\" id=\"darkmode\" name=\"darkmode\" />"));
			}

			AddBrowserIdentifierScript();

			StringBuilder sb = new StringBuilder(1500);
			sb.Append(Utilities.SessionManager.CookieGuidScript);
			sb.Append("<script type=\"text/javascript\">");
			sb.Append("var __usersLanguage = null, __usersUILanguage = null;");

			// A configured FormatCulture wins. Otherwise, browsers other than IE send the first
			// Accept-Language entry, JavaScript-encoded.
			if (!StringUtils.IsNullOrEmpty(OverriddenFormatCulture))
			{
				sb.AppendFormat("__usersLanguage = '{0}';", OverriddenFormatCulture);
			}
			else if (!IsBrowserIE)
			{
				if (_currentContext.Request.UserLanguages != null && _currentContext.Request.UserLanguages.HasItems())
				{
					sb.AppendFormat("__usersLanguage=\"{0}\";", HttpUtility.JavaScriptStringEncode(_currentContext.Request.UserLanguages[0]));
				}
			}

			// A fixed UI locale is sent through a hidden languageUIParam input. When
			// DefaultUILocale is "default", EnableLanguageDropDown is true instead and the
			// drop-down supplies that field.
			if (OverrideUILocale && string.Compare(DefaultUILocale, "default", true, System.Globalization.CultureInfo.InvariantCulture) != 0)
			{
				Controls.Add(new LiteralControl("<input type=\"hidden\" id=\"languageUIParam\" name=\"languageUIParam\" />"));
				sb.AppendFormat("__usersUILanguage=\"{0}\";", HttpUtility.JavaScriptStringEncode(this.DefaultUILocale));
			}

			sb.Append("$OB(window).addEvent(\"load\", LoadInitInfo);</script>");
			Controls.Add(new LiteralControl(sb.ToString()));
		}

		private bool IsPresentInFormOrIdpState(string keyName)
		{
			bool isPresent = false;

			// A non-empty form value counts as present. Otherwise, and only when OAuth2 is
			// configured, the "state" query parameter is parsed as a query string, so a state of
			// "a=1&darkmode=true" reports darkmode as present.
			if (string.IsNullOrEmpty(_currentContext.Request.Form[keyName]))
			{
				if(_oauth2Config.url != null) {
					var stateValues = _currentContext.Request.QueryString["state"];
					if(!string.IsNullOrEmpty(stateValues)) {
						var theseParameters = HttpUtility.ParseQueryString(stateValues);
						isPresent = theseParameters.Get(keyName) != null;
					}
				}
			}
			else
			{
				isPresent = true;
			}

			return isPresent;
		}

		/// <summary>
		/// For 32-bit IE outside module processing, adds the hidden client-machine inputs that
		/// GetPostedValues reads on the next post, together with a localized message variable for
		/// the client script.
		/// </summary>
		private void AddWorkstationScript()
		{
			if (IsBrowserIE && !ProcessingModule && !Is64bitBrowser)
			{
				// Add hidden variables to store user info
				Controls.Add(new LiteralControl("<input type=\"hidden\" id=\"clientComputerName\" name=\"clientComputerName\" />"));
				Controls.Add(new LiteralControl("<input type=\"hidden\" id=\"clientMACAddress\" name=\"clientMACAddress\" />"));
				Controls.Add(new LiteralControl("<input type=\"hidden\" id=\"terminalSessionID\" name=\"terminalSessionID\" />"));
				Controls.Add(new LiteralControl("<input type=\"hidden\" id=\"machineID\" name=\"machineID\" />"));
				
				string initOB = string.Format("<script type=\"text/javascript\">var _strRcFailedLoadPopBlocker=\"{0}\";</script>", MeldanixWebControl.Localize("STR_RC_FAILEDTOLOADPOPUPBLOCKER", EscapeType.CSharpStringOctal));
				Controls.Add(new LiteralControl(initOB));
			}
		}

		/// <summary>
		/// Carries the whole incoming request into the first-pass form, so the post that follows
		/// carries the original parameters as form fields. A key with several values becomes
		/// several hidden inputs with the same ID, and every ID is HTML-encoded.
		/// </summary>
		private void PopulateLanguageFormHiddenInputs()
		{
            bool containsNautilusSettingsPassword = !string.IsNullOrEmpty(_currentContext.Request.Form["nautilusPassword"]);

            // When an encrypted password was posted, the user name is kept under nautilusUserName,
            // because "username" is an ignored key and would otherwise be lost.
            if (containsNautilusSettingsPassword) {
                // It's the REAL login page - persist the nautilusUserName.
                HtmlInputHidden hidden = new HtmlInputHidden();
                hidden.ID = "nautilusUserName";
                hidden.Value = _currentContext.Request.Form["username"];
                Controls.Add(hidden);
                hidden.Dispose();
            }


            NameValueCollection queryStrings = _currentContext.Request.QueryString;
            NameValueCollection originalForm = _currentContext.Request.Form;

            NameValueCollection headers = _currentContext.Request.Headers;

            string ssoSessionId = null;
            SsoSession ssoSession = _currentContext.Items["ssosession"] as SsoSession;
            // Within an SSO session, the form saved in that session replaces the current form, and
            // its id is carried separately below.
            if (ssoSession != null) {
                ssoSessionId = ssoSession["ssosessionid"] as string;
                originalForm = ssoSession["originalForm"] as NameValueCollection;
            }



            #region QueryString Params
            string[] qsKeys = queryStrings.AllKeys;
            int qskCounter = 0;
            int qskValueCounter = 0;
            for (qskCounter = 0; qskCounter < qsKeys.Length; qskCounter++)
            {
                string qskDataName = qsKeys[qskCounter];

                // ssosessionid is skipped in the query and form loops so that it is emitted only
                // once, below.
                if(!hashIgnoredKeysCommon.Contains(qskDataName) && string.Compare( qskDataName, "ssosessionid", true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    string[] qskValues = queryStrings.GetValues(qskDataName);

                    qskValueCounter = 0;
                    for (; qskValueCounter < qskValues.Length; qskValueCounter++)
                    {
                        HtmlInputHidden hidden = new HtmlInputHidden();
                        hidden.ID = HttpUtility.HtmlEncode(qskDataName);
                        hidden.Value = qskValues[qskValueCounter];
                        Controls.Add(hidden);
                        hidden.Dispose();
                    }
                }
            }
            #endregion QueryString Params

            #region Form Params
            string[] formKeys = originalForm.AllKeys;
            for (qskCounter = 0; qskCounter < formKeys.Length; qskCounter++) {
                string fKey = formKeys[qskCounter];
                if(!hashIgnoredKeysCommon.Contains(fKey) && string.Compare(fKey, "ssosessionid", true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    string[] values = originalForm.GetValues(fKey);
                    for (qskValueCounter = 0; qskValueCounter < values.Length; qskValueCounter++) {
                        HtmlInputHidden hidden = new HtmlInputHidden();
                        hidden.ID = HttpUtility.HtmlEncode(fKey);
                        hidden.Value = values[qskValueCounter];
                        Controls.Add(hidden);
                        hidden.Dispose();
                    }
                }
            }
            #endregion Form Params
            #region IDP Params
            // Parameters that came back from the IdP inside "state" are unpacked into separate
            // inputs. Only the common set is ignored here.
            if (!string.IsNullOrEmpty(_oauth2Config.url)) {
                var stateValues = _currentContext.Request.QueryString["state"];
                if(!string.IsNullOrEmpty(stateValues)) {
                    var theseParameters = HttpUtility.ParseQueryString(stateValues);
                    var theseKeys = theseParameters.AllKeys;

                    for (int i = 0; i < theseKeys.Length; i++) {
                        string thisKey = theseKeys[i];
                        if(!hashIgnoredKeysCommon.Contains(thisKey)) {
                            string[] values = theseParameters.GetValues(thisKey);
                            for (qskValueCounter = 0; qskValueCounter < values.Length; qskValueCounter++) {
                                HtmlInputHidden hidden = new HtmlInputHidden();
                                hidden.ID = HttpUtility.HtmlEncode(thisKey);
                                hidden.Value = values[qskValueCounter];
                                Controls.Add(hidden);
                                hidden.Dispose();
                            }
                        }
                    }
                }
            }
            
            if (!string.IsNullOrEmpty(ssoSessionId)) {
                HtmlInputHidden hidden = new HtmlInputHidden();
                hidden.ID = HttpUtility.HtmlEncode("ssosessionid");
                hidden.Value = ssoSessionId;
                Controls.Add(hidden);
                hidden.Dispose();
            }
            #endregion IDP Params

            #region Headers and Server Variables
            string[] headerKeys = headers.AllKeys;
            for (int counter = 0; counter < headerKeys.Length; counter++) {
                string hKey = headerKeys[counter];
                if (!hashIgnoredKeysHeaders.Contains(hKey)) {
                    string[] values = headers.GetValues(hKey);
                    for (qskValueCounter = 0; qskValueCounter < values.Length; qskValueCounter++) {
                        HtmlInputHidden hidden = new HtmlInputHidden();
                        hidden.ID = HttpUtility.HtmlEncode(hKey);
                        hidden.Value = values[qskValueCounter];
                        Controls.Add(hidden);
                        hidden.Dispose();
                    }
                }
            }
            #endregion Headers and Server Variables

            #region Request Body
            // A body is echoed only when it is not form data. Its sessionID, if the body parses as
            // a query string holding one, becomes its own input, and the whole body is URL-encoded
            // into the queryXML input.
            if ((_currentContext.Request.InputStream.Length > 0) && (formKeys.Length == 0))
            {
                StreamReader sr = new StreamReader(_currentContext.Request.InputStream);
                string requestXML = sr.ReadToEnd();

                if (!string.IsNullOrEmpty(requestXML))
                {
                    // If a sessionID was passed in via the body, add it as a form input since it will not be checked as a query string
                    NameValueCollection requestArgs = HttpUtility.ParseQueryString(requestXML);
                    if (!string.IsNullOrEmpty(requestArgs["sessionID"]))
                    {
                        HtmlInputHidden sessionID = new HtmlInputHidden();
                        sessionID.ID = "sessionID";
                        sessionID.Value = requestArgs["sessionID"];
                        Controls.Add(sessionID);
                        sessionID.Dispose();
                    }
                }

                string urlEncodedRequestXML = HttpUtility.UrlEncode(requestXML);
                HtmlInputHidden queryXML = new HtmlInputHidden();
                queryXML.ID = "queryXML";
                queryXML.Value = urlEncodedRequestXML;
                Controls.Add(queryXML);
                queryXML.Dispose();
            }
            #endregion Request Body
        }

		/// <summary>
		/// The SAML token name is read from the properties list in the Meldanix.Authentication
		/// section, and the first "SAMLTokenName" key is used. The field stays null when the key is
		/// absent. This runs in the static constructor, so it needs a live HttpContext.
		/// </summary>
		static string GetSAMLTokenName()
		{
			XmlDocument xmlDoc = new XmlDocument();
			string configFile = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath).FilePath;
			SecureXmlDocument.SecureLoad(xmlDoc, configFile);

			XmlNode authSection = xmlDoc.SelectSingleNode("/configuration/Meldanix.Authentication");
			if (authSection != null && authSection.HasChildNodes)
			{
				foreach (XmlNode child in authSection.ChildNodes)
				{
					// The break leaves only the inner loop, so the outer loop keeps scanning, and
					// a later properties element holding the key would replace the value.
					if (child.Name == "properties")
					{
						foreach (XmlNode propertyChild in child.ChildNodes)
						{
							XmlAttribute key = propertyChild.Attributes["key"];
							if (key != null)
							{
								if (key.Value == "SAMLTokenName")
								{
									XmlAttribute value = propertyChild.Attributes["value"];
									_samlTokenName = value.Value;
									break;
								}
							}
						}
					}
				}
			}
			return _samlTokenName;
		}

		/// <summary>
		/// Emits TargetPageForm(), which builds a POST form in newWindow's document, copies every
		/// posted field except the ignored keys and the SAML token field, and submits it to the
		/// target page. Keys and values are JavaScript-string-encoded.
		/// </summary>
		private void CreateTargetPageForm(StringBuilder sb, string targetPage)
		{
			sb.Append("function TargetPageForm(){");

			sb.Append("var oDoc = newWindow.document;");
			sb.Append("var inputForm = oDoc.createElement(\"form\");");

			//Will be trapped in the postmessage script, html, or post
			sb.Append("inputForm.setAttribute(\"id\", \"TargetWindowForm\");");
			sb.AppendFormat("inputForm.setAttribute(\"action\", \"{0}\");", targetPage);
			sb.Append("inputForm.setAttribute(\"method\", \"post\");");

			sb.Append("var hiddenInput = null;");

			string[] keys = _currentContext.Request.Form.AllKeys;
			int keysLength = 0;
			int valuesLength = 0;

			for (keysLength = 0; keysLength < keys.Length; ++keysLength)
			{
				string key = keys[keysLength];
				if (!hashIgnoredKeysTargetPageForm.Contains(key) &&
						(_samlTokenName == null || string.Compare(key, _samlTokenName, true, System.Globalization.CultureInfo.InvariantCulture) != 0))
				{
					string[] values = _currentContext.Request.Form.GetValues(key);

					for (valuesLength = 0; valuesLength < values.Length; ++valuesLength)
					{
						string val = values[valuesLength];
						val = HttpUtility.JavaScriptStringEncode(val);

						sb.Append("hiddenInput = oDoc.createElement(\"input\");");
						sb.Append("hiddenInput.type = \"hidden\";");
						sb.AppendFormat("hiddenInput.name = \"{0}\";", HttpUtility.JavaScriptStringEncode(key));
						sb.AppendFormat("hiddenInput.value = \"{0}\";", val);
						sb.Append("inputForm.appendChild(hiddenInput);");
					}
				}
			}

			// The following tells the client to initialize the startup host
			sb.Append("hiddenInput = oDoc.createElement(\"input\");");
			sb.Append("hiddenInput.type = \"hidden\";");
			sb.AppendFormat("hiddenInput.name = \"shouldInitializeDesktopHost\";");
			sb.AppendFormat("hiddenInput.value = \"true\";");
			sb.Append("inputForm.appendChild(hiddenInput);");

			sb.Append("hiddenInput = oDoc.createElement(\"input\");");
			sb.Append("hiddenInput.type = \"hidden\";");
			sb.Append("hiddenInput.name = \"fromLogin\";");
			sb.Append("inputForm.appendChild(hiddenInput);");

			sb.Append("hiddenInput = oDoc.createElement(\"input\");");
			sb.Append("hiddenInput.type = \"hidden\";");
			sb.Append("hiddenInput.name = \"OBToken\";");
			sb.Append("hiddenInput.id = \"OBToken\";");
			sb.AppendFormat("hiddenInput.value = \"{0}\";", HttpUtility.JavaScriptStringEncode(OBToken));
			sb.Append("inputForm.appendChild(hiddenInput);");

			sb.Append("var oBody = oDoc.body;");
			sb.Append("oBody.appendChild(inputForm);");
			sb.Append("$OB(inputForm).submitForm();");

			// In a separate window, the login window then sends itself to Close.aspx. An embedded
			// target reuses this window, so nothing is closed.
			if (!EmbeddedTargetWindow)
			{
				sb.AppendFormat("window.open(\"{0}/EmbeddedPage/Close.aspx\", \"_self\");", VirtualRootPath);
			}

			// Close TargetPageForm()
			sb.Append("}");
		}

		/// <summary>
		/// Emits CreateIdPForm() for a plain IdP form post. The IdP gets the login page as its
		/// callback, and the remaining posted fields as callbackParameters.
		/// </summary>
		private void CreateIdPForm(StringBuilder sb, string targetPage)
		{
			sb.Append("function CreateIdPForm(){");

			sb.Append("var oDoc = newWindow.document;");
			sb.Append("var inputForm = oDoc.createElement(\"form\");");

			//Will be trapped in the postmessage script, html, or post
			sb.Append("inputForm.setAttribute(\"id\", \"IdPForm\");");
			sb.AppendFormat("inputForm.setAttribute(\"action\", \"{0}\");", targetPage);
			sb.Append("inputForm.setAttribute(\"method\", \"post\");");
			sb.Append("var hiddenInput = null;");

			// Removing keys from a copy leaves Request.Form unchanged.
			NameValueCollection requestForm = new NameValueCollection(_currentContext.Request.Form);
			string[] keys = requestForm.AllKeys;

			var jsonFormBuilder = new StringBuilder();
			for (var i = 0; i < keys.Length; i++)
			{
				var currentKey = keys[i];
				if (hashIgnoredKeysTargetPageForm.Contains(currentKey))
				{
					requestForm.Remove(currentKey);
					continue;
				}
				
				// Builds JSON-like text: fields a=1 and b with values 2 and 3 give
				// {"a":"1","b":"2,3"}. An empty form gives an empty string, with no braces.
				jsonFormBuilder.AppendFormat("\"{0}\":\"{1}\",", currentKey,
					string.Join(",", requestForm.GetValues(currentKey)));
			}

			string postedValuesStr = jsonFormBuilder.ToString();

			if (postedValuesStr.Length > 0)
			{
				postedValuesStr = postedValuesStr.TrimEnd(',');
				postedValuesStr = string.Format("{{{0}}}", postedValuesStr);
			}

			sb.Append("hiddenInput = oDoc.createElement(\"input\");");
			sb.Append("hiddenInput.type = \"hidden\";");
			sb.Append("hiddenInput.name = \"responseType\";");
			sb.Append("hiddenInput.value = \"POST\";");
			sb.Append("inputForm.appendChild(hiddenInput);");

			string sReturnToURL = VirtualRootPath + "/" + LoginPageName;

			sb.Append("hiddenInput = oDoc.createElement(\"input\");");
			sb.Append("hiddenInput.type = \"hidden\";");
			sb.Append("hiddenInput.name = \"callback\";");
			sb.AppendFormat("hiddenInput.value = \"{0}\";", HttpUtility.JavaScriptStringEncode(sReturnToURL));
			sb.Append("inputForm.appendChild(hiddenInput);");

			sb.Append("hiddenInput = oDoc.createElement(\"input\");");
			sb.Append("hiddenInput.type = \"hidden\";");
			sb.Append("hiddenInput.name = \"callbackParameters\";");
			sb.Append("hiddenInput.id = \"callbackParameters \";");
			sb.AppendFormat("hiddenInput.value = \"{0}\";", HttpUtility.JavaScriptStringEncode(postedValuesStr));
			sb.Append("inputForm.appendChild(hiddenInput);");

			sb.Append("var oBody = oDoc.body;");
			sb.Append("oBody.appendChild(inputForm);");
			sb.Append("$OB(inputForm).submitForm();");
			
			// Close CreateIdPForm()
			sb.Append("}");
		}

		/// <summary>
		/// Emits a CreateIdPForm() that starts an OAuth2 authorization-code request. The posted
		/// fields travel in "state" and come back on the query string, where
		/// IsPresentInFormOrIdpState and PopulateLanguageFormHiddenInputs read them.
		/// </summary>
		private void CreateMeldanixIdPForm(StringBuilder sb, string targetPage)
		{
			// For a url "u" and tenant "t" the action becomes "u/connect/authorize?idp-tenant=t".
			targetPage = targetPage + "/connect/authorize?idp-tenant="+_oauth2Config.tenant;
			
			sb.Append("function CreateIdPForm(){");

			sb.Append("var oDoc = newWindow.document;");
			sb.Append("var inputForm = oDoc.createElement(\"form\");");

			sb.Append("inputForm.setAttribute(\"id\", \"IdPForm\");");
			sb.AppendFormat("inputForm.setAttribute(\"action\", \"{0}\");", targetPage);
			sb.Append("inputForm.setAttribute(\"method\", \"post\");");
			sb.Append("var hiddenInput = null;");

			NameValueCollection requestForm = new NameValueCollection(_currentContext.Request.Form);
			string[] keys = requestForm.AllKeys;

			StringBuilder jsonFormBuilder = new StringBuilder();
			bool isNotFirst = true;
			for (int i = 0; i < keys.Length; i++) {
				string currentKey = keys[i];
				if (hashIgnoredKeysTargetPageForm.Contains(currentKey)) {
					requestForm.Remove(currentKey);
					continue;
				}

				// Each value is URL-encoded before the values are joined with commas. Despite its
				// name, isNotFirst starts true, so the first key is written without a leading '&'.
				// Fields a=1 and b="x y" give "a=1&b=x+y".
				string[] values = requestForm.GetValues(currentKey);
				for (int j = 0; j < values.Length; j++) {
					values[j] = HttpUtility.UrlEncode(values[j]);
				}
				if (isNotFirst) {
					jsonFormBuilder.AppendFormat("{0}={1}", HttpUtility.UrlEncode(currentKey), string.Join(",", values));
					isNotFirst = false;
					continue;
				}

				jsonFormBuilder.AppendFormat("&{0}={1}", HttpUtility.UrlEncode(currentKey),
						string.Join(",", values));
			}

			string postedValuesStr = jsonFormBuilder.ToString();

			sb.Append("hiddenInput = oDoc.createElement(\"input\");");
			sb.Append("hiddenInput.type = \"hidden\";");
			sb.Append("hiddenInput.name = \"response_type\";");
			sb.Append("hiddenInput.value = \"code\";");
			sb.Append("inputForm.appendChild(hiddenInput);");

			sb.Append("hiddenInput = oDoc.createElement(\"input\");");
			sb.Append("hiddenInput.type = \"hidden\";");
			sb.Append("hiddenInput.name = \"client_id\";");
			sb.Append("hiddenInput.value = \"" + HttpUtility.JavaScriptStringEncode(_oauth2Config.clientId) + "\";");
			sb.Append("inputForm.appendChild(hiddenInput);");

			sb.Append("hiddenInput = oDoc.createElement(\"input\");");
			sb.Append("hiddenInput.type = \"hidden\";");
			sb.Append("hiddenInput.name = \"scope\";");
			sb.Append("hiddenInput.value = \"openid\";");
			sb.Append("inputForm.appendChild(hiddenInput);");

			// This redirect_uri must equal the one sent in the token exchange in
			// DetermineIfReadyForAuthentication.
			string sReturnToURL = VirtualRootPath + "/" + LoginPageName;

			sb.Append("hiddenInput = oDoc.createElement(\"input\");");
			sb.Append("hiddenInput.type = \"hidden\";");
			sb.Append("hiddenInput.name = \"redirect_uri\";");
			sb.Append("hiddenInput.value = \"" + HttpUtility.JavaScriptStringEncode(sReturnToURL) + "\";");
			sb.Append("inputForm.appendChild(hiddenInput);");

			sb.Append("hiddenInput = oDoc.createElement(\"input\");");
			sb.Append("hiddenInput.type = \"hidden\";");
			sb.Append("hiddenInput.name = \"state\";");
			sb.Append("hiddenInput.id = \"state \";");
			sb.Append("hiddenInput.value = \"" + HttpUtility.JavaScriptStringEncode(postedValuesStr) + "\";");
			sb.Append("inputForm.appendChild(hiddenInput);");

			sb.Append("var oBody = oDoc.body;");
			sb.Append("oBody.appendChild(inputForm);");
			sb.Append("$OB(inputForm).submitForm();");

			// Close CreateIdPForm()
			sb.Append("}");
		}
		
		/// <summary>
		/// Emits bodyLoaded(), which checks every 100 ms until newWindow has a document that is
		/// complete and has a body, then calls TargetPageForm().
		/// </summary>
		private void CreateBodyLoadedScript(StringBuilder sb)
		{
			sb.Append("function bodyLoaded(){");
			sb.Append("if(newWindow.document){");
			sb.Append("var oDoc = newWindow.document;");
			sb.Append("if(oDoc && oDoc.readyState){");
			sb.Append("if(oDoc.readyState === \"complete\"){var oBody = oDoc.body;if(oBody){TargetPageForm();}else{window.setTimeout(bodyLoaded, 100);}}else{window.setTimeout(bodyLoaded, 100);}");
			sb.Append("}");
			sb.Append("else{window.setTimeout(bodyLoaded, 100);}");
			sb.Append("}else{window.setTimeout(bodyLoaded, 100);}}");
		}

		/// <summary>
		/// Emits windowHandler(). It shows the change-password dialog when the server asks for one
		/// and auto-login is off, or the EULA notice, or calls finishLogin(true) directly.
		/// finishLogin is declared inside windowHandler, and JavaScript hoisting lets the earlier
		/// call reach it.
		/// </summary>
		private void CreateWindowHandlingScript(AuthenticationStatus errorStatus, StringBuilder sb, string targetPage, bool addSuppressOpeningTargetCode)
		{
			sb.Append("function windowHandler(){");

			if ((errorStatus & AuthenticationStatus.ChangePassword) == AuthenticationStatus.ChangePassword && !EnableAutoLogin)
			{
				DisplayPasswordDialog(sb);
			}
			else if ((errorStatus & AuthenticationStatus.UnacceptedEula) == AuthenticationStatus.UnacceptedEula)
			{
				DisplayUnacceptedEulaMessage(sb);
			}
			else
			{
				sb.Append("finishLogin(true);");
			}

			sb.Append("function finishLogin(ret){");
			// A null result, from the password dialog for example, logs out and stops the opening.
			sb.Append("if(ret == null){");
			sb.AppendFormat("window.document.location.href = \"{0}/logout.aspx\";continueOpen=false;}}", VirtualRootPath);
			sb.Append("else{continueOpen=true;}");
			sb.Append("if(continueOpen){");

			if (addSuppressOpeningTargetCode)
			{
				sb.Append("if(!suppressOpeningTargetPage){");
			}

			if (EmbeddedTargetWindow)
			{
				sb.Append("newWindow = window;");
			}
			else
			{
				// Opens blank.aspx with features from TargetPageViewingProperties. The default
				// features give
				// "location=no,menubar=no,resizable=yes,scrollbars=no,status=no,toolbar=no,".
				sb.AppendFormat("newWindow = window.open(\"{0}/blank.aspx\", \"\", \"", VirtualRootPath);
				TargetPageViewingProperties.GetProperties(sb);
				sb.Append("\");");
			}

			sb.Append("bodyLoaded();");
			// Closes the open blocks: the optional suppress check, the continueOpen check,
			// finishLogin and windowHandler, which is four braces with the suppress check and
			// three without.
			sb.Append(addSuppressOpeningTargetCode ? "}}}}" : "}}}");

			CreateBodyLoadedScript(sb);
			CreateTargetPageForm(sb, targetPage);
		}

		private void AddHeader(HtmlHead header)
		{
			header.Title = WindowTitleWithSystemType;
		}

		/// <summary>
		/// With one image, the div uses it as a CSS background sized to the primary width and
		/// height. With a secondary image, both are placed as img elements, and the secondary one
		/// is fixed to the bottom corner, left for right-to-left layouts and right otherwise.
		/// </summary>
		private void AddBackgroundImage(HtmlGenericControl backgroundDiv)
		{
			backgroundDiv.Style.Add("position", "relative");
			backgroundDiv.Style.Add("border", "0px");
			backgroundDiv.Style.Add("display", "block");
			
			if (string.IsNullOrEmpty(UIBackground.SecondaryImage))
			{
				backgroundDiv.Style.Add("background", string.Format("url({0})", UIBackground.PrimaryImage));
				backgroundDiv.Style.Add("background-repeat", "no-repeat");
				backgroundDiv.Style.Add("width", string.Format("{0}px", UIBackground.PrimaryWidth));
				backgroundDiv.Style.Add("height", string.Format("{0}px", UIBackground.PrimaryHeight));
			}
			else
			{
				backgroundDiv.Style.Add("width", "100%");
				backgroundDiv.Style.Add("height", "100%");
				
				HtmlImage primaryImage = new HtmlImage();
				primaryImage.Style.Add("position", "absolute");
				primaryImage.Src = UIBackground.PrimaryImage;
				primaryImage.Width = UIBackground.PrimaryWidth;
				primaryImage.Height = UIBackground.PrimaryHeight;
				backgroundDiv.Controls.Add(primaryImage);

				HtmlImage secondaryImage = new HtmlImage();
				secondaryImage.Style.Add("position", "fixed");
				secondaryImage.Style.Add("bottom", "0px");

				if (Utilities.Locale.IsRTL)
				{
					secondaryImage.Style.Add("left", "0px");
				}
				else
				{
					secondaryImage.Style.Add("right", "0px");
				}

				secondaryImage.Src = UIBackground.SecondaryImage;
				secondaryImage.Width = UIBackground.SecondaryWidth;
				secondaryImage.Height = UIBackground.SecondaryHeight;
				backgroundDiv.Controls.Add(secondaryImage);			
			}
		}

		private void AddInfoDiv(HtmlGenericControl div)
		{
			div.ID = "infopanel";
			div.Attributes.Add("class", "infoFooterText");

			string infoPanelBottom = string.Format("<div>Version {0} - {1}</div>", 
				DisplayVersionNumber, OnBaseInformation.GetCopyrightInformation());
			div.Controls.Add(new LiteralControl(infoPanelBottom));
		}

		/// <summary>
		/// Places the shared exclamation image and error box in a one-row table. Their visibility
		/// and text, set by DisplayErrorMessage, carry into the render whichever runs first.
		/// </summary>
		private void AddErrorBoxDiv(HtmlGenericControl div, string errorBoxDivWidth)
		{
			div.ID = "errorbox";
			div.Attributes.Add("class", "errorbox");
			div.Style.Add("position", "absolute");
			div.Style.Add("width", errorBoxDivWidth);
			div.Style.Add("height", "250px");
			div.Style.Add("top", _errorboxDivTop);
			div.Style.Add(MeldanixWebUtility.InvertableLeft, _erroboxDivLeft);
			div.Style.Add("display", "block");

			HtmlTable table = new HtmlTable();
			table.Width = "100%";
			table.CellPadding = 2;
			table.CellSpacing = 3;
			table.Border = 0;

			HtmlTableRow tr = new HtmlTableRow();
			HtmlTableCell td = new HtmlTableCell();

			_imgExclamation.ID = "imgExclamation";
			_imgExclamation.Alt = MeldanixWebControl.Localize("STR_RC_WARNING", EscapeType.All);
			_imgExclamation.Src = HttpUtility.HtmlEncode(Page.ClientScript.GetWebResourceUrl(typeof(MeldanixControl), "Meldanix.Applications.Web.Controls.ObNotification.Exclamation_32x32.png"));
			_imgExclamation.Attributes.Add("class", "loginErrorIcon");
			td.Controls.Add(_imgExclamation);
			tr.Controls.Add(td);
			td.Dispose();

			td = new HtmlTableCell();

			td.Controls.Add(_errorBox);
			tr.Controls.Add(td);
			td.Dispose();

			table.Controls.Add(tr);
			tr.Dispose();

			div.Controls.Add(table);
			table.Dispose();

		}

		/// <summary>
		/// Builds the credential table. It has a domain row only for auto-login with a required
		/// domain, user and password rows, an institution row in _isOemITI mode, an optional
		/// language drop-down, optional client-type radios, and the login button.
		/// </summary>
		private void AddLoginPanelDiv(HtmlGenericControl div)
		{
			div.ID = "loginpanel";
			div.Attributes.Add("class", "loginpanel");
			div.Style.Add("position", "absolute");
			div.Style.Add("width", "400px");
			div.Style.Add("height", "250px");
			div.Style.Add("top", _loginDivTop);
			div.Style.Add(MeldanixWebUtility.InvertableLeft, _loginDivLeft);
			div.Style.Add("display", "block");

			HtmlTable table = new HtmlTable();
			table.Attributes.Add("role", "presentation");
			table.CellPadding = 0;
			table.CellSpacing = 0;
			table.Border = 0;

			HtmlTableRow tr = null;
			HtmlTableCell td = null;
			HtmlInputText textBox = null;
			HtmlGenericControl span = null;

			if (EnableAutoLogin && _domainRequired)
			{
				tr = new HtmlTableRow();
				td = new HtmlTableCell();
				td.Style.Add("text-align", MeldanixWebUtility.InvertableRight);
				td.ID = "domainText";
				td.Attributes.Add("title", rcDomain);
				td.InnerHtml = CreateLoginFieldIcon(LoginCtrl._domainIconClass, rcDomain, "LoginDomain_24");
				tr.Controls.Add(td);
				td.Dispose();

				td = new HtmlTableCell();
				textBox = new HtmlInputText();
				textBox.ID = "domain";
				textBox.Name = "domain";
				textBox.Attributes.Add("placeholder", rcDomain);
				textBox.Attributes.Add("class", "highlightFocus");
				textBox.Attributes.Add("aria-labelledby", "srTextDomain");
				textBox.Style.Add("text-transform", "uppercase");

				if (!string.IsNullOrEmpty(_domainName))
				{
					textBox.Value = _domainName;
				}
				else
				{
					textBox.Value = DefaultDomainName;
				}

				td.Controls.Add(textBox);

				td.Controls.Add(CreateLoginInputScreenReaderLabel(rcDomain, "srTextDomain"));

				textBox.Dispose();
				tr.Controls.Add(td);
				td.Dispose();

				table.Controls.Add(tr);
				tr.Dispose();

				table.Controls.Add(CreateSpacerRow());
			}

			tr = new HtmlTableRow();
			td = new HtmlTableCell();
			td.ID = "usernameText";
			td.Style.Add("text-align", MeldanixWebUtility.InvertableRight);
			td.Style.Add("vertical-align", "middle");

			var localizedUserString = MeldanixWebControl.Localize("STR_RC_USERNAME", EscapeType.All);
			td.InnerHtml = CreateLoginFieldIcon(LoginCtrl._userIconClass,
				localizedUserString, "LoginUser_24");

			tr.Controls.Add(td);
			td.Dispose();

			td = new HtmlTableCell();	
			table.Attributes.Add("onkeydown", "captureKey(event)");

			textBox = new HtmlInputText();
			// In _isOemITI mode the user-name box is rendered as a password field.
			if (_isOemITI)	{ textBox.Attributes["type"] = "password"; }
			textBox.ID = "username";
			textBox.Name = "username";
			textBox.Attributes.Add("aria-labelledby", "_loginErrorBox srTextUserName");
			textBox.Attributes.Add("placeholder", localizedUserString);
			textBox.Style.Add("text-transform", "uppercase");
			textBox.Attributes.Add("class", "highlightFocus");
			textBox.Value = _clearInputs ? string.Empty : DefaultUserName;

			td.Controls.Add(textBox);

			td.Controls.Add(CreateLoginInputScreenReaderLabel(localizedUserString, "srTextUserName"));

			textBox.Dispose();
			tr.Controls.Add(td);
			td.Dispose();

			table.Controls.Add(tr);
			tr.Dispose();

			table.Controls.Add(CreateSpacerRow());

			tr = new HtmlTableRow();
			td = new HtmlTableCell();
			td.ID = "passwordText";
			td.Style.Add("text-align", MeldanixWebUtility.InvertableRight);
			td.Style.Add("vertical-align", "middle");

			var localizedPasswordString = MeldanixWebControl.Localize("STR_RC_PASSWORD", EscapeType.All);
			td.InnerHtml = CreateLoginFieldIcon(LoginCtrl._passwordIconClass,
				localizedPasswordString, "LoginPassword_24");
			tr.Controls.Add(td);
			td.Dispose();

			td = new HtmlTableCell();
			table.Attributes.Add("onkeydown", "captureKey(event)");
			textBox = new HtmlInputText("password");
			textBox.ID = "password";
			textBox.Name = "password";
			textBox.Attributes.Add("placeholder", localizedPasswordString);
			textBox.Attributes.Add("aria-labelledby", "srTextPassword");
			textBox.Attributes.Add("class", "highlightFocus");
			textBox.Value = _clearInputs ? string.Empty : DefaultUserPassword;

			td.Controls.Add(textBox);

			td.Controls.Add(CreateLoginInputScreenReaderLabel(localizedPasswordString, "srTextPassword"));

			textBox.Dispose();
			tr.Controls.Add(td);
			td.Dispose();

			table.Controls.Add(tr);
			tr.Dispose();

			table.Controls.Add(CreateSpacerRow());

			if (_enableInstitution && _isOemITI)
			{
				tr = new HtmlTableRow();
				td = new HtmlTableCell();
				td.Style.Add("text-align", MeldanixWebUtility.InvertableRight);

				span = new HtmlGenericControl("span");
				span.ID = "institutionText";
				td.Controls.Add(span);

				td.InnerHtml = CreateLoginFieldIcon(LoginCtrl._institutionIconClass, rcInstitution, "LoginInstitution_24");
				span.Dispose();

				tr.Controls.Add(td);
				td.Dispose();

				td = new HtmlTableCell();
				table.Attributes.Add("onkeydown", "captureKey(event)");

				textBox = new HtmlInputText();
				textBox.ID = "institution";
				textBox.Name = "institution";
				textBox.Attributes.Add("placeholder", rcInstitution);
				textBox.Attributes.Add("class", "highlightFocus");
				textBox.Attributes.Add("aria-labelledby", "srTextInstitution");
				textBox.Style.Add("text-transform", "uppercase");
				textBox.Value = DefaultInstitution;

				td.Controls.Add(textBox);

				td.Controls.Add(CreateLoginInputScreenReaderLabel(rcInstitution, "srTextInstitution"));

				textBox.Dispose();
				tr.Controls.Add(td);
				td.Dispose();

				table.Controls.Add(tr);
				tr.Dispose();

				table.Controls.Add(CreateSpacerRow());
			}

			if (EnableLanguageDropDown) {
				tr = new HtmlTableRow();
				td = new HtmlTableCell();
				td.ID = "languageText";
				td.Style.Add("text-align", MeldanixWebUtility.InvertableRight);
				td.Style.Add("vertical-align", "middle");

				var localizedLanguageString = MeldanixWebControl.Localize("STR_RC_LANGUAGE", EscapeType.All);
				td.InnerHtml = CreateLoginFieldIcon(LoginCtrl._languageIconClass, localizedLanguageString, "LoginLanguage_24");

				tr.Controls.Add(td);
				td.Dispose();

				td = new HtmlTableCell();
				td.Attributes.Add("onkeydown", "captureKey(event)");

				HtmlSelect selectBox = new HtmlSelect();
				selectBox.ID = "languageUIParam";
				selectBox.Name = "languageUIParam";
				selectBox.Attributes.Add("aria-labelledby", "srTextLanguage");
				selectBox.Size = 1;

				// The two arrays are parallel and must stay in the same order: entry i of the
				// display names is shown for the locale code at entry i, 27 of each.
				string[] rcDisplayNames = new string[] {rcArabic, rcBosnian, rcChineseSimplified, rcChineseTraditional, rcCroatian, rcCzech, rcDanish, rcDutch, rcEnglish, rcFrench, rcGerman,
					rcGreek, rcHungarian, rcItalian, rcJapanese, rcKorean, rcNorwegian, rcPolish, rcPortuguese, rcRomanian, rcRussian, rcSerbian,rcSpanish, rcSwedish, rcThai, rcTurkish, rcVietnamese};

				string[] CLRLocaleNames = new string[] {"ar", "bs", "zh-chs", "zh-cht", "hr", "cs", "da", "nl", "en", "fr", "de", "el", "hu", "it","ja", "ko",
					"no", "pl", "pt", "ro", "ru", "sr", "es", "sv", "th", "tr", "vi"};

				for (int i = 0; i < rcDisplayNames.Length; i++)
				{
					ListItem li = new ListItem(rcDisplayNames[i], CLRLocaleNames[i]);
					selectBox.Items.Add(li);
					li = null;
				}

				td.Controls.Add(selectBox);

				td.Controls.Add(CreateLoginInputScreenReaderLabel(localizedLanguageString, "srTextLanguage"));

				selectBox.Dispose();
				tr.Controls.Add(td);
				td.Dispose();

				table.Controls.Add(tr);
				tr.Dispose();

				table.Controls.Add(CreateSpacerRow());
			}

			if (EnableClientTypeOptions)
			{
				HtmlTableRow tr1 = new HtmlTableRow();
				td = new HtmlTableCell();
				tr1.Controls.Add(td);
				td.Dispose();

				HtmlTableCell tc = new HtmlTableCell();

				HtmlGenericControl htmlActiveXLabel = new HtmlGenericControl("label");
				htmlActiveXLabel.Attributes.Add("for", "WebClientTypeActiveX");
				htmlActiveXLabel.InnerText = rcActiveX;

				HtmlInputRadioButton htmlRadioActiveX = new HtmlInputRadioButton();
				htmlRadioActiveX.ID = "WebClientTypeActiveX";
				htmlRadioActiveX.Name = "WebClientType";
				htmlRadioActiveX.Value = "activex";
				htmlRadioActiveX.Attributes.Add("class", "radio");

				HtmlGenericControl href = new HtmlGenericControl("li");
				
				HtmlGenericControl htmlHTMLLabel = new HtmlGenericControl("label");
				htmlHTMLLabel.Attributes.Add("for", "WebClientTypeHTML");
				htmlHTMLLabel.InnerText = rcHTML;
				htmlHTMLLabel.Dispose();

				HtmlInputRadioButton htmlRadioHTML = new HtmlInputRadioButton();
				htmlRadioHTML.ID = "WebClientTypeHTML";
				htmlRadioHTML.Name = "WebClientType";
				htmlRadioHTML.Value = "html";
				htmlRadioHTML.Attributes.Add("class", "radio");

				// After a post the radios follow the client type: a 64-bit browser gets HTML with
				// the row hidden, an ActiveX configuration gets ActiveX, IE gets HTML, and other
				// browsers get HTML hidden. On a first view, 32-bit IE defaults to ActiveX and
				// other browsers get HTML hidden.
				if (!string.IsNullOrEmpty(_currentContext.Request.Form["WebClientType"]))
				{
					if (Is64bitBrowser)
					{
						htmlRadioHTML.Checked = true;
						tr1.Visible = false;
					}
					else if (IsActiveX)
					{
						htmlRadioActiveX.Checked = true;
					}
					else if (IsBrowserIE)
					{
						htmlRadioHTML.Checked = true;
					}
					else
					{
						htmlRadioHTML.Checked = true;
						tr1.Visible = false;
					}
				}
				else if (IsBrowserIE && !Is64bitBrowser)
				{
					htmlRadioActiveX.Checked = true;
				}
				else
				{
					htmlRadioHTML.Checked = true;
					tr1.Visible = false;
				}

				string ulStyle = "margin:5px 0; padding:0px;";
				HtmlGenericControl ul = new HtmlGenericControl("ul");
				ul.Attributes.Add("style", ulStyle);

				string liStyle = "display:inline-block; margin-left:5px; margin-right:5px;";
				HtmlGenericControl li = new HtmlGenericControl("li");
				li.Attributes.Add("style", liStyle);
				href.Attributes.Add("style", liStyle);

				string inputStyle = "vertical-align:middle;";
				htmlRadioActiveX.Attributes.Add("style", inputStyle);
				htmlRadioHTML.Attributes.Add("style", inputStyle);

				li.Controls.Add(htmlRadioActiveX);
				li.Controls.Add(htmlActiveXLabel);

				href.Controls.Add(htmlRadioHTML);
				href.Controls.Add(htmlHTMLLabel);

				ul.Controls.Add(li);
				ul.Controls.Add(href);

				tc.Controls.Add(ul);
				tr1.Controls.Add(tc);
				table.Controls.Add(tr1);

				table.Controls.Add(CreateSpacerRow());
			}

			tr = new HtmlTableRow();

			td = new HtmlTableCell();
			tr.Controls.Add(td);
			td.Dispose();

			td = new HtmlTableCell();
			td.NoWrap = true;
			td.Style.Add("text-align", "center");
			td.Style.Add("padding-top", "20px");
			td.Controls.Add(new LiteralControl("<span id=\"SPANLoggingIn\" style=\"display:none\" >" + rcLoggingInPleaseWait + "</span>"));

			HtmlButton button = new HtmlButton();
			button.Attributes.Add("type", "button");
			button.Attributes.Add("id", "loginButton");
			// submitForm lives in the client script. The "SPANLoggingIn" span above is the waiting
			// text that this markup starts hidden.
			button.Attributes.Add("onclick", "submitForm();");
			button.Attributes.Add("class", "btn btn-primary loginButton");
			button.InnerHtml = rcLogin;
			td.Controls.Add(button);

			textBox.Dispose();
			tr.Controls.Add(td);
			td.Dispose();

			table.Controls.Add(tr);
			tr.Dispose();

			div.Controls.Add(table);
			table.Dispose();
		}

		/// <summary>
		/// Re-posts every form value except the common keys and "error" as hidden inputs.
		/// languageuiparam is also skipped while the drop-down is shown, because the drop-down
		/// supplies it. The formInput marker is itself an ignored key, so it is never echoed twice.
		/// </summary>
		private void AddPostedDataAsHiddenInputs()
		{
			HtmlInputHidden hidden = null;

			NameValueCollection formData = _currentContext.Request.Form;

			string[] keys = _currentContext.Request.Form.AllKeys;

			for (int x = 0; x < keys.Length; x++)
			{
				string key = keys[x];

				if (!hashIgnoredKeysCommonWithError.Contains(key))
				{
					if (EnableLanguageDropDown && string.Compare(key, "languageuiparam", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						continue;
					}

					string[] values = _currentContext.Request.Form.GetValues(key);

					for (int y = 0; y < values.Length; ++y)
					{
						hidden = new HtmlInputHidden();
						hidden.ID = HttpUtility.HtmlEncode(key);
						hidden.Value = values[y];
						Controls.Add(hidden);
						hidden.Dispose();
					}
				}
			}

			hidden = new HtmlInputHidden();
			hidden.ID = "formInput";
			hidden.Value = "true";
			Controls.Add(hidden);
			hidden.Dispose();
		}

		/// <summary>
		/// Returns the globals that the client script reads: paths, client type, language display,
		/// popup-blocker strings and the _isOemITI flag. It also binds Window_OnLoad to the load
		/// event and turns the popup-blocker check on for IE.
		/// </summary>
		private string AddJavaScriptGlobals()
		{
			//  Disable popup blocker check for Netscape
			if (IsBrowserIE)
			{
				PerformPopupBlockerCheck = true;
			}

			StringBuilder jsGlobalDefinitionBuilder = new StringBuilder(1500);
			jsGlobalDefinitionBuilder.AppendFormat("var _VirtualRoot=\"{0}\";var _FullStylePath=\"{1}\";", VirtualRootPath, FullStylePath);
			jsGlobalDefinitionBuilder.Append(Environment.NewLine);

			if (String.Compare(WebClientType, "html", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				jsGlobalDefinitionBuilder.AppendFormat("var _isHTMLClient=true;");
			}
			else
			{
				jsGlobalDefinitionBuilder.AppendFormat("var _isHTMLClient=false;");
			}

			// Boolean.ToString gives "True" or "False", so it is lowered to a valid JavaScript
			// literal.
			jsGlobalDefinitionBuilder.AppendFormat("var _DisplayOverrideUILanguage={0};var _LocaleUIName=\"{1}\";", EnableLanguageDropDown.ToString().ToLower(), _localeUIName);

			//The remaining variables stored as JS variables are used by the PopUpBlocker
			jsGlobalDefinitionBuilder.AppendFormat("var _performPopupBlockerCheck={0};", PerformPopupBlockerCheck ? "true" : "false");
			jsGlobalDefinitionBuilder.AppendFormat("var _strRcUnblockConfirmation=\"{0}\";", rcUnblockConfirmation);
			jsGlobalDefinitionBuilder.AppendFormat("var _strRcFailToUnblock=\"{0}\";", rcFailToUnblock);
			jsGlobalDefinitionBuilder.AppendFormat("var _strRcPopupBlocker=\"{0}\";", rcPopupBlocker);
			jsGlobalDefinitionBuilder.AppendFormat("var _strRcInvalidUserNameAndPassword=\"{0}\";", rcInvalidUserNameAndPassword);
			jsGlobalDefinitionBuilder.AppendFormat("var _strRcInvalidUserNameAndPasswordAndDomain=\"{0}\";", rcInvalidUserNameAndPasswordAndDomain);
			jsGlobalDefinitionBuilder.AppendFormat("var _strRcFailedLoadPopBlocker=\"{0}\";", rcFailedToLoadPopUpBlocker);
			jsGlobalDefinitionBuilder.AppendFormat("var _itiOEM={0};", _isOemITI ? "true" : "false");
			jsGlobalDefinitionBuilder.Append("$OB(window).addEvent(\"load\", function(){Window_OnLoad();});");

			return jsGlobalDefinitionBuilder.ToString();
		}

		private string CreateLoginFieldIcon(string iconClasses, string titleText, string iconName)
		{	
			// The resource name is the Login.Images namespace plus IconLocationPathSuffix, then
			// the icon name and ".png". The returned src adds a further ".png" to the resource
			// URL.
			string imgPath = string.Format("Meldanix.Controls.Web.Login.Images{0}.", this.IconLocationPathSuffix);
			imgPath += iconName + ".png";

			var resourcePath = Page.ClientScript.GetWebResourceUrl(typeof(LoginCtrl), imgPath);

			return string.Format("<img class=\"{0}\" title=\"{1}\"  alt=\"{1}\" title=\"{1}\" src=\"{2}.png\" />", iconClasses, titleText, resourcePath);
		}

		/// <summary>
		/// "lat" is in the common ignored set, so each page carries only the ticket emitted here.
		/// </summary>
		private void CreateLatHiddenInput(string latInputValue)
		{
			var ticket = new HtmlInputHidden();
			ticket.ID = "lat";
			ticket.Value = latInputValue;
			Controls.Add(ticket);
			ticket.Dispose();
		}

		/// <summary>
		/// The label is visually hidden by the sr-only class. Its id is the target of the matching
		/// input's aria-labelledby.
		/// </summary>
		private HtmlGenericControl CreateLoginInputScreenReaderLabel(string text, string id)
		{
			var label = new HtmlGenericControl("LABEL");
			label.InnerText = text;
			label.Attributes.Add("id", id);
			label.Attributes.Add("class", "sr-only");
			return label;
		}

		private void CreateLoginUI()
		{
			// Inputs are cleared for Production, Unknown and Backup systems. For Dealer, Pilot,
			// Demo and Test, _clearInputs keeps its earlier value, so the default credentials can
			// appear when the error box is hidden.
			if (!(_login.SystemType != DataSourceProperties.SystemTypes.Production && _login.SystemType != DataSourceProperties.SystemTypes.Unknown) || _login.SystemType == DataSourceProperties.SystemTypes.Backup)
			{
				_clearInputs = true;
			}

			embeddedResourceManager.Scripts.Include<LoginCtrl>("LoginCtrl", "Meldanix.Controls.Web.Login.LoginCtrl.js");
			AddPostedDataAsHiddenInputs();

			HtmlHead loginHead = Page.Header;
			AddHeader(loginHead);

			embeddedResourceManager.Scripts.IncludeInnerText(AddJavaScriptGlobals());

			HtmlGenericControl backgroundDiv = new HtmlGenericControl("div");
			AddBackgroundImage(backgroundDiv);
			Controls.Add(backgroundDiv);

			HtmlGenericControl div = new HtmlGenericControl("div");
			AddErrorBoxDiv(div, _erroboxDivWidth);
			backgroundDiv.Controls.Add(div);

			InsertPinnedSiteMetaTags();

			div = new HtmlGenericControl("div");
			AddLoginPanelDiv(div);
			backgroundDiv.Controls.Add(div);

			div = new HtmlGenericControl("div");
			AddInfoDiv(div);
			backgroundDiv.Controls.Add(div);
		}

		/// <summary>
		/// Shown when SessionTimeoutLoginScreen is set. It adds the session-ended suffix to the
		/// title and puts SessionTimeoutMessage into the page as raw HTML, with no login form.
		/// </summary>
		private void CreateLoginTimeoutScreen()
		{
			embeddedResourceManager.Scripts.Include<LoginCtrl>("LoginCtrl", "Meldanix.Controls.Web.Login.LoginCtrl.js");

			HtmlHead loginHead = Page.Header;
			AddHeader(loginHead);

			// Change the title of the window
			loginHead.Title = string.Format("{0} {1}", WindowTitle, MeldanixWebControl.Localize("STR_RC_SESSIONENDEDTITLE"));

			HtmlGenericControl backgroundDiv = new HtmlGenericControl("div");
			AddBackgroundImage(backgroundDiv);
			Controls.Add(backgroundDiv);

			HtmlGenericControl div = new HtmlGenericControl("div");
			div.Style.Add("position", "absolute");
			div.Style.Add("width", "475px");
			div.Style.Add("height", "100px");
			div.Style.Add("top", _errorboxDivTop);
			div.Style.Add("left", _erroboxDivLeft);
			div.Style.Add(MeldanixWebUtility.InvertableLeft, _erroboxDivLeft);
			div.InnerHtml = this.SessionTimeoutMessage;
			backgroundDiv.Controls.Add(div);

			div = new HtmlGenericControl("div");
			AddInfoDiv(div);
			backgroundDiv.Controls.Add(div);
		}

		/// <summary>
		/// Used for errors that stop the login. Posted data is kept as hidden inputs and the error
		/// box is widened to 500px, with no credential panel.
		/// </summary>
		private void CreateNonInteractiveUI()
		{
			AddPostedDataAsHiddenInputs();

			HtmlHead loginHead = Page.Header;
			AddHeader(loginHead);

			HtmlGenericControl backgroundDiv = new HtmlGenericControl("div");
			AddBackgroundImage(backgroundDiv);
			Controls.Add(backgroundDiv);

			// Increase width of error box
			string noninteractiveErroboxDivWidth = "500px";
			HtmlGenericControl div = new HtmlGenericControl("div");
			AddErrorBoxDiv(div, noninteractiveErroboxDivWidth);
			backgroundDiv.Controls.Add(div);

			InsertPinnedSiteMetaTags();

			div = new HtmlGenericControl("div");
			AddInfoDiv(div);
			backgroundDiv.Controls.Add(div);
		}

		private void CreateIdPServerForm()
		{
			// The IdP form must load in this window, so the embedded flag is set before the script
			// is built.
			EmbeddedTargetWindow = true;

			StringBuilder sb = new StringBuilder();

			sb.Append("<script type=\"text/javascript\">");
			sb.Append("var newWindow = window;");

			// Both form builders emit a function named CreateIdPForm, so one load handler calls
			// whichever was written.
			if (!string.IsNullOrEmpty(_oauth2Config.url))
			{
				CreateMeldanixIdPForm(sb, _idpUrl);
			}
			else
			{
				CreateIdPForm(sb, _idpUrl);
			}
			
			sb.Append("$OB(window).addEvent(\"load\", function(){CreateIdPForm();});");
			
			sb.Append("</script>");

			Controls.Add(new LiteralControl(sb.ToString()));
		}

		/// <summary>
		/// Parsed from "url;tenant;clientId;secret". Fewer than four parts throws
		/// IndexOutOfRangeException, and extra parts are ignored.
		/// </summary>
		protected struct OAuth2Configuration
		{
			public string url;
			public string tenant;
			public string clientId;
			public string secret;
			public OAuth2Configuration(string oauth2ConfigString)
			{
				var oauth2ConfigStrings = oauth2ConfigString.Split(';');
				url = oauth2ConfigStrings[0];
				tenant = oauth2ConfigStrings[1];
				clientId = oauth2ConfigStrings[2];
				secret = oauth2ConfigStrings[3];
			}
		}
		
		private void SetSystemType(Meldanix.Applications.Web.DataSourceProperties.SystemTypes systemType)
		{
			#region
			// Any value not in the switch falls to the unknown string. The enum value and its
			// localized name are both stored in session.
			string systemTypeString = MeldanixWebControl.Localize("STR_RC_UNKNOWN", EscapeType.All);

			switch (systemType)
			{
				case Meldanix.Applications.Web.DataSourceProperties.SystemTypes.Unknown:
					systemTypeString = MeldanixWebControl.Localize("STR_RC_UNKNOWN", EscapeType.All);
					break;
				case Meldanix.Applications.Web.DataSourceProperties.SystemTypes.Production:
					systemTypeString = MeldanixWebControl.Localize("STR_RC_PRODUCTIONSYSTEM", EscapeType.All);
					break;
				case Meldanix.Applications.Web.DataSourceProperties.SystemTypes.Dealer:
					systemTypeString = MeldanixWebControl.Localize("STR_RC_DEALERSYSTEM", EscapeType.All);
					break;
				case Meldanix.Applications.Web.DataSourceProperties.SystemTypes.Pilot:
					systemTypeString = MeldanixWebControl.Localize("STR_RC_PILOTSYSTEM", EscapeType.All);
					break;
				case Meldanix.Applications.Web.DataSourceProperties.SystemTypes.Backup:
					systemTypeString = MeldanixWebControl.Localize("STR_RC_BACKUPSYSTEM", EscapeType.All);
					break;
				case Meldanix.Applications.Web.DataSourceProperties.SystemTypes.Demo:
					systemTypeString = MeldanixWebControl.Localize("STR_RC_DEMOSYSTEM", EscapeType.All);
					break;
				case Meldanix.Applications.Web.DataSourceProperties.SystemTypes.Test:
					systemTypeString = MeldanixWebControl.Localize("STR_RC_TESTSYSTEM", EscapeType.All);
					break;
				default:
					systemTypeString = MeldanixWebControl.Localize("STR_RC_UNKNOWN", EscapeType.All);
					break;
			}
			#endregion

			_httpSessionState["SystemType"] = systemType;
			_httpSessionState["SystemTypeName"] = systemTypeString;
		}

		/// <summary>
		/// DialogManager passes the dialog result to finishLogin, so a null result logs the user
		/// out.
		/// </summary>
		private void DisplayPasswordDialog(StringBuilder sb)
		{
			// moved inside function since the form seems to wait for popupBlocker to advance.
			sb.Append("if(continueOpen){");

			sb.Append("var options = {");
			sb.AppendFormat("url: \"{0}/Login.ashx?action=displaycpd\",", VirtualRootPath);
			sb.Append("width: \"300px\",");
			sb.Append("height: \"350px\",");
			sb.Append("dialogBackgroundColor: \"white\"");
			sb.Append("};");
			sb.Append("DialogManager.show(options).then(finishLogin);");

			sb.Append("}");
			// End of 'moved inside function'
		}

		private void DisplayUnacceptedEulaMessage(StringBuilder sb)
		{
			// After the notice closes, the login continues as accepted.
			sb.AppendFormat("$OB.notification.alert(\"{0}\").then(function(){{finishLogin(true);}});", MeldanixWebControl.Localize("STR_RC_EULATHIRTYDAYSREMAINING", EscapeType.CSharpStringOctal));
		}

		private void DisplayEmergencyOverride(StringBuilder sb)
		{
			sb.Append("if(continueOpen){");
			// The doubled backslashes put the characters \r\n into the JavaScript string, which
			// the browser reads as line breaks between the three messages.
			string alertMessage = string.Format("{0}\\r\\n\\r\\n{1}\\r\\n\\r\\n{2}", MeldanixWebControl.Localize("STR_RC_EXCEEDEDLICENSES", EscapeType.CSharpStringOctal), MeldanixWebControl.Localize("STR_RC_CONCURRENTCLIENT", EscapeType.CSharpStringOctal), MeldanixWebControl.Localize("STR_RC_TEMPORARYLICENSEGRANTED", EscapeType.CSharpStringOctal));
			sb.AppendFormat("DisplayLicenseUsageOverride(\"{0}\");", alertMessage);
			sb.Append("}");
		}

		/// <summary>
		/// Runs in OnInit, before CreateChildControls localizes its strings. The format culture is
		/// the first supported entry of the comma-separated languageParam. The UI culture comes
		/// from languageUIParam, then the session, then the format culture.
		/// </summary>
		private void SetCultureInfo() {
			string languageParam = MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "languageParam");
			if (!string.IsNullOrEmpty(languageParam)) {
				string[] languages = languageParam.Split(',');
				_localeName = Utilities.Locale.ReturnSupportedCultureCode(languages);
			}

			string languageUIParam = MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "languageUIParam");
			if (!string.IsNullOrEmpty(languageUIParam)) {
				string[] uiLanguages = languageUIParam.Split(',');
				_localeUIName = Utilities.Locale.ReturnSupportedCultureCode(uiLanguages);
			}
			else if (_httpSessionState["UsersUICultureCode"] != null) {
				_localeUIName = _httpSessionState["UsersUICultureCode"] as string;
			}
			else {
				_localeUIName = _localeName;
			}

			_httpSessionState["UsersCultureCode"] = _localeName;
			_httpSessionState["UsersUICultureCode"] = _localeUIName;

			// The font stylesheet chosen for an earlier culture is dropped, so it can be chosen
			// again for the new one.
			_httpSessionState.Remove("__fontCss");
			Utilities.Locale.SetCurrentThreadsCulture(_localeName, _localeUIName);
		}

		private void TranslateStrings()
		{
			rcDomain = MeldanixWebControl.Localize("STR_RC_DOMAIN", EscapeType.All);
			rcLogin = MeldanixWebControl.Localize("STR_RC_LOGIN", EscapeType.All);
			rcPassword = MeldanixWebControl.Localize("STR_RC_PASSWORD", EscapeType.All);
			rcUsername = MeldanixWebControl.Localize("STR_RC_USERNAMETBL", EscapeType.All);
			rcInstitution = MeldanixWebControl.Localize("STR_RC_INSTITUTION", EscapeType.All);
			rcITIInstitution = MeldanixWebControl.Localize("STR_RC_INSTITUTION");
			rcPopupBlocker = MeldanixWebControl.Localize("STR_RC_POPUPBLOCKER", EscapeType.CSharpStringOctal);
			rcUnblockConfirmation = MeldanixWebControl.Localize("STR_RC_UNBLOCKCONFIRMATION", EscapeType.CSharpStringOctal);
			rcFailToUnblock = MeldanixWebControl.Localize("STR_RC_FAILTOUNBLOCK", EscapeType.CSharpStringOctal);
			rcInvalidUserNameAndPassword = MeldanixWebControl.Localize("STR_RC_INVALIDUSERNAMEANDPASSWORD", EscapeType.CSharpStringOctal);
			rcInvalidUserNameAndPasswordAndDomain = MeldanixWebControl.Localize("STR_RC_INVALIDUSERNAMEANDPASSWORDANDDOMAIN", EscapeType.CSharpStringOctal);
			rcLoggingInPleaseWait = MeldanixWebControl.Localize("STR_RC_LOGGINGINPLEASEWAIT");
			rcFailedToLoadPopUpBlocker = MeldanixWebControl.Localize("STR_RC_FAILEDTOLOADPOPUPBLOCKER", EscapeType.CSharpStringOctal);
			rcActiveX = MeldanixWebControl.Localize("STR_RC_ACTIVEX", EscapeType.All);
			rcHTML = MeldanixWebControl.Localize("STR_RC_WVC_HTML", EscapeType.All);
			rcLanguage = MeldanixWebControl.Localize("STR_RC_LANGUAGE");
		}

		private static void TranslateLanguageStrings()
		{
			// Each name is looked up in its own culture with user overrides off, so Arabic is
			// written in Arabic and so on.
			rcArabic = Strings.GetString("STR_RC_ARABIC", new System.Globalization.CultureInfo("ar", false), EscapeType.All);
			rcCroatian = Strings.GetString("STR_RC_CROATIAN", new System.Globalization.CultureInfo("hr", false), EscapeType.All);
			rcCzech = Strings.GetString("STR_RC_CZECH", new System.Globalization.CultureInfo("cs", false), EscapeType.All);
			rcDanish = Strings.GetString("STR_RC_DANISH", new System.Globalization.CultureInfo("da", false), EscapeType.All);
			rcGerman = Strings.GetString("STR_RC_GERMAN", new System.Globalization.CultureInfo("de", false), EscapeType.All);
			rcEnglish = Strings.GetString("STR_RC_ENGLISH", new System.Globalization.CultureInfo("en", false), EscapeType.All);
			rcSpanish = Strings.GetString("STR_RC_SPANISH", new System.Globalization.CultureInfo("es", false), EscapeType.All);
			rcFrench = Strings.GetString("STR_RC_FRENCH", new System.Globalization.CultureInfo("fr", false), EscapeType.All);
			rcItalian = Strings.GetString("STR_RC_ITALIAN", new System.Globalization.CultureInfo("it", false), EscapeType.All);
			rcJapanese = Strings.GetString("STR_RC_JAPANESE", new System.Globalization.CultureInfo("ja", false), EscapeType.All);
			rcDutch = Strings.GetString("STR_RC_DUTCH", new System.Globalization.CultureInfo("nl", false), EscapeType.All);
			rcNorwegian = Strings.GetString("STR_RC_NORWEGIAN", new System.Globalization.CultureInfo("nn", false), EscapeType.All);
			rcPortuguese = Strings.GetString("STR_RC_PORTUGUESE", new System.Globalization.CultureInfo("pt", false), EscapeType.All);
			rcPolish = Strings.GetString("STR_RC_POLISH", new System.Globalization.CultureInfo("pl", false), EscapeType.All);
			rcSwedish = Strings.GetString("STR_RC_SWEDISH", new System.Globalization.CultureInfo("sv", false), EscapeType.All);
			rcThai = Strings.GetString("STR_RC_THAI", new System.Globalization.CultureInfo("th", false), EscapeType.All);
			rcChineseSimplified = Strings.GetString("STR_RC_CHINESESIMPLIFIED", new System.Globalization.CultureInfo("zh-chs", false), EscapeType.All);
			rcChineseTraditional = Strings.GetString("STR_RC_CHINESETRADITIONAL", new System.Globalization.CultureInfo("zh-cht", false), EscapeType.All);
			rcKorean = Strings.GetString("STR_RC_KOREAN", new System.Globalization.CultureInfo("ko", false), EscapeType.All);
			rcRomanian = Strings.GetString("STR_RC_ROMANIAN", new System.Globalization.CultureInfo("ro", false), EscapeType.All);
			rcRussian = Strings.GetString("STR_RC_RUSSIAN", new System.Globalization.CultureInfo("ru", false), EscapeType.All);
			rcGreek = Strings.GetString("STR_RC_GREEK", new System.Globalization.CultureInfo("el", false), EscapeType.All);
			rcTurkish = Strings.GetString("STR_RC_TURKISH", new System.Globalization.CultureInfo("tr", false), EscapeType.All);
			rcVietnamese = Strings.GetString("STR_RC_VIETNAMESE", new System.Globalization.CultureInfo("vi", false), EscapeType.All);
			rcHungarian = Strings.GetString("STR_RC_HUNGARIAN", new System.Globalization.CultureInfo("hu", false), EscapeType.All);
			rcSerbian = Strings.GetString("STR_RC_SERBIAN", new System.Globalization.CultureInfo("sr", false), EscapeType.All);
			rcBosnian = Strings.GetString("STR_RC_BOSNIAN", new System.Globalization.CultureInfo("bs", false), EscapeType.All);
		}

		/// <summary>
		/// Raised from OpenTargetModule after an accepted login, before the opener script is added.
		/// </summary>
		private void OnPostLoginEvent()
		{
			if (this.PostLogin != null)
			{
				this.PostLogin(this, new EventArgs());
			}
		}

		private bool LargeImageOnDisk()
		{
			// The existence check is cached in application state, shared by every request, so the
			// file is checked once per application lifetime.
			if (_currentContext.Application["BackGroundLargeOnDisk"] == null)
			{
				_currentContext.Application["BackGroundLargeOnDisk"] =
					Utilities.FileAccess.ServerFileExists(string.Format("{0}/Background_large.jpg", FullStylePath));
			}

			return Convert.ToBoolean(_currentContext.Application["BackGroundLargeOnDisk"]);
		}

		/// <summary>
		/// Same application-wide cache for the skew-stripes image.
		/// </summary>
		private bool SkewImageOnDisk()
		{
			if (_currentContext.Application["SkewImageOnDisk"] == null)
			{
				_currentContext.Application["SkewImageOnDisk"] =
					Utilities.FileAccess.ServerFileExists(string.Format("{0}/skew_stripes.png", FullStylePath));
			}

			return Convert.ToBoolean(_currentContext.Application["SkewImageOnDisk"]);
		}

		private void EnsureAppGuidIsPresent()
		{
			bool appGuidIsPresent = false;

			// The cookie name is compared without case. When no AppGuid cookie exists, the script
			// that sets it is added.
			for (int i = 0; i < _currentContext.Request.Cookies.Keys.Count; i++)
			{
				if (String.Compare(_currentContext.Request.Cookies.Keys[i], "AppGuid", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					appGuidIsPresent = true;
					break;
				}
			}

			if (!appGuidIsPresent)
			{
				Controls.Add(new LiteralControl(Utilities.SessionManager.CookieGuidScript));
			}
		}

		private HtmlTableRow CreateSpacerRow()
		{
			// A 5px row spanning both columns, used between input rows.
			var tr = new HtmlTableRow();
			var td = new HtmlTableCell();
			td.ColSpan = 2;
			td.Height = "5";
			tr.Controls.Add(td);
			td.Dispose();
			return tr;
		}

		/// <summary>
		/// Holds the window.open feature switches for the target window. By default only resizing
		/// is allowed.
		/// </summary>
		public class ViewingProperties
		{
			private bool location = false;
			private bool menuBar = false;
			private bool resizable = true;
			private bool scrollBar = false;
			private bool status = false;
			private bool toolbar = false;

			public bool Location
			{
				get { return location; }
				set { location = value; }
			}

			public bool MenuBar
			{
				get { return menuBar; }
				set { menuBar = value; }
			}

			public bool Resizable
			{
				get { return resizable; }
				set { resizable = value; }
			}

			public bool ScrollBar
			{
				get { return scrollBar; }
				set { scrollBar = value; }
			}

			public bool Status
			{
				get { return status; }
				set { status = value; }
			}

			public bool Toolbar
			{
				get { return toolbar; }
				set { toolbar = value; }
			}

			/// <summary>
			/// Each switch adds "name=yes," or "name=no," and the list keeps its trailing comma.
			/// </summary>
			public void GetProperties(StringBuilder propertyStringBuilder)
			{
				if (this.Location)
					propertyStringBuilder.Append("location=yes,");
				else
					propertyStringBuilder.Append("location=no,");
				if (this.MenuBar)
					propertyStringBuilder.Append("menubar=yes,");
				else
					propertyStringBuilder.Append("menubar=no,");
				if (this.Resizable)
					propertyStringBuilder.Append("resizable=yes,");
				else
					propertyStringBuilder.Append("resizable=no,");
				if (this.ScrollBar)
					propertyStringBuilder.Append("scrollbars=yes,");
				else
					propertyStringBuilder.Append("scrollbars=no,");
				if (this.Status)
					propertyStringBuilder.Append("status=yes,");
				else
					propertyStringBuilder.Append("status=no,");
				if (this.Toolbar)
					propertyStringBuilder.Append("toolbar=yes,");
				else
					propertyStringBuilder.Append("toolbar=no,");
			}
		}

		/// <summary>
		/// A value type, so reading UIBackground returns a copy, and changes must be stored back
		/// through the setter.
		/// </summary>
		public struct BackgroundImage
		{
			private string primaryImageName;
			private int primaryWidth;
			private int primaryHeight;

			public string PrimaryImage
			{
				get { return primaryImageName; }
				set { primaryImageName = value; }
			}

			public int PrimaryWidth
			{
				get { return primaryWidth; }
				set { primaryWidth = value; }
			}

			public int PrimaryHeight
			{
				get { return primaryHeight; }
				set { primaryHeight = value; }
			}

			private string secondaryImageName;
			private int secondaryWidth;
			private int secondaryHeight;

			public string SecondaryImage
			{
				get { return secondaryImageName; }
				set { secondaryImageName = value; }
			}

			public int SecondaryWidth
			{
				get { return secondaryWidth; }
				set { secondaryWidth = value; }
			}

			public int SecondaryHeight
			{
				get { return secondaryHeight; }
				set { secondaryHeight = value; }
			}
		}

		#region Properties

		public event EventHandler PostLogin;

		/// <summary>
		/// Determines if the current browser and version on the clients machine can display agent.
		/// NOTE:  Should be overridden by an OEM specific Login control.
		/// </summary>
		/// <returns>True if browser is supported</returns>
		public abstract bool IsBrowserSupported();

		/// <summary>
		/// Should be overridden by an OEM specific Login control.
		/// This function should call CreateNonInteractiveUI
		/// </summary>
		protected abstract void DisplayIncompatibleBrowserMessage();

		private bool _isOemITI
		{
			// Convert.ToBoolean returns false when the userCodes application value is null. The
			// mode also requires institutions to be enabled.
			get { return Convert.ToBoolean(_currentContext.Application["userCodes"]) && _enableInstitution; }
		}

		private bool EnableLanguageDropDown
		{
			get
			{
				if (!_enableLanguageDropDown.HasValue)
				{
					// Cached on first read. It is true only when OverrideUILanguage is on and
					// DefaultUILocale is "default", ignoring case.
					_enableLanguageDropDown = OverrideUILocale && string.Compare(DefaultUILocale, "default", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
				}
				return _enableLanguageDropDown.Value;
			}
		}

		/// <summary>
		/// Virtual so a subclass can set a real minimum in place of the 999.0.0 defaults.
		/// </summary>
		protected virtual BrowserVersion MinEdgeVersion
		{
			get { return _minVersionEdge; }
		}

		protected virtual BrowserVersion MinChromeVersion
		{
			get { return _minVersionChrome; }
		}

		protected virtual BrowserVersion MinFirefoxVersion
		{
			get { return _minVersionFirefox; }
		}

		protected virtual BrowserVersion MinSafariVersion
		{
			get { return _minVersionSafari; }
		}

		protected bool RestrictDocumentQueries
		{
			set { _restrictDocumentQueries = value; }
		}

		/// <summary>
		/// Gets the value of the authenticated user name. 
		/// Returns null if not yet authenticated.
		/// </summary>
		public string AuthenticatedUserName {
			get { return _userName; }
		}

		public string FullStylePath
		{
			get
			{
				if (_fullStylePath == null)
				{
					// For a root of "/app" and a theme of "blue", this gives "/app/styles/blue".
					_fullStylePath = VirtualRootPath + "/styles/" + ThemeFolderName;
				}

				return _fullStylePath;
			}
		}

		public bool EnableClientTypeOptions
		{
			get
			{
				if (!_enableClientTypeOptions.HasValue)
				{
					// Set to true when the normalized WebClientType is "selectable". A setter call
					// can override the value.
					if (String.Compare(WebClientType, "selectable", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						_enableClientTypeOptions = true;
					}
					else
					{
						_enableClientTypeOptions = false;
					}
				}

				return Convert.ToBoolean(_enableClientTypeOptions);
			}
			set { _enableClientTypeOptions = value; }
		}

		public bool EnableCoreQueryAPILicense
		{
			set { _enableCoreQueryAPILicense = value; }
		}

		public string VirtualRootPath
		{
			get
			{
				if (_virtualRootPath == null)
				{
					string virtualRoot = WebConfigurationManager.AppSettings.Get("dmsVirtualRoot");

					// The placeholder text counts as unconfigured. The page writes a message to
					// the response and throws.
					if (virtualRoot != null && !virtualRoot.Contains("[WEB SERVER]/[VIRTUAL ROOT]"))
					{
						_virtualRootPath = virtualRoot;
					}
					else
					{
						_currentContext.Response.Write("A configuration error has occurred. Please verify system configuration.");
						throw (new Exception("VirtualRootPath required property is not configured."));
					}
				}

				return _virtualRootPath;
			}
			set
			{
				// Removes one trailing slash, so "/app/" becomes "/app". The value must be
				// non-empty.
				if (value[value.Length - 1] == '/')
				{
					_virtualRootPath = value.Substring(0, value.Length - 1);
				}
				else
				{
					_virtualRootPath = value;
				}
			}
		}

		public string TargetPage
		{
			get
			{
				if (_targetPage == null)
				{
					if (WebConfigurationManager.AppSettings.Get("targetpage") != null)
					{
						_targetPage = WebConfigurationManager.AppSettings.Get("targetpage");
					}
					else
					{
						throw new Exception("Required property TargetPage is not configured.");
					}

					// Stored through the setter so that it is JavaScript-string-encoded, because
					// the URL is placed in script string literals.
					TargetPage = _targetPage;			
				}

				return _targetPage;
			}
			set
			{
				_targetPage = HttpUtility.JavaScriptStringEncode(value);
			}
		}

		public ViewingProperties TargetPageViewingProperties
		{
			get { return _targetPageViewingProperties; }
			set { _targetPageViewingProperties = value; }
		}

		public string LoginPageName
		{
			get 
			{
				if (_loginPageName == null)
				{
					if (!string.IsNullOrEmpty(WebConfigurationManager.AppSettings.Get("LoginPage")))
					{
						_loginPageName = WebConfigurationManager.AppSettings.Get("LoginPage");
					}
					else
					{
						throw new Exception("Required property LoginPage is not configured.");
					}
				}

				return _loginPageName;

			}
			set 
			{ 
				_loginPageName = value; 
			}
		}

		public bool StoreLoginPageUrl
		{
			get
			{
				return _storeLoginPageUrl;
			}
			set
			{
				_storeLoginPageUrl = value;
			}
		}

		public string DataSourceName
		{
			get
			{
				// GetPostedValues may replace it with a "datasource" request value before it is
				// first read.
				if (_dataSourceName == null)
				{
					if (WebConfigurationManager.AppSettings.Get("dmsDataSource") != null)
					{
						_dataSourceName = WebConfigurationManager.AppSettings.Get("dmsDataSource");
					}
					else
					{
						throw new Exception("Required property DataSourceName is not configured.");
					}
				}

				return _dataSourceName;
			}
			set { _dataSourceName = value; }
		}

		public string SessionIdIdentifier
		{
			get
			{
				// The session key under which the session id is kept. An empty value falls back to
				// "sessionID".
				if (string.IsNullOrEmpty(_sessionIdIdentifier))
				{
					_sessionIdIdentifier = "sessionID";
				}

				return _sessionIdIdentifier;
			}
			set { _sessionIdIdentifier = value; }
		}

		public string OEMName
		{
			get
			{
				if (_oemName == null)
				{
					if (WebConfigurationManager.AppSettings.Get("dmsOEMName") != null)
					{
						_oemName = WebConfigurationManager.AppSettings.Get("dmsOEMName");
					}
					else
					{
						// An empty OEM name leads WindowTitle to its two-part form.
						_oemName = string.Empty;
					}
				}

				return _oemName;
			}
			set { _oemName = value; }
		}

		public string OEMProductName
		{
			get
			{
				if (_oemProductName == null)
				{
					if (WebConfigurationManager.AppSettings.Get("dmsOEMProductName") != null)
					{
						_oemProductName = WebConfigurationManager.AppSettings.Get("dmsOEMProductName");
					}
				}
				return _oemProductName;
			}
			set { _oemProductName = value; }
		}

		public string UserName
		{
			set { _userName = value; }
		}

		public string UserPassword
		{
			set { _userPassword = value; }
		}

		private string DefaultUserName
		{
			get
			{
				// A missing default stays null and is read from config again on each access.
				if (_defaultUserName == null)
				{
					if (WebConfigurationManager.AppSettings.Get("default_username") != null)
					{
						_defaultUserName = WebConfigurationManager.AppSettings.Get("default_username");
					}
				}
				return _defaultUserName;
			}
		}

		private string DefaultUserPassword
		{
			get
			{
				if (_defaultUserPassword == null)
				{
					if (WebConfigurationManager.AppSettings.Get("default_password") != null)
					{
						_defaultUserPassword = WebConfigurationManager.AppSettings.Get("default_password");
					}
				}
				return _defaultUserPassword;
			}
		}

		public string DefaultInstitution
		{
			private get
			{
				if (_defaultInstitution == null)
				{
					if (WebConfigurationManager.AppSettings.Get("default_institution") != null)
					{
						_defaultInstitution = WebConfigurationManager.AppSettings.Get("default_institution");
					}
				}
				return _defaultInstitution;
			}
			set
			{
				_defaultInstitution = value;
			}
		}

		public string DefaultDomainName
		{
			private get
			{
				if (_defaultDomainName == null)
				{
					if (WebConfigurationManager.AppSettings.Get("default_domainname") != null)
					{
						_defaultDomainName = WebConfigurationManager.AppSettings.Get("default_domainname");
					}
				}
				return _defaultDomainName;
			}
			set
			{
				_defaultDomainName = value;
			}
		}

		public bool EnableAutoLogin
		{
			get
			{
				if(!_enableAutoLogin.HasValue)
				{
					// Cached on first read. A bypassed UI that already holds both a user name and
					// a password turns auto-login off, so the cached value depends on whether
					// GetPostedValues has run yet.
					if (WebConfigurationManager.AppSettings.Get("EnableAutoLogin") == null ||
						(_bypassUI && !(string.IsNullOrEmpty(_userName) || string.IsNullOrEmpty(_userPassword))))
					{
						_enableAutoLogin = false;
					}
					else
					{
						_enableAutoLogin = Convert.ToBoolean(WebConfigurationManager.AppSettings.Get("EnableAutoLogin"));
					}
				}

				return Convert.ToBoolean(_enableAutoLogin);
			}
			set { _enableAutoLogin = value; }
		}

		private bool ForceSSO
		{
			get
			{
				if (!_forceSSO.HasValue)
				{
					if (WebConfigurationManager.AppSettings.Get("forceSSOAutoLoginOverDomain") != null)
					{
						_forceSSO = Convert.ToBoolean(WebConfigurationManager.AppSettings.Get("forceSSOAutoLoginOverDomain"));
					}
					else
					{
						_forceSSO = false;
					}
				}

				return Convert.ToBoolean(_forceSSO);
			}
			set { _forceSSO = value; }
		}

		private bool ShouldRedirectToIdP
		{
			get
			{
				// Redirects only when the request holds no IdP token or code, no "cat", no session
				// id, and not both launch and iss. A request with launch but no iss is still
				// redirected.
				bool noSAMLLoaded = string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "obidptok")) && string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "code"));
				bool noAccessToken = string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "cat"));
				bool noSessionId = string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "sessionid"));
				bool noLaunchParams = string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "launch")) || string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "iss"));


				return (noSAMLLoaded && noAccessToken && noSessionId && noLaunchParams);
			}
		}

		public bool PreserveIdPSession
		{
			get
			{
				if (!_preserveIdPSession.HasValue)
				{
					if (!string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "preserveIdPSession")))
					{
						_preserveIdPSession = Convert.ToBoolean(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "preserveIdPSession"));
					}
					else
					{
						_preserveIdPSession = false;
					}
				}

				return _preserveIdPSession.Value;
			}
		}

		public bool IgnoreSessionOverride
		{
			set { _ignoreSessionOverride = value; }
		}

		public bool BypassUI
		{
			set { _bypassUI = value; }
		}

		public string WebClientType
		{
			get
			{
				if (_webClientType == null)
				{
					// The getter sends the config value through the setter, which corrects it for
					// the browser.
					if (string.IsNullOrEmpty(WebConfigurationManager.AppSettings.Get("WebClientType")))
					{
						WebClientType = "activex";
					}
					else
					{
						WebClientType = WebConfigurationManager.AppSettings.Get("WebClientType");
					}
				}

				return _webClientType;
			}
			set
			{
				// "html" is kept. "selectable" is kept only for IE, and only when auto-login is
				// off or uses challenge logon. Otherwise non-IE or 64-bit browsers get "html" and
				// 32-bit IE gets "activex", so "activex" configured and seen in Chrome becomes
				// "html".
				if (String.Compare(value, "html", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					_webClientType = "html";
				}
				else if (String.Compare(value, "selectable", true, System.Globalization.CultureInfo.InvariantCulture) == 0 && ((EnableAutoLogin && _enableChallengeLogon) || !EnableAutoLogin) && IsBrowserIE)
				{
					_webClientType = "selectable";
				}
				else if (!IsBrowserIE || Is64bitBrowser)
				{
					_webClientType = "html";
				}
				else
				{
					_webClientType = "activex";
				}
			}
		}


		protected virtual LoginClientType SecurityLogClientType
		{
			get { return _securityLogClientType; }
			set { _securityLogClientType = value; }
		}

		protected bool IsActiveX {
			get {
				// Cached against the normalized WebClientType on first read.
				if (!_isActiveX.HasValue) {
					_isActiveX = WebClientType.Equals("activex", StringComparison.InvariantCultureIgnoreCase);
				}
				return _isActiveX.Value;
			}
		}

		private bool IsHTML {
			get {
				if (!_isHTML.HasValue) {
					_isHTML = WebClientType.Equals("html", StringComparison.InvariantCultureIgnoreCase);
				}
				return _isHTML.Value;
			}
		}


		public string DefaultUILocale
		{
			get
			{
				if (_defaultUILocale == null)
				{
					if (WebConfigurationManager.AppSettings.Get("DefaultUILocale") != null)
					{
						_defaultUILocale = WebConfigurationManager.AppSettings.Get("DefaultUILocale");
					}
					else
					{
						_defaultUILocale = "default";						
					}
				}
				return _defaultUILocale;
			}
			set { _defaultUILocale = value; }
		}

		public bool OverrideUILocale
		{
			get
			{
				if (!_overrideUILocale.HasValue)
				{
					if (WebConfigurationManager.AppSettings.Get("OverrideUILanguage") != null)
					{
						_overrideUILocale = Convert.ToBoolean(WebConfigurationManager.AppSettings.Get("OverrideUILanguage"));
					}
					else
					{
						_overrideUILocale = false;
					}
				}
				return Convert.ToBoolean(_overrideUILocale);
			}
			set { _overrideUILocale = value; }
		}

		private string OverriddenFormatCulture
		{
			get
			{
				if (_overriddenFormatCulture == null)
				{
					// A missing setting becomes an empty string, so the config is read only once.
					_overriddenFormatCulture = WebConfigurationManager.AppSettings.Get("FormatCulture") ?? string.Empty;
				}

				return _overriddenFormatCulture;
			}
		}

		public string VersionNumber
		{
			get
			{
				if (_versionNumber == null)
				{
					if (WebConfigurationManager.AppSettings.Get("version_num") != null)
					{
						//  Replace dots with commas for VisibleModified parameter
						_versionNumber = WebConfigurationManager.AppSettings.Get("version_num").Replace('.', ',');
					}
				}
				return _versionNumber;
			}
			set
			{
				//  Replace dots with commas for VisibleModified parameter
				_versionNumber = value.Replace('.', ',');
			}
		}

		public string DisplayVersionNumber
		{
			get
			{
				if (_displayVersionNumber == null)
				{
					// Replace commas with dots for display
					_displayVersionNumber = VersionNumber.Replace(',', '.');
				}
				return _displayVersionNumber;
			}
		}


		public string ThemeFolderName
		{
			get
			{
				if (_themeFolderName == null)
				{
					if (WebConfigurationManager.AppSettings.Get("webtheme") != null)
					{
						_themeFolderName = WebConfigurationManager.AppSettings.Get("webtheme");
					}
					else
					{
						throw (new Exception("Required property ThemeFolderName is null."));
					}
				}

				return _themeFolderName;
			}
			set
			{
				_themeFolderName = value;
			}
		}


		public string SessionId
		{
			set
			{
				// An empty value leaves any earlier session id in place.
				if (!string.IsNullOrEmpty(value))
				{
					_sessionId = value;
				}
			}
		}


		public bool AllowSettingSessionId
		{
			set { _allowSettingSessionId = value; }
		}


		public bool OverrideUnmanagedSession
		{
			get
			{
				if (!_overrideUnmanagedSession.HasValue)
				{
					if (!string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "ous")))
					{
						_overrideUnmanagedSession = Convert.ToBoolean(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "ous"));
					}
					else
					{
						_overrideUnmanagedSession = false;
					}
				}

				return _overrideUnmanagedSession.Value;
			}
			set { _overrideUnmanagedSession = value; }
		}


		public string WindowTitleWithSystemType
		{
			get
			{
				if (_windowTitleWithSystemType == null)
				{
					// Encoded once and cached for the page title and meta tags.
					_windowTitleWithSystemType = HttpUtility.HtmlEncode(Meldanix.Applications.Web.UI.ProductWindowTitle.Display(true));
				}
				return _windowTitleWithSystemType;
			}
		}

		public string WindowTitle
		{
			get
			{
				if (_windowTitle == null)
				{
					// Gives "OEM Product Version", or "Product Version" when OEMName is empty, and
					// HTML-encodes the result.
					if (!string.IsNullOrEmpty(OEMName))
					{
						_windowTitle = string.Format("{0} {1} {2}", OEMName, OEMProductName, DisplayVersionNumber);
					}
					else
					{
						_windowTitle = string.Format("{0} {1}", OEMProductName, DisplayVersionNumber);
					}
					_windowTitle = HttpUtility.HtmlEncode(_windowTitle);
				}

				return _windowTitle;
			}
		}

		public string PopUpBlockerCodeBase
		{
			get
			{
				if (_popUpBlockerCodeBase == null)
				{
					_popUpBlockerCodeBase = Meldanix.Applications.Web.Configuration.ActiveXControlsCodeBasePath;
				}
				return _popUpBlockerCodeBase;
			}
			set { _popUpBlockerCodeBase = value; }
		}

		protected bool PerformPopupBlockerCheck
		{
			get { return _performPopupBlockerCheck; }
			set { _performPopupBlockerCheck = value; }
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

		public bool EmbeddedTargetWindow
		{
			get
			{
				// Any browser other than IE always gets the embedded target, even after the setter
				// assigns false. Only IE keeps a false value.
				if (!_embeddedTargetPage && !IsBrowserIE)
				{
					_embeddedTargetPage = true;
				}

				return _embeddedTargetPage;
			}
			set { _embeddedTargetPage = value; }
		}

		public BackgroundImage UIBackground
		{
			get { return _uiBackround; }
			set { _uiBackround = value; }
		}

		public string BackgroundImageLarge
		{
			get
			{
				// The default name is used only when the theme folder holds the file.
				if (_backgroundImageLarge == null && LargeImageOnDisk())
				{
					_backgroundImageLarge = "Background_Large.jpg";
				}
				return _backgroundImageLarge;
			}
			set { _backgroundImageLarge = value; }
		}

		public string OemSkewStripes
		{
			get
			{
				if (_oemSkewStripes == null && SkewImageOnDisk())
				{
					_oemSkewStripes = "skew_stripes.png";
				}

				return _oemSkewStripes;
			}
			set { _oemSkewStripes = value; }
		}

		public long[] RequiredLicenses
		{
			get { return _requiredLicenses; }
			set { _requiredLicenses = value; }
		}

		public long[] LicensesRequireOneOf
		{
			get { return _licensesRequireOneOf; }
			set { _licensesRequireOneOf = value; }
		}

		public bool Authenticated
		{
			get { return _authenticated; }
		}

		public bool ProcessingModule
		{
			get { return _processingModule; }
			set { _processingModule = value; }
		}

		public bool SessionTimeoutLoginScreen
		{
			get { return _sessionTimeoutLoginScreen; }
			set { _sessionTimeoutLoginScreen = value; }
		}

		public string SessionTimeoutMessage
		{
			get
			{
				if (_sessionTimeoutMessage == null)
				{
					_sessionTimeoutMessage = MeldanixWebControl.Localize("STR_RC_SESSIONEXPIREDREQUIRELOGIN");
				}
				return _sessionTimeoutMessage;
			}
			set { _sessionTimeoutMessage = value; }
		}

		public string EpicEncryptedToken
		{
			set { _epicEncryptedToken = value; }
		}

		public bool IntegratedLogin
		{
			set { _integratedLogin = value; }
		}

		public bool EnableMeditechIPBasedAuthentication
		{
			set { _enableMeditechIPBasedAuthentication = value; }
		}

		#region Browser Logic

		public bool IsBrowserIE
		{
			get
			{
				if (!_isBrowserIE.HasValue)
				{
					_isBrowserIE = _browserType == BrowserType.IE;
				}

				return Convert.ToBoolean(_isBrowserIE);
			}
		}

		public bool IsInternetExplorerVersionSupported(ArrayList internetExplorerSupportedVersions)
		{
			if (!_isInternetExplorerVersionSupported.HasValue)
			{
				string v = string.Empty;
				string userAgent = HttpContext.Current.Request.UserAgent;
				
				// Trident 7.0 and 8.0 both count as version "11". With no Trident token, group 1
				// is empty and the browser's major version is used instead. The result is cached
				// and also stored as the reported version.
				Match trident = Regex.Match(userAgent, @"Trident/([0-9\.]+)");
				if (EnumerableUtils.HasItems(trident.Groups)) {
					string value = trident.Groups[1].ToString();
					if ("7.0" == value) //IE showing up to at least 11 (has been through 14 - topping out at 17   https://msdn.microsoft.com/en-us/library/ms537503(v=VS.85).aspx
					{
						v = "11";
					}
					else if ("8.0" == value)   //IE showing up to at least 12 (has been up to 14 - topping out at 17   https://msdn.microsoft.com/en-us/library/ms537503(v=VS.85).aspx
					{
						v = "11";
					}
				}

				if (string.IsNullOrEmpty(v)) {
					v = Convert.ToString(HttpContext.Current.Request.Browser.MajorVersion);
				}

				_usersBrowserFullVersion = v;
				_isInternetExplorerVersionSupported = internetExplorerSupportedVersions.Contains(v);
			}

			return Convert.ToBoolean(_isInternetExplorerVersionSupported);
		}

		public bool IsBrowserEdgiOS
		{
			get
			{
				if (!_isBrowserEdgiOS.HasValue)
				{
					_isBrowserEdgiOS = _browserType == BrowserType.EdgeIOS;
				}

				return Convert.ToBoolean(_isBrowserEdgiOS);
			}
		}


		public bool IsBrowserEdge
		{
			get
			{
				if (!_isBrowserEdge.HasValue)
				{
					_isBrowserEdge = _browserType == BrowserType.Edge;
				}

				return Convert.ToBoolean(_isBrowserEdge);
			}
		}

		public bool IsEdgeVersionOniOSSupported(ArrayList edgeSupportedVersions)
		{
			if (!_isEdgeVersionOniOSSupported.HasValue)
			{
				string userAgent = HttpContext.Current.Request.UserAgent;
				// For "EdgiOS/120.0.2210.150", group 1 is "120" and group 2 is ".0.2210.150". The
				// list is checked for the major number first, then the minimum-version check runs.
				Match trident = Regex.Match(userAgent, @"EdgiOS/([0-9]+)([0-9.]+)");
				var v = trident.Groups[1].ToString();
				_usersBrowserFullVersion = v + trident.Groups[2].ToString();
				_isEdgeVersionOniOSSupported = edgeSupportedVersions.Contains(v);

				//check for version in the WebConfig under EdgeSupportedVersions
				if (!_isEdgeVersionOniOSSupported.Value)
				{
					_isEdgeVersionOniOSSupported = MinVersionCheckEdgeSupport(v, edgeSupportedVersions);
				}
			}

			return Convert.ToBoolean(_isEdgeVersionOniOSSupported);
		}

		public bool IsEdgeVersionSupported(ArrayList edgeSupportedVersions)
		{
			if (!_isEdgeVersionSupported.HasValue)
			{
				string userAgent = HttpContext.Current.Request.UserAgent;
				// "Edge?" matches both "Edg/" and "Edge/". For "Edg/120.0.2210.91" the major
				// number is "120".
				Match trident = Regex.Match(userAgent, @"Edge?/([0-9]+)([0-9.]+)");
				var v = trident.Groups[1].ToString();
				_usersBrowserFullVersion = v + trident.Groups[2].ToString();
				_isEdgeVersionSupported = edgeSupportedVersions.Contains(v);

				//check for version in the WebConfig under EdgeSupportedVersions
				if (!_isEdgeVersionSupported.Value)
				{
					_isEdgeVersionSupported = MinVersionCheckEdgeSupport(v, edgeSupportedVersions);
				}
			}

			return Convert.ToBoolean(_isEdgeVersionSupported);
		}

		/// <summary>
		/// Shares its cache field with the list overload, so whichever runs first decides for the
		/// request. The reported version joins the parsed major's ToString with group 2, so
		/// "120.0.2210" becomes "120.0.0.0.2210".
		/// </summary>
		protected bool IsEdgeVersionSupported(long minimumEdgeVersion)
		{
			if (!_isEdgeVersionSupported.HasValue)
			{
				var userAgent = HttpContext.Current.Request.UserAgent;
				var trident = Regex.Match(userAgent, @"Edge?/([0-9]+)([0-9.]+)");
				var browserVersion = new BrowserVersion(trident.Groups[1].ToString());
				_usersBrowserFullVersion = browserVersion + trident.Groups[2].ToString();
				_isEdgeVersionSupported = (browserVersion.major >= minimumEdgeVersion);
			}

			return Convert.ToBoolean(_isEdgeVersionSupported);
		}

		public bool IsBrowserFirefox
		{
			get
			{
				if (!_isBrowserFirefox.HasValue)
				{
					_isBrowserFirefox = _browserType == BrowserType.Gecko;
				}

				return Convert.ToBoolean(_isBrowserFirefox);
			}
		}

		public bool IsFirefoxVersionSupported(ArrayList firefoxSupportedVersions)
		{
			if (!_isFirefoxVersionSupported.HasValue)
			{
				string v = Convert.ToString(HttpContext.Current.Request.Browser.MajorVersion);

				_usersBrowserFullVersion = HttpContext.Current.Request.Browser.Version;
				_isFirefoxVersionSupported = firefoxSupportedVersions.Contains(v);

				//Provides the ability to override and make the provided version 'supported'
				if (!string.IsNullOrEmpty(WebConfigurationManager.AppSettings["__OverrideFirefoxVersion"])) {
					_isFirefoxVersionSupported = true;
				}

				//check for version in the WebConfig under FirefoxSupportedVersions
				if (!_isFirefoxVersionSupported.Value)
				{
					_isFirefoxVersionSupported = MinVersionCheckFirefoxSupport(v, firefoxSupportedVersions);
				}
			}

			return Convert.ToBoolean(_isFirefoxVersionSupported);
		}

		public bool IsBrowserSafari
		{
			get
			{
				if (!_isBrowserSafari.HasValue)
				{
					_isBrowserSafari = _browserType == BrowserType.Safari;
				}

				return Convert.ToBoolean(_isBrowserSafari);
			}
		}

		public bool IsSafariVersionSupported(ArrayList safariSupportedVersions)
		{
			if (!_isSafariVersionSupported.HasValue)
			{
				string userAgent = HttpContext.Current.Request.UserAgent;
				// For "Version/17.4.1 Mobile/15E148 Safari/", group 1 is "17.4.1". The list is
				// compared with the full version string, not only the major number.
				Match trident = Regex.Match(userAgent, @"Version/([0-9\.]+)(\s\bMobile/\b([0-9a-zA-Z]+))?\sSafari/");
				var v = trident.Groups[1].ToString();
				_usersBrowserFullVersion = v;
				_isSafariVersionSupported = safariSupportedVersions.Contains(v);

				//check for version in the WebConfig under SafariSupportedVersions
				if (!_isSafariVersionSupported.Value)
				{
					_isSafariVersionSupported = MinVersionCheckSafariSupport(v, safariSupportedVersions);
				}
			}

			return Convert.ToBoolean(_isSafariVersionSupported);
		}

		public bool IsBrowserChrome
		{
			get
			{
				if (!_isBrowserChrome.HasValue)
				{
					_isBrowserChrome = _browserType == BrowserType.Chrome;
				}

				return Convert.ToBoolean(_isBrowserChrome);
			}
		}

		public bool IsBrowserCriOS
		{
			get
			{
				if (!_isBrowserCriOS.HasValue)
				{
					_isBrowserCriOS = _browserType == BrowserType.ChromeIOS;
				}

				return Convert.ToBoolean(_isBrowserCriOS);
			}
		}

		public bool IsBrowserMeldanixMobile
		{
			get
			{
				if (!_isBrowserMeldanixMobile.HasValue)
				{
					_isBrowserMeldanixMobile = _browserType == BrowserType.MeldanixMobile;
				}

				return Convert.ToBoolean(_isBrowserMeldanixMobile);
			}
		}

		public bool IsChromeVersionSupported(ArrayList chromeSupportedVersions)
		{
			if (!_isChromeVersionSupported.HasValue)
			{
				string userAgent = HttpContext.Current.Request.UserAgent;
				// For "Chrome/120.0.6099.109", group 1 is "120". A version with a single digit
				// cannot match, because group 2 needs at least one character.
				Match trident = Regex.Match(userAgent, @"Chrome/([0-9]+)([0-9.]+)");
				var v = trident.Groups[1].ToString();
				_usersBrowserFullVersion = v + trident.Groups[2].ToString();
				_isChromeVersionSupported = chromeSupportedVersions.Contains(v);

				//check for version in the WebConfig under ChromeSupportedVersions
				if (!_isChromeVersionSupported.Value)
				{
					_isChromeVersionSupported = MinVersionCheckChromeSupport(v, chromeSupportedVersions);
				}
			}

			return Convert.ToBoolean(_isChromeVersionSupported);
		}

		public bool IsChromeVersionOniOSSupported(ArrayList chromeSupportedVersions)
		{
			if (!_isChromeVersionOniOSSupported.HasValue)
			{
				string userAgent = HttpContext.Current.Request.UserAgent;
				Match trident = Regex.Match(userAgent, @"CriOS/([0-9]+)([0-9.]+)");
				var v = trident.Groups[1].ToString();
				_usersBrowserFullVersion = v + trident.Groups[2].ToString();
				_isChromeVersionOniOSSupported = chromeSupportedVersions.Contains(v);

				//check for version in the WebConfig under ChromeSupportedVersions
				if (!_isChromeVersionOniOSSupported.Value)
				{
					_isChromeVersionOniOSSupported = MinVersionCheckChromeSupport(v, chromeSupportedVersions);
				}
			}

			return Convert.ToBoolean(_isChromeVersionOniOSSupported);
		}

		public bool Is64bitBrowser
		{
			get
			{
				if (!_is64bit.HasValue)
				{
					// This determines if the client browser is 64bit. The method is rudimentary, so there is no guarantee of accuracy.

					string userAgent = HttpContext.Current.Request.UserAgent;

					// For example, "Windows NT 10.0; Win64; x64)" contains " x64)" and counts as
					// 64-bit.
					if (!string.IsNullOrEmpty(userAgent) && (userAgent.Contains(" x64;") || userAgent.Contains(" x64)")))
					{
						_is64bit = true;
					}
					else
					{
						_is64bit = false;
					}
				}

				return Convert.ToBoolean(_is64bit);
			}
		}

		/// <summary>
		/// InitValues passes this value to the Login object's LimitFunctionality.
		/// </summary>
		protected bool EnableLimitedBrowserSupport
		{
			get { return _limitedBrowserSupport; }
			set { _limitedBrowserSupport = value; }
		}

		#endregion

		#endregion Properties

		protected override void Render(HtmlTextWriter output)
		{
			// Builds the child controls now if CreateChildControls has not run yet.
			EnsureChildControls();
			base.Render(output);
		}

		protected override void OnInit(EventArgs e)
		{
			// The login page must work without a session and skips the window-management scripts.
			WebClientBase baseWebClientControl = Page as WebClientBase;
			if (baseWebClientControl != null)
			{
				baseWebClientControl.SessionRequired = false;
			}
			MeldanixBasePage baseIncudeWindowsMC = Page as MeldanixBasePage;
			if (baseIncudeWindowsMC != null)
			{
				//Prevents the inclusion of unneeded scripts that are added during windows enumeration
				baseIncudeWindowsMC.IncludeWindowsManagement = false;
			}
			// The culture is set first. InitUI then reads the right-to-left setting, and the Login
			// object is built only on the second pass, when LanguageParam is present.
			SetCultureInfo();
			InitUI();
			if (!string.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(_currentContext.Request, "LanguageParam")))
			{
				_login = GetAuthenticationObject();
			}

			base.OnInit(e);
		}

		/// <summary>
		/// The empty override keeps the base class's common client scripts off the login page.
		/// </summary>
		protected override void RegisterWebClientCommonScripts()
		{
		}
	}
}
