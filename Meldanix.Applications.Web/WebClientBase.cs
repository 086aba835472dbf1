/*
 * Serves as a base ASP.NET page that ties the page lifecycle to app-server session handling,
 * theming, script and style registration, and a bag of client-side page variables. PreInit
 * subscribes a per-request invalid-session handler, and OnUnload, Page_Error or setting the mode
 * to None detach it. The handler is built lazily and captures a request GUID stored in
 * Context.Items, so it reacts only to events for this request, then clears output and transfers to
 * an error page. OnLoad queues styles and scripts and lets a client-side method handler end
 * loading early. OnPreRender either writes a session-required message or gathers page variables
 * and script blocks into one onload script, and Render raises AfterPreRender just before output is
 * written.
 */
#region Namespaces

using System;
using System.Collections.Specialized;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.SessionState;
using System.Web.UI;
using Meldanix.Types;
using Meldanix.Applications.Web.UI;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Applications.Web.Utilities.ClientSideAccess;
using Meldanix.Applications.Web.Extensions;
using Meldanix.Public;
using Meldanix.Applications.Web.EmbeddedApplications;

#endregion
 
namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Implements IVisitablePage by forwarding its PreRender and Unload events straight to the
    /// page's own events.
    /// </summary>
    public class WebClientBase : MeldanixBasePage, IVisitablePage
    {
        #region ctors

        public WebClientBase()
        {
			// The loader receives the page's embedded resource manager, so the desktop host
			// scripts it adds in OnLoad are registered through that manager.
			desktopHostLoader = new DesktopHostLoader(EmbeddedResourceManager);
            // The handler is built lazily, so the request GUID it captures is created and stored
            // in Context.Items on the first read of OnInvalidAppServerSession, not at
            // construction.
            _onInvalidAppServerSession = new Lazy<EventHandler<MeldanixWebUtility.InvalidAppServerSessionEventArgs>>(CreateInvalidAppServerSessionHandler);
        }

        #endregion

        #region Event Handlers

        protected override void OnPreInit(EventArgs e)
        {
            // With mode None nothing is attached. The mode field defaults to Reload, the enum's
            // first member, so a page attaches unless it sets None before this point.
            if (InvalidAppServerSessionMode != InvalidAppServerSessionBehavior.None)
            {
                // Reading OnInvalidAppServerSession here runs the lazy factory, so the request
                // GUID exists from PreInit on. The same delegate instance is later passed to every
                // DetachEventHandler call.
                Soa.AttachInvalidAppServerEventHandler(OnInvalidAppServerSession, CoreSessionID);
            }

            // Attach the Page.Error event
            Error += Page_Error;

            base.OnPreInit(e);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // setTheme runs after base.OnInit and before addStyleSheet reads UseMaterialTheme in
            // OnLoad, so an embedded application context can switch the stylesheet to the material
            // theme.
            setTheme();
        }

        protected override void OnLoad(EventArgs e)
        {
            // getFontsCss returns null unless the culture code contains "ar-", so most requests
            // skip this include.
            if (FontCss != null && !DisableMainCSS)
            {
                EmbeddedResourceManager.Styles.IncludeUrl(FontCss);
            }

            if (!DisableMainCSS)
            {
                addStyleSheet();
            }

            addWebPageScript();
            // The request flag shouldInitializeDesktopHost wins. The client scripts are added only
            // when that flag is absent or false and the page requires the client.
            if (ShouldInitializeDesktopHost)
            {
                desktopHostLoader.addDesktopHostScripts();
            }
            else if (DesktopHostClientRequired)
            {
                desktopHostLoader.addDesktopHostClientScripts();
            }
            addFeedbackButton();
            heartBeat();

            // Handler exists only for page types carrying ClientSideMethodEnabledAttribute. When
            // Handle returns true, base.OnLoad is skipped, so the page's Load event is not raised
            // for that request, although the scripts above are already queued.
            if(Handler != null && Handler.Handle())
            {
                return;
            }

            base.OnLoad(e);
        }

	    protected override void OnPreRender(EventArgs e)
        {
            // SessionRequired defaults to true. Without a core session the localized, HTML-escaped
            // message is flushed and later output is suppressed. base.OnPreRender and addScripts
            // are skipped, so no page variables or onload script are produced.
            if (_sessionRequired && string.IsNullOrEmpty(CoreSessionID))
            {
                Response.Write(Localize( "STR_RC_SESSION_REQUIRED", EscapeType.HTML));
                Response.Flush();
                Response.SuppressContent = true;
                return;
            }

           

            base.OnPreRender(e);

            addScripts();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // AfterPreRender is raised here, after the PreRender stage has finished and before
            // base.Render writes any markup.
            OnAfterPreRender(EventArgs.Empty);
            base.Render(writer);            
        }

        protected override void OnUnload(EventArgs e)
        {
            base.OnUnload(e);

            // Detaching uses the same lazily created delegate instance that OnPreInit attached, so
            // the removal matches the subscription.
            if (InvalidAppServerSessionMode != InvalidAppServerSessionBehavior.None)
            {
                Soa.DetachEventHandler(OnInvalidAppServerSession, CoreSessionID);
            }
        }
		
		/// <summary>
        /// Add eventhandler for any exception thrown in the page. Used to handle 
        /// InvalidAppSeverSession exceptions
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event argument</param>
        protected void Page_Error(object sender, EventArgs e)
        {
            // Detaches whatever InvalidAppServerSessionMode is, so the handler is removed when an
            // unhandled page exception is raised.
            Soa.DetachEventHandler(OnInvalidAppServerSession, CoreSessionID);
        }
		
		#endregion

        #region Events

        /// <summary>
        /// A static object used only as a key into each page's own Events list, so every instance
        /// keeps its own AfterPreRender handlers under the shared key.
        /// </summary>
        private static readonly Object _afterPreRenderEventKey = new Object();
        
        public event EventHandler AfterPreRender
        {
            add { Events.AddHandler(_afterPreRenderEventKey, value); }
            remove { Events.RemoveHandler(_afterPreRenderEventKey, value); }
        }

        protected virtual void OnAfterPreRender(EventArgs e)
        {
            Delegate del = Events[_afterPreRenderEventKey];
            if (del != null)
            {
                // DynamicInvoke calls every handler combined in the multicast delegate, passing
                // this page and the given arguments.
                del.DynamicInvoke(this, e);
            }
        }

        #endregion

        #region IVisitablePage Members

        event EventHandler IVisitablePage.PreRender
        {
            add { base.PreRender += value; }
            remove { base.PreRender -= value; }
        }

        event EventHandler IVisitablePage.Unload
        {
            add { base.Unload += value; }
            remove { base.Unload -= value; }
        }

        #endregion

        #region Fields

        private string _clientSideMethodKey;
        private ClientSideMethodHandler _handler;
        private bool _enablerAttributeRetrieved;
        private DesktopHostLoader desktopHostLoader;

        /// <summary>
        /// Server.Transfer target for the invalid-session handler. Derived pages may replace it
        /// through the protected setter before the handler fires.
        /// </summary>
        public string InvalidAppServerSessionDestination { get; protected set; } = "~/InvalidAppServerSessionErrorPage.aspx";

        private string _pageTitle = string.Empty;
        private Lazy<EventHandler<MeldanixWebUtility.InvalidAppServerSessionEventArgs>> _onInvalidAppServerSession;
        private bool _isDialog;
        private bool _disableFunctionKeys = true;
        /// <summary>
        /// The onload script opens an anonymous function here. addHtmlTagAttributes and addScripts
        /// append code inside it, and addScripts closes it with "})();" before the collected script
        /// blocks are appended after it.
        /// </summary>
        private StringBuilder onloadScript = new StringBuilder("(function(){");
        private string _strAppContextGuid;
        private InvalidAppServerSessionBehavior _invalidAppServerSessionMode;

        /// <summary>
        /// Constant true, so addScripts always sends IsReleaseMode as true to the client.
        /// </summary>
        protected const bool IsReleaseMode = true;
        private bool _isTransient;
        /// <summary>
        /// Null means not yet read. The getters fill these from configuration or session on first
        /// use and then keep the value.
        /// </summary>
        private Nullable<bool> _useMaterialTheme, _useDarkMode;
        private Nullable<bool> _contextMenu;
        private bool _preventDropEvent = true;
        private bool _desktopHostClientRequired = false;
        /// <summary>
        /// OrderedDictionary keeps insertion order, so the serialized Page.Merge argument lists
        /// variables in the order they were added.
        /// </summary>
        private OrderedDictionary pageVariables = new OrderedDictionary();
        /// <summary>
        /// Blocks added without a separate element are stripped of script tags and collected here.
        /// They are appended after the closed onload function in addScripts.
        /// </summary>
        private StringBuilder scriptBlocks = new StringBuilder();
        private Nullable<bool> _IsAEIntegrated;
        /// <summary>
        /// Gives each generated script element a distinct id suffix, starting at 0: WebClientBase0,
        /// WebClientBase1 and so on.
        /// </summary>
        private int scriptCtr = 0;
        private bool _sessionRequired = true;
        private Guid _appContextGuid = Guid.Empty;
        #endregion

        #region Protected Submission

        /// <summary>
        /// Only None changes attach and detach in this class. Close also sets the client variable
        /// CloseWindowOnInvalidSession to true.
        /// </summary>
        public enum InvalidAppServerSessionBehavior
        {
            Reload,
            Close,
            None,
            Logout,
            Alert,
            CallInvalidAppServerSession,
            CloseWindow,
            HandleLocally,
            Ignore,
            ShowErrorPage,
            ThrowException,
        };

        /// <summary>
        /// Specifies whether a core session is required to render the page
        /// </summary>
        public bool SessionRequired
        {
            set { _sessionRequired = value; }
        }

        public bool IsDialog
        {
            get { return _isDialog; }
            set { _isDialog = value; }
        }

        public bool IsIOS
        {
            get 
            {
                bool isIOS = false;

                // Read on every access without caching. A missing key gives false; otherwise
                // Convert.ToBoolean converts the stored value, such as a bool or the text "true".
                object temp = System.Web.HttpContext.Current.Session["isIOS"];
                if (temp != null)
                {
                    isIOS = Convert.ToBoolean(temp);
                }

                return isIOS;    
            }
        }
        /// <summary>
        /// Returns the CoreSessionId to programmer
        /// </summary>
        public string CoreSessionID
        { 
            // Falls back to an empty string, so callers such as the session check in OnPreRender
            // test with IsNullOrEmpty rather than null.
            get { return this.GetCoreSessionID() ?? string.Empty; }
        }

        protected Guid AppContextGuid
        {
            get
            {
                // The string field doubles as a computed-once marker. It is set to empty when the
                // value is absent or does not parse, so later reads return Guid.Empty without
                // reading the request again.
                if (_strAppContextGuid == null)
                {
                    // A header value takes precedence over the query string or form value.
                    _strAppContextGuid = Request.Headers["appContextGuid"] ?? MeldanixWebUtility.QueryStringOrForm(Request, "appContextGuid");
                    if (!String.IsNullOrEmpty(_strAppContextGuid))
                    {
                        // For text that is not a GUID, TryParse fails and writes Guid.Empty to the
                        // field, and the string is set to empty.
                        _strAppContextGuid = Guid.TryParse(_strAppContextGuid, out _appContextGuid) ? _strAppContextGuid : String.Empty;
                    }
                    else
                    {
                        _strAppContextGuid = string.Empty;
                    }
                }
                return _appContextGuid;
            }
        }

        /// <summary>
        /// Specifies the behavior to take when an invalid session is encountered from the server
        /// </summary>
        public InvalidAppServerSessionBehavior InvalidAppServerSessionMode
        {
            get { return _invalidAppServerSessionMode; }
            protected set
            {
                // Setting None detaches at once, so a derived page can opt out after OnPreInit has
                // attached. Setting any other value here never attaches a handler.
                _invalidAppServerSessionMode = value;

                if (_invalidAppServerSessionMode == InvalidAppServerSessionBehavior.None)
                {
                    Soa.DetachEventHandler(OnInvalidAppServerSession, CoreSessionID);
                }
            }
        }

        #endregion

        #region Protected Interface

        protected void AddJQuery()
        {
            AddScriptFile("JQuery", WebConfiguration.JQueryPath);
            AddScriptFile("JQueryMigrate", WebConfiguration.JQueryMigratePath);
        }

        protected void AddJQueryUI()
        {
            // AddJQuery runs first, so jQuery and jQuery Migrate are registered before jQuery UI
            // and its stylesheet.
            AddJQuery();
            AddScriptFile("JQueryUI", WebConfiguration.JQueryUIPath);
            AddStyleSheet(WebConfiguration.JQueryUICssPath);
        }

        // Protected
        protected override void AddWindowsManager()
        {
            // The configuration XML URL carries WebConfiguration.Version as a query value, so a
            // new version gives a different URL.
            AddWindowsManager(new WindowsManager.WindowsManager()
            {
                VirtualRoot = WebConfiguration.VirtualRoot,
                WinManagerConfigPath = WebConfiguration.VirtualRoot + "/Scripts/WindowsManagerConfiguration.xml?version=" + WebConfiguration.Version
            });
        }
		/// <summary>
		/// Passes format values with an explicit escape type. The overload taking only format
		/// values defaults to HTML escaping.
		/// </summary>
		protected string Localize(string StringToConvert, EscapeType escapeType = EscapeType.HTML, params object[] formatValues)
        {
            return Localization.Localize(StringToConvert, escapeType, formatValues);
		}
        
        protected string Localize(string StringToConvert, EscapeType escapeType)
        {
            return Localization.Localize(StringToConvert, escapeType);
        }

        protected string Localize(string StringToConvert, params object[] formatValues)
        {
            return Localize(StringToConvert, EscapeType.HTML, formatValues);
        }
        
        protected string GetScriptPath(string PartialPath)
        {
            return WebPath.GetScriptPath(PartialPath, true, true);
        }

        protected override void AddScriptFile(string scriptPath)
        {
            // Passes an empty id and reuses the webresource.axd path handling of the two-argument
            // overload.
            AddScriptFile("", scriptPath);
        }

        /// <summary>
        /// This overridden AddScriptFile has different parameters than the base version
        /// but still calls the base version. It makes sure that WebResource.axd does not
        /// get the web root placed in front of it. Other files will have it placed.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="scriptPath"></param>
        protected override void AddScriptFile(string id, string scriptPath)
        {
            // A path containing webresource.axd, in any letter case, is resolved without the web
            // root prefix. Every other path gets the prefix, and the third argument is true in
            // both branches.
            if (Regex.IsMatch(scriptPath, @"webresource\.axd", RegexOptions.IgnoreCase))
                base.AddScriptFile(id, WebPath.GetScriptPath(scriptPath, false, true));
            else
                base.AddScriptFile(id, WebPath.GetScriptPath(scriptPath, true, true));
        }

        // Protected
        protected override void AddScriptBlock(string ScriptBlock)
        {
            // Redirects the base one-argument overload into the collected script blocks rather
            // than a separate script element.
            AddScriptBlock(ScriptBlock, false);
        }

        protected void AddScriptBlock(string ScriptBlock, bool InSeperateBlock)
        {   
            // When false, any script tags are stripped and the body joins scriptBlocks, which end
            // up in the single onload include. When true, untagged code is wrapped in its own
            // element and handed to the base class.
            if(!InSeperateBlock)
                scriptBlocks.AppendLine(stripScriptTag(ScriptBlock));  
            else  
                base.AddScriptBlock(addScriptTag(ScriptBlock));  
        }      

        // Protected
        protected string RegisterClientInstance(ClientInstanceConfig cic)
        {
            // Stores the configuration in session under a fresh GUID and publishes that key as
            // window.k. If this is called twice, the later assignment runs last, so window.k holds
            // the second key.
            string uri = Guid.NewGuid().ToUriComponent();
            HttpContext.Current.Session[uri] = cic;
            AddScriptBlock("window.k=\"" + uri + "\";");
            return uri;
        }
        
        // Protected
        protected void ApplicationSessionGuard(Login.Context RequiredSessionContext)
        {
            // Login.Context is used as flags: access passes when the stored context shares at
            // least one bit with the required one. For example, stored 0b0110 with required 0b0010
            // gives 0b0010, so it passes; required 0b0001 gives 0 and throws. A missing context
            // also throws.
            if (Session["LoginContext"] == null || ((Login.Context)Session["LoginContext"] & RequiredSessionContext) == 0)
            {
                throw new Exception("Unauthorized Access: Invalid Session Context (Logged In From: " + Session["LoginPage"] + ")");
            }
        }
		
        /// <summary>
        /// Check the server license for a specified datasource
        /// </summary>
        /// <param name="dmsDataSource">the datasource name</param>
        /// <param name="productType">product type search for</param>
        /// <returns>true if the server is licensed</returns>
        protected bool checkLicense(string dmsDataSource, ProductType productType)
        {
            // Builds a service request through the public factory, naming the provider and the
            // license-check operation.
            IRequest request = (IRequest)Meldanix.Public.Factory.CreateObject(typeof(IRequest));
            request.ServiceProvider = @"OnBase\Client";
            request.Name = @"License\CheckServerLicense";

            request.AddParameter(@"datasource", dmsDataSource);
            // The product type is sent as its numeric value in text, so an enum member with value
            // 5 is sent as "5".
            request.AddParameter("productType", Convert.ToInt64(productType).ToString());

            IResponse response = Soa.ExecuteRequest(request);

            bool isLicensed = false;
            // TryParse leaves false when the returned text is not a boolean, so any unexpected
            // value reads as unlicensed.
            bool.TryParse(response.Parameters.Values["licensed"].ToString(), out isLicensed);
            return isLicensed;
        }

        // Protected
        protected string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                // The title is encoded as a JavaScript string before it becomes a page variable.
                // Because AddPageVariable keeps the first value for a name, only the first
                // assignment reaches the client.
                AddPageVariable("Title", HttpUtility.JavaScriptStringEncode(_pageTitle));
            }
        }

        protected WebClientConfig WebConfiguration
        {
            get { return WebClientConfig.Instance; }
        }

        protected bool IsTransient
        {
            get { return _isTransient; }
            set { _isTransient = value; }
        }

        protected bool DisableMainCSS { get; set; }

        protected virtual bool UseMaterialTheme
        {
            get
            {
                if (_useMaterialTheme == null)
                {
                    // Read from configuration once per page. If setTheme sets it to true first,
                    // configuration is never consulted.
                    _useMaterialTheme = Convert.ToBoolean(WebConfiguration["UseMaterialTheme"]);
                }

                return (bool)_useMaterialTheme;
            }
            set { _useMaterialTheme = value; }
        }

        public virtual bool UseDarkMode
        {
            get
            {
                if (_useDarkMode == null)
                {
                    // Taken from the session on first read and kept. A missing session value
                    // converts to false.
                    _useDarkMode = Convert.ToBoolean(Session["darkmode"]);
                }

                return (bool)_useDarkMode;
            }
            set { _useDarkMode = value; }
        }

        protected bool DisableContextMenu
        {
            get
            {
                if (_contextMenu == null)
                {
                    // Unless a page sets it explicitly, the context menu is disabled whenever
                    // AllowViewSource is false.
                    _contextMenu = !WebConfiguration.AllowViewSource;
                }

                return (bool)_contextMenu;
            }
            set { _contextMenu = value; }
        }

        protected bool DisableFunctionKeys
        {
            set { _disableFunctionKeys = value; }
        }

        protected string FontCss
        {
            // Evaluated on every read, and getFontsCss checks the session each time.
            get { return getFontsCss(); }
        }

        protected bool DesktopHostClientRequired
        {
            get
            {
                return _desktopHostClientRequired;
            }
            set
            {
                _desktopHostClientRequired = value;
            }
        }

        private void disableFunctionKeys()
        {
            // Sends the debugging state and the configured allowed-key list to the client along
            // with the disable flag.
            AddPageVariable("IsDebugging", HttpContext.Current.IsDebuggingEnabled);
            AddPageVariable("AllowedFunctionKeyList", WebConfiguration["AllowedFunctionKeyList"]);
            AddPageVariable("DisableFunctionKeys", true);
        }

        /// <summary>
        /// Determines if the asset should be loaded with a
        /// specific theme depending on context the request
        /// is being loaded in.
        /// </summary>
        private void setTheme()
        {
            // Reading AppContextGuid fills _appContextGuid, which the next line passes directly.
            if (AppContextGuid != Guid.Empty)
            {
                EmbeddedApplicationContextInfo contextInfo = EmbeddedApplicationContextManager.GetApplicationContext(_appContextGuid);
                // Only this application type turns the material theme on. Other types leave the
                // configured value in place.
                if (contextInfo != null && contextInfo.AppType == "~OnBaseAppsHost")
                {
                    UseMaterialTheme = true;
                }
            }
            
        }

        protected static HttpRequest Req
        {
            get { return HttpContext.Current.Request; }
        }

        protected bool IsAppEnablerIntegrationEnabled
        {
            get
            {
                if (_IsAEIntegrated == null)
                {
                    // Converted from configuration once and then kept.
                    _IsAEIntegrated = Convert.ToBoolean(WebConfiguration["sv_AppEnableIntegration"]);
                }
                return (bool)_IsAEIntegrated;
            }
        }

        protected static void heartBeat()
        {
            // Called on every OnLoad, before a client-side method handler can end the load.
            MeldanixWebUtility.Heartbeat.Ping();
        }

        protected bool IsDesktopHostEnabled
        {
            get
            {
                // Constant true, so EnableDesktopHost is sent as true for every page.
                return true;
            }
        }

        #region private helpers

        private void addStyleSheet()
        {
            // The stylesheet path is chosen from both the dark-mode and the material-theme flags.
            EmbeddedResourceManager.Styles.IncludeUrl(WebConfiguration.NimbusCssPath(UseDarkMode, UseMaterialTheme));
        }
        
        private string stripScriptTag(string script)
        {
            // The test needs only an opening tag. The full pattern then takes the body between the
            // first opening tag and the nearest closing tag, across lines, so
            // "<script>a();</script>" becomes "a();". Only the first element's body is kept, an
            // opening tag with no closing tag gives an empty string, and untagged text is returned
            // unchanged.
            if (Regex.IsMatch(script, "<script.*?>(.*?)", RegexOptions.IgnoreCase))
            {
                Regex r = new Regex("<script.*?>(.*?)</script>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                script = r.Match(script).Groups[1].ToString();
            }
            return script;
        }

        private string addScriptTag(string script)
        {
            if (!Regex.IsMatch(script, "<script.*?>(.*?)", RegexOptions.IgnoreCase))
            {
                // Wraps untagged code as <script id="WebClientBase0" type='text/javascript'> with
                // a newline on each side of the body, then increments the counter for the next
                // wrap.
                script = String.Format("<script id=\"WebClientBase{2}\" type='text/javascript'>{0}{1}{0}</script>", Environment.NewLine, script, scriptCtr++);
            }
            return script;
        }
        
        private string getFontsCss()
        {
            HttpSessionState Session = Context.Session;
            string fontCSS = null;

            // The URL is cached in session under __fontCss. Only a culture containing "ar-" stores
            // one, so for other cultures the check runs again on each call and returns null.
            if (Session["__fontCss"] == null)
            {
                string usersUICultureCode = string.Empty;
                // A culture code stored in session takes precedence over the thread's UI culture.
                if (Session["UsersUICultureCode"] == null)
                {
                    // Fetch users UI language using CurrentUICulture
                    usersUICultureCode = Thread.CurrentThread.CurrentUICulture.Name;
                }
                else
                {
                    // Fetch users UI language using UsersUICultureCode from session
                    usersUICultureCode = Session["UsersUICultureCode"].ToString();
                }

                if (!string.IsNullOrEmpty(usersUICultureCode))
                {
                    // For example, "ar-SA" lowercases to "ar-sa", contains "ar-", and yields
                    // ImagePath + "/font-ar-17.min.css".
                    if (usersUICultureCode.ToLowerInvariant().Contains("ar-"))
                    {
                        fontCSS = string.Format("{0}/{1}.css", WebConfiguration.ImagePath, "font-ar-17");
                        fontCSS = string.Format("{0}/{1}.min.css", WebConfiguration.ImagePath, "font-ar-17");
                        Session["__fontCss"] = fontCSS;
                    }
                }
            }
            else
            {
                fontCSS = Session["__fontCss"].ToString();
            }

            return fontCSS;
        }

        private void addWebPageScript()
        {            
            #region Begin Refactoring Controls

            // Includes the WebPageScripts embedded resource on every load, before the desktop host
            // and feedback scripts.
            EmbeddedResourceManager.Scripts.Include<WebClientBase>("WebPageScripts", "Meldanix.Applications.Web.ClientBase.WebPageScripts.js");           

            #endregion
        }

        private void addScripts()
        {
            // AddPageVariable keeps the first value for a name, so any variable a derived page
            // added earlier under one of these names wins over the value set here.
            if (_disableFunctionKeys)
            {
                disableFunctionKeys();
            }

            if (DisableContextMenu)
            {
                AddPageVariable("DisableContextMenu", DisableContextMenu);
            }
            
            if (_preventDropEvent)
            {
                AddPageVariable("PreventDropEvent", _preventDropEvent);
            }

            AddPageVariable("IsReleaseMode", IsReleaseMode);
			
			AddPageVariable("IsRTL", Locale.IsRTL);

            AddPageVariable("__UseUnicode", Convert.ToBoolean(Session["UseUnicode"]));

            AddPageVariable("__IsTransient", IsTransient);

            AddPageVariable("__OBToken", OBToken);

            // HttpStatusCode.Conflict is sent as its number, 409.
            AddPageVariable("InvalidSessionStatusCode", Convert.ToInt64(HttpStatusCode.Conflict));

            AddPageVariable("CloseWindowOnInvalidSession", InvalidAppServerSessionMode == InvalidAppServerSessionBehavior.Close);

            AddPageVariable("EnableDesktopHost", IsDesktopHostEnabled);

            // Must run before the Page.Merge call is appended, so the lang and dir code sits
            // inside the function ahead of it.
            addHtmlTagAttributes();

            if (AppContextGuid != Guid.Empty)
            {
                AddPageVariable("appContextGuid", AppContextGuid);
            }

            // All collected variables are serialized once, so variables added after this line are
            // not sent to the client.
            onloadScript.Append(String.Format("Page.Merge({0});", MeldanixWebUtility.ScriptSerializer.Serialize(pageVariables)));

            onloadScript.Append("})();");

            if (IsOrigin)
            {
                // The invalid-session handler script is added only when IsOrigin is true.
                AddScriptFile("InvalidSessionHandler", GetScriptPath("/Scripts/InvalidAppServerSessionHandler.js"), true);
            }

            // Appending scriptBlocks after the closing "})();" runs the collected blocks outside
            // the function, after the page variables are merged.
            EmbeddedResourceManager.Scripts.IncludeInnerText(onloadScript.Append(scriptBlocks).ToString());
        }

        private void addHtmlTagAttributes()
        {
            string usersUICultureCode = string.Empty;

            if (Context.Session["UsersUICultureCode"] == null)
            {
                // Fetch users UI language using CurrentUICulture
                usersUICultureCode = Thread.CurrentThread.CurrentUICulture.Name;
            }
            else
            {
                // Fetch users UI language using UsersUICultureCode from session
                usersUICultureCode = Context.Session["UsersUICultureCode"].ToString();
            }
            // lang comes from the lowercased culture code, but dir comes from Locale.IsRTL. For
            // example, "ar-SA" gives lang 'ar-sa', and dir is 'rtl' only if Locale.IsRTL is true.
            onloadScript.AppendFormat("var t=document.getElementsByTagName('html')[0];t.setAttribute('lang','{0}');t.setAttribute('dir','{1}');", usersUICultureCode.ToLowerInvariant(), (Locale.IsRTL ? "rtl" : "ltr"));
        }

        public void AddPageVariable(string variable, object value)
        {
            // A duplicate name is ignored, so the first value stays and later calls with that name
            // have no effect.
            if (!pageVariables.Contains(variable))
            {
                pageVariables.Add(variable, value);
            }
        }

        private void addFeedbackButton()
        {
            // Get user setting
            bool isDisabled;
            // The button appears only when FeedbackFormDisabled parses as false. A missing or
            // unparseable setting hides it, as true does.
            if (bool.TryParse(WebConfiguration["FeedbackFormDisabled"], out isDisabled))
            {
                if (isDisabled) return;
            }
            else
            {
                return;
            }

            // StringDictionary stores its keys in lower case, so it holds obbuild rather than
            // OBbuild.
            StringDictionary fbSettings = new StringDictionary();
            fbSettings.Add("OBbuild", WebConfiguration.Version);

            string fbServerRoot = WebConfiguration["FeedbackFormServerRoot"];
            if (!StringUtils.IsNullOrEmpty(fbServerRoot))
            {
                fbSettings.Add("fbroot", fbServerRoot);
            }
            string fbSet = WebConfiguration["FeedbackFormQuestionSet"];
            if (!StringUtils.IsNullOrEmpty(fbSet))
            {
                fbSettings.Add("set", fbSet);
            }

            // The settings go into their own script element, added before the feedback script file
            // is registered.
            AddScriptBlock(Json.FromDictionary("FeedbackParams", fbSettings), true);
            AddScriptFile("FeedbackButton.js", "Scripts/FeedbackButton.js");
        }
      
        private EventHandler<MeldanixWebUtility.InvalidAppServerSessionEventArgs> CreateInvalidAppServerSessionHandler()
        {
            // The GUID is created once per page instance, on the first read of the lazy value. The
            // returned handler reacts only to events whose RequestGuid equals it and ignores
            // events raised for other requests.
            string requestGuid = CreateAndStoreRequestGuid();

            return (sender, e) =>
            {
                if (e.RequestGuid == requestGuid)
                {
                    // The finally block makes the detach and transfer run even if resetting the
                    // resource manager or clearing the response throws.
                    try
                    {
                        Context.ResetEmbeddedResourceManager();
                        Response.ClearContent();
                    }
                    finally
                    {
                        Soa.DetachEventHandler(OnInvalidAppServerSession, CoreSessionID);
                        // Server.Transfer hands processing to InvalidAppServerSessionDestination
                        // and ends execution of this page.
                        Context.ApplicationInstance.Server.Transfer(InvalidAppServerSessionDestination);
                    }
                }
            };
        }

        private string CreateAndStoreRequestGuid()
        {
            string newRequestGuid = Guid.NewGuid().ToString();
            Context.Items["requestGuid"] = newRequestGuid;
            return newRequestGuid;
        }

        private string ClientSideMethodKey
        {
            get
            {
                // The retrieved flag stops repeated reflection when the page type has no attribute
                // and the key stays null.
                if (_clientSideMethodKey == null && !_enablerAttributeRetrieved)
                {
                    // Passing true searches the page type and its base types for the attribute.
                    ClientSideMethodEnabledAttribute enabler = GetType().GetCustomAttribute(typeof(ClientSideMethodEnabledAttribute), true)
                        as ClientSideMethodEnabledAttribute;

                    if (enabler != null)
                    {
                        _clientSideMethodKey = enabler.Key;
                    }

                    _enablerAttributeRetrieved = true;
                }

                return _clientSideMethodKey;
            }
        }

        private ClientSideMethodHandler Handler
        {
            get
            {
                // Created only for pages that have a key. Otherwise Handler stays null and OnLoad
                // continues normally.
                if (_handler == null && ClientSideMethodKey != null)
                {
                    _handler = new ClientSideMethodHandler(ClientSideMethodProvider
                        .FromPage(this), ClientSideMethodKey);
                }

                return _handler;
            }
        }

        private bool ShouldInitializeDesktopHost
        {
            // Looks in both the query string and the form. An absent value means false; "true" in
            // any letter case enables it, and any other non-boolean text makes Convert.ToBoolean
            // throw.
            get => MeldanixWebUtility.QueryStringOrForm(Request, "shouldInitializeDesktopHost") != null && Convert.ToBoolean(MeldanixWebUtility.QueryStringOrForm(Request, "shouldInitializeDesktopHost"));
        }
        #endregion

        #endregion

        #region Invalid Session

        protected EventHandler<MeldanixWebUtility.InvalidAppServerSessionEventArgs> OnInvalidAppServerSession
        {
		    // Every read returns the same delegate from the Lazy, so the attach and detach calls
		    // pair up.
		    get { return _onInvalidAppServerSession.Value; } 
		}
        
        #endregion
    }
}
