/*
 * Base page that collects header markup, script references and hidden inputs during the page life
 * cycle and splices them into the rendered output. OnInit binds the per-request embedded resource
 * manager, turns off caching, and queues the shortcut icon and the common scripts. OnLoad then
 * adds the windows manager script. Helper methods append to three per-instance buffers: header
 * elements, header end and hidden inputs. Render either hands the header text to the bound
 * manager, or, when the manager is unbound, inserts the manager's own output and the buffers into
 * the rendered HTML by string search. The icon markup, dialog manager CSS URL and shortcut icon
 * flag are static and computed once in the static constructor.
 */
using System;
using System.Linq;
using System.Web;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using Meldanix.Unity;
using Meldanix.Types;
using Meldanix.Authentication;
using Meldanix.Server;
using Meldanix.Logging;
using System.IO;
using Meldanix.Applications.Web.EmbeddedResourceProvider;

namespace Meldanix.Applications.Web
{
    public class MeldanixBasePage: Page
    {
        #region Public Properties
        /// <summary>
        /// Set in the instance constructor from the page's context. Every helper that queues
        /// scripts or styles goes through it, and Render checks its IsBound state to choose how
        /// header text reaches the output.
        /// </summary>
        private EmbeddedResourceManager _embeddedResourceManager;
        public EmbeddedResourceManager EmbeddedResourceManager
        {
            get { return _embeddedResourceManager; }
        }

        /// <summary>
        /// Read only in OnLoad, so a change takes effect only if it is made before the page's load
        /// stage.
        /// </summary>
        public bool IncludeWindowsManagement
        {
            get
            {
                return _includeWindowsManagement;
            }
            set
            {
                _includeWindowsManagement = value;
            }
        }

        /// <summary>
        /// AddCommonScripts reads this during OnInit; a subclass returns false to leave Keyboard.js
        /// out.
        /// </summary>
        protected virtual bool IncludeKeyboardScript
        {
            get { return true; }
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Read lazily from the session key "_OBToken" and cached once non-empty. With no context,
        /// no session or no stored value it returns an empty string and looks again on the next
        /// read.
        /// </summary>
        protected string OBToken
        {
            get
            {
				if (StringUtils.IsNullOrEmpty(_obToken))
				{
					if(HttpContext.Current != null && HttpContext.Current.Session != null)
					{
					const string urlTokenName = "_OBToken";
					var session = HttpContext.Current.Session;

						if (session[urlTokenName] != null)
						{
							_obToken = session[urlTokenName].ToString();
						}
					}
				}

            return _obToken;
            }
        }

        /// <summary>
        /// Cached once non-empty. It is derived from OBToken, so it stays uncached until the token
        /// exists.
        /// </summary>
        protected string OBTokenUrlEncoded
        {
            get
            {
                if(StringUtils.IsNullOrEmpty(_obTokenUrlEncoded))
                    _obTokenUrlEncoded = HttpUtility.UrlEncode(OBToken);

                return _obTokenUrlEncoded;
            }
        }
        
        protected bool IsOrigin { get; set; }
        #endregion
        #region Protected Static
        /// <summary>
        /// Static shortcuts to the shared web utility singletons; the same accessors appear on the
        /// control and web base classes.
        /// </summary>
        protected static MeldanixWebUtility.SoaAccessor Soa { get { return MeldanixWebUtility.SoaAccessor.Instance; } }
        protected static MeldanixWebUtility.LocalizeStrings Localization { get { return MeldanixWebUtility.LocalizeStrings.Instance; } }
        protected static MeldanixWebUtility.EncodeStrings Encoder { get { return MeldanixWebUtility.EncodeStrings.Instance; } }
        protected static MeldanixWebUtility.JSON Json { get { return MeldanixWebUtility.JSON.Instance; } }
        #endregion

        #region Privates
        /// <summary>
        /// Markup inserted into the head at render time. _headerEnd is appended after it, so
        /// anything queued there follows everything queued here.
        /// </summary>
        private readonly StringBuilder _headerElements = new StringBuilder(200);
        private readonly StringBuilder _headerEnd = new StringBuilder();
        /// <summary>
        /// Raw hidden-input markup, used only when a real hidden control could not be added to the
        /// form; Render splices it in before the closing form or body tag.
        /// </summary>
        private readonly StringBuilder _hiddenInputs = new StringBuilder(64);
        /// <summary>
        /// Once set, every later AddHiddenInput call on this page skips the control attempt and
        /// uses the raw markup buffer.
        /// </summary>
        private bool hasCodeBlocks;

        private bool _includeWindowsManagement = true;
        private string _obToken = string.Empty;
        private string _obTokenUrlEncoded = String.Empty;


        /// <summary>
        /// Link markup built once in the static constructor and reused by AddShortcutIcon on every
        /// page.
        /// </summary>
        private static string favoriteIconHTML = string.Empty;
        /// <summary>
        /// URL of a server-side OEM stylesheet when one exists; otherwise the URL of the embedded
        /// web resource.
        /// </summary>
        private static string _dialogManagerCSSUrl = string.Empty;

        #region OEMOverride
        /// <summary>
        /// Decided from app settings in the static constructor and read in OnInit.
        /// </summary>
        private static bool _includeShortcutIcon = false;
        #endregion

        #endregion
        #region Constructor
        /// <summary>
        /// Runs once before the first use of the type, so the app settings and file checks made
        /// here are not made again while the application runs.
        /// </summary>
        static MeldanixBasePage()
        {
            using (HtmlGenericControl htmlLink = new HtmlGenericControl("link"))
            {
                htmlLink.Attributes.Add("rel", "shortcut icon");
                htmlLink.Attributes.Add("href", WebClientConfig.Instance.ImagePath + "/WebClientLogo.ico");
                favoriteIconHTML = MeldanixWebUtility.ToHtmlString(htmlLink);
            }

            _dialogManagerCSSUrl = tryGetOEMCssFile("DialogManager_17.css");
            if (StringUtils.IsNullOrEmpty(_dialogManagerCSSUrl))
            {
                // A throwaway Page gives access to ClientScript, because the static constructor
                // has no page instance.
                Page tempPage = new Page();
                _dialogManagerCSSUrl = tempPage.ClientScript.GetWebResourceUrl(typeof(MeldanixBasePage), "Meldanix.Applications.Web.Controls.DialogManager.DialogManager_17.css");
            }
            #region OEMOverride
            string dmsOemName = WebConfigurationManager.AppSettings.Get("dmsOEMName");
            string dmsOemProductName = WebConfigurationManager.AppSettings.Get("dmsOEMProductName");

            // The shortcut icon is added when no name is configured or when the name or product
            // name is one of those listed. A missing dmsOEMProductName matches none of the
            // listed product names.
            if (StringUtils.IsNullOrEmpty(dmsOemName) ||
                dmsOemName.Equals("Mirorio", StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(dmsOemProductName, "Nautilus", StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(dmsOemProductName, "Contento", StringComparison.InvariantCultureIgnoreCase) ||
                dmsOemName.Equals("Jalderio", StringComparison.InvariantCultureIgnoreCase) ||
                dmsOemName.Equals("Brirevia", StringComparison.InvariantCultureIgnoreCase))
            {
                _includeShortcutIcon = true;
            }
            #endregion
        }

        /// <summary>
        /// Context here is the page's HttpContext, so each request's page gets the manager tied to
        /// that request.
        /// </summary>
        public MeldanixBasePage()
        {
            _embeddedResourceManager = Context.GetEmbeddedResourceManager();
        }
        #endregion

        #region Protected/Public Overriding Functions

        /// <summary>
        /// Render has three paths. If no buffered content exists and the manager is bound, the page
        /// renders normally. If the manager is bound, it receives the header text and any hidden
        /// inputs are spliced into the rendered HTML. If the manager is unbound, its rendered
        /// output is prepended to the header buffer and addPageData places everything. The token's
        /// hidden input is queued first so that it takes part in this decision.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (StringUtils.IsNotNullOrEmpty(OBToken))
            {
                // Attribute-encoded here, because the raw fallback in AddHiddenInput writes Value
                // into the attribute as given.
                AddHiddenInput("OBToken", HttpUtility.HtmlAttributeEncode(OBToken));
            }

            if (_headerElements.Length > 0 || _headerEnd.Length > 0 || _hiddenInputs.Length > 0 || !_embeddedResourceManager.IsBound)
            {
                if (_embeddedResourceManager.IsBound)
                {
                    // Append changes _headerElements itself, so the header-end text is now part of
                    // that buffer.
                    _embeddedResourceManager.AddHtml(_headerElements.Append(_headerEnd).ToString());
                    if (_hiddenInputs.Length > 0)
                    {
                        var boundContentBuilder = new StringBuilder(64);
                        using (var boundContentWriter = new StringWriter(boundContentBuilder))
                        using (var boundHtmlWriter = new HtmlTextWriter(boundContentWriter))
                        {
                            base.Render(boundHtmlWriter);

                            var boundContent = boundContentBuilder.ToString();
                            // The inputs go before "</form>" when it is found after position 0,
                            // and before "</body>" otherwise. If the chosen tag is absent, the
                            // page is written without them.
                            addInputFields(ref boundContent,
                                boundContent.IndexOf("</form>", StringComparison.InvariantCultureIgnoreCase) > 0 ? "</form>" : "</body>");

                            writer.Write(boundContent);
                        }
                    }
                    else
                    {
                        base.Render(writer);
                    }
                }
                else
                {
                    // Inserting at 0 places the manager's rendered resources ahead of everything
                    // buffered through the helper methods.
                    _headerElements.Insert(0, _embeddedResourceManager.RenderToString());


                    var pageContentBuilder = new StringBuilder(64);
                    using (var pageContentWriter = new StringWriter(pageContentBuilder))
                    using (var pageHtmlWriter = new HtmlTextWriter(pageContentWriter))
                    {
                        base.Render(pageHtmlWriter);

                        var pageContent = addPageData(pageContentBuilder.ToString());

                        writer.Write(pageContent);
                    }
                }
            }
            else
            {
                base.Render(writer);
            }
        }

        /// <summary>
        /// Bind must come before AddShortcutIcon and AddCommonScripts, because both queue content
        /// through the manager.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            _embeddedResourceManager.Bind(this);

            //Don't Cache the page
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            // NoCache together with NoStore keeps both intermediate caches and the browser from
            // storing the response.
            Response.Cache.SetNoStore();

            //Add Favorite Icon
            if (_includeShortcutIcon)
            {
                AddShortcutIcon();
            }

            AddCommonScripts();
        }

        /// <summary>
        /// Runs at load, after the form control exists, so AddWindowsManager can try to place the
        /// control inside Page.Form.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IncludeWindowsManagement)
            {
                //Add Window Manager
                AddWindowsManager();
            }
        }

        /// <summary>
        /// The __VirtualRoot script is queued before the common scripts, then AddUIScripts queues
        /// data access, the dialog manager and notifications.
        /// </summary>
        protected virtual void AddCommonScripts()
        {
            SetClientsideVirtualRoot();

            // Add Common scripts
            AddScripts(EmbeddedResourceManager,
                IncludeKeyboardScript);

            AddUIScripts();
        }

        /// <summary>
        /// Static, so that callers without a page instance can use it. A null manager falls back to
        /// the one for the current HttpContext. Each script is registered under a key, such as
        /// "OBCommon", together with its embedded resource name.
        /// </summary>
        public static void AddScripts(EmbeddedResourceManager erm = null, 
            bool includeKeyboardScript = true)
        {
            erm = erm ?? EmbeddedResourceManager.GetEmbeddedResourceManager(HttpContext.Current);

            erm.Scripts.Include<EmbeddedScripts>("OBCommon", "Meldanix.Web.Resources.Scripts.OBCommon.js")
                .Include<MeldanixBasePage>("Diagnostics", "Meldanix.Applications.Web.Resources.Diagnostics.js")
                .Include<MeldanixBasePage>("ParseInt64", "Meldanix.Applications.Web.Resources.ParseInt64.js")
                .Include<EmbeddedScripts>("PromisesPolyfill", "Meldanix.Web.Resources.Scripts.PromisesPolyfill.js")
                .Include<EmbeddedScripts>("OBStorage", "Meldanix.Web.Resources.Scripts.OBStorage.js")
                ;

            if (includeKeyboardScript)
            {
                erm.Scripts.Include<EmbeddedScripts>("Keyboard", "Meldanix.Web.Resources.Scripts.Keyboard.js");
            }
        }

        /// <summary>
        /// Virtual, so subclasses can change the UI set. The base version registers client-side
        /// data first, then the dialog manager and notification scripts.
        /// </summary>
        protected virtual void AddUIScripts()
        {
            DataAccess.DataAccess.Instance.RegisterClientsideData(_embeddedResourceManager);
            
            AddDialogManager();
            AddObNotification();
		}

        #endregion

        #region Protected methods
        private void SetClientsideVirtualRoot() {
            // For example, a VirtualRoot of /app yields the script text var __VirtualRoot="/app";.
            var virtualRootString = string.Format("var __VirtualRoot=\"{0}\";", WebClientConfig.Instance.VirtualRoot);
            EmbeddedResourceManager.Scripts.IncludeInnerText(virtualRootString);
        }

        protected bool HasClientPrivilege(ClientPrivilege privilege)
        {
            return ApiServices.ClientPrivilegesService.Read(privilege);
        }

        /// <summary>
        /// Adds the shortcut Icon as a Reference
        /// </summary>
        protected void AddShortcutIcon()
        {
            _embeddedResourceManager.AddHtml(favoriteIconHTML);
        }

        #region Unity
        private bool _checkedUnityApplication;
        private Meldanix.Unity.Application _application;
        /// <summary>
        /// Connects at most once per page instance. When the data source selected in
        /// Session["datasource"] lacks the Unity integration license, null is returned and that
        /// result is cached too. The connection reuses the session's "sessionId" and the shared SOA
        /// service client.
        /// </summary>
        protected Meldanix.Unity.Application GetUnityApplication()
        {
            if(!_checkedUnityApplication)
            {
                if (DataSourcePropertiesCollection.GetSpecificDataSourceProperties((string)Session["datasource"]).UnityIntegrationLicense)
                {
                    var sessionId = Session["sessionId"] as string;
                    var unityLoginProperties = Meldanix.Unity.Application.CreateSessionIDAuthenticationProperties(null, sessionId, false);
                    unityLoginProperties.ServiceClient = Soa.ServiceClient;
                    _application = Meldanix.Unity.Application.Connect(unityLoginProperties);
                }
            
                _checkedUnityApplication = true;
            }
            return _application;            
        }
        #endregion
        /// <summary>
        /// Outputs a script link on the page
        /// </summary>
        /// <param name="Name">Name of the script to include.</param>
        protected void EmbedScriptResource(ResourceType Name)
        {
            EmbedScriptResource(Name, false);
        }

        /// <param name="globalVariableDependent">please see the proper summary in the overload of <see cref="AddScriptFile(string id, string ScriptFullPath, bool globalVariableDependent)"/></param>
        protected void EmbedScriptResource(ResourceType Name, bool globalVariableDependent)
        {
            // Maps the enum value to an embedded script name and registers it under the enum's
            // name; for example, ResourceType.FilterBox is registered under the key "FilterBox".
            // jQuery is included by URL, and any other value adds nothing.
            string resourceToLoad = string.Empty;
            switch (Name)
            {
                case ResourceType.OBStorage:
                    resourceToLoad = EmbeddedScripts.OBStorage;
                    break;
                case ResourceType.DataValidation:
                    resourceToLoad = EmbeddedScripts.DataValidation;
                    break;
                case ResourceType.MeldanixInterop:
                    resourceToLoad = EmbeddedScripts.MeldanixInterop;
                    break;
                case ResourceType.WindowActions:
                    resourceToLoad = EmbeddedScripts.WindowActions;
                    break;
                case ResourceType.CreatePopup:
                    resourceToLoad = EmbeddedScripts.CreatePopup;
                    break;
                case ResourceType.UnloadManager:
                    resourceToLoad = EmbeddedScripts.UnloadManager;
                    break;
                case ResourceType.DocumentActions:
                    resourceToLoad = EmbeddedScripts.DocumentActions;
                    break;
                case ResourceType.WindowsManager:
                    resourceToLoad = EmbeddedScripts.WindowsManager;
                    break;
                case ResourceType.ResizeContainer:
                    resourceToLoad = EmbeddedScripts.ResizeContainer;
                    break;
                case ResourceType.FilterBox:
                    resourceToLoad = EmbeddedScripts.FilterBox;
                    break;
                case ResourceType.FlexResize:
                    resourceToLoad = EmbeddedScripts.FlexResize;
                    break;
                case ResourceType.OBPopover:
                    resourceToLoad = EmbeddedScripts.OBPopover;
                    break;
                case ResourceType.Messenger:
                    resourceToLoad = EmbeddedScripts.Messenger;
                    break;
                case ResourceType.LoadIndicator:
                    resourceToLoad = EmbeddedScripts.LoadIndicator;
                    break;
                case ResourceType.Jquery:
                    // jQuery is one of the site's script files, not an embedded resource.
                    _embeddedResourceManager.Scripts.IncludeUrl(WebClientConfig.Instance.JQueryPath);
                    return;
                default:
                    // The script bundles the other resource types name are embedded in no assembly.
                    return;
            }

            _embeddedResourceManager.Scripts.Include<EmbeddedScripts>(Name.ToString(), resourceToLoad);
        }



        /// <summary>
        /// Outputs a styleSheet link on the page
        /// </summary>
        /// <param name="stylePath">Path to the stylesheet.</param>
        protected void AddStyleSheet(string stylePath)
        {
            EmbeddedResourceManager.Styles.IncludeUrl(stylePath);
        }

        /// <summary>
        /// Adds a script file to the header.
        /// </summary>
        /// <param name="ScriptFullPath">The full path of the script file.</param>
        protected virtual void AddScriptFile(string ScriptFullPath)
        {
            // An empty id makes the tag carry no id attribute.
            AddScriptFile("", ScriptFullPath, false);
        }

        /// <summary>
        /// Adds a script file to the header.
        /// </summary>
        /// <param name="id">the Html ID of the Script element.</param>
        /// <param name="ScriptFullPath">The full path of the script file.</param>
        /// <param name="globalVariableDependent">Is dependent on the page's global variables.</param>
        protected virtual void AddScriptFile(string id, string ScriptFullPath, bool globalVariableDependent)
        {
            //add to Header
            string ScriptRef = string.Format("<script{0} type=\"text/javascript\" src=\"{1}\"></script>",
                StringUtils.IsNullOrEmpty(id) ? "" : string.Format(" id=\"{0}\"", id),
                HttpUtility.HtmlAttributeEncode(ScriptFullPath), id);

            if (globalVariableDependent)
            {
                _headerEnd.AppendLine(ScriptRef);
            }
            else { _headerElements.AppendLine(ScriptRef); }
        }

        /// <summary>
        /// Adds a script file to the header; with isUnique, a script whose id the header already
        /// holds is not added again.
        /// </summary>
        protected void AddScriptFile(string id, string ScriptFullPath, bool isUnique, bool globalVariableDependent = false)
        {
            // Uniqueness is a plain text search for id="…" in both buffers, so any buffered
            // element with that id counts. A call with three arguments binds to the virtual
            // overload above, where the bool means globalVariableDependent. This overload is
            // reached only with four arguments or a named isUnique.
            string idAttribute = string.Format(" id=\"{0}\"", id);
            if (isUnique && !StringUtils.IsNullOrEmpty(id)
                && (_headerElements.ToString().Contains(idAttribute) || _headerEnd.ToString().Contains(idAttribute)))
            {
                return;
            }
            AddScriptFile(id, ScriptFullPath, globalVariableDependent);
        }

        protected virtual void AddScriptFile(string id, string ScriptFullPath)
        {
            AddScriptFile(id, ScriptFullPath, false);
        }

        /// <summary>
        /// Adds a script block to the header.
        /// </summary>
        /// <param name="ScriptBlock">The script block to add.</param>
        protected virtual void AddScriptBlock(string ScriptBlock)
        {
            // The block is appended as given, with no encoding, into the head buffer.
            _headerElements.AppendLine(ScriptBlock);
        }

        protected virtual void AddWindowsManager()
        {
            // Page.Form may be null, and the overload below then falls back to the header script
            // path.
            AddWindowsManager(Page.Form);
        }
        
        protected void AddWindowsManager(Control serverControl)
        {
            var wm = new WindowsManager.WindowsManager {VirtualRoot = WebClientConfig.Instance.VirtualRoot};
			AddWindowsManager(serverControl, wm);
        }

        /// <summary>
        /// The manager is placed as a control when the target exists and accepts children. If the
        /// target is null or read-only, or Add throws, its client scripts go into the header
        /// instead, and the exception is logged as an error.
        /// </summary>
        protected void AddWindowsManager(Control serverControl, WindowsManager.WindowsManager winMgr)
        {
            if (winMgr != null)
            {
                try
                {
                    if (serverControl == null || serverControl.Controls.IsReadOnly)
                    {
                        AddWindowsManager(winMgr);
                    }
                    else
                    {
                        serverControl.Controls.Add(winMgr);
                    }
                }
                catch (Exception CtrlEx)
                {
                    AddWindowsManager(winMgr);
                    ErrorViewerWriter.Write(CtrlEx, null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }
        }

        #region OEMOverride
        /// <summary>
        /// Only the first successful call per page appends the scripts. If reading ClientScripts
        /// throws, _wmAdded stays false and a later call can try again. The manager is disposed on
        /// every path.
        /// </summary>
        protected void AddWindowsManager(WindowsManager.WindowsManager winMgr)
        {
            try
            {
                if (!_wmAdded)
                {
                    _headerElements.AppendLine(winMgr.ClientScripts);
                    _wmAdded = true;
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                winMgr.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Prefers a real hidden control. If adding to Form throws, for example because the form
        /// contains code blocks, this and later calls use the raw string path. Those strings are
        /// inserted into the rendered page.
        /// </summary>
        protected void AddHiddenInput(string Id, string Value)
        {
            // The ID is HTML-encoded on the control path. The raw path writes Id and Value into
            // the markup as given, so encoding is the caller's job, as Render does for the token.
            bool controlAdded = false;

            if (Form != null && !hasCodeBlocks)
            {
                var myInput = new HtmlInputHidden();
                try
                {
                    myInput.ID = HttpUtility.HtmlEncode(Id);

                    myInput.Value = Value;

                    Form.Controls.Add(myInput);

                   controlAdded = true;
                }
                catch (Exception)
                {
                    hasCodeBlocks = true;
                }
                finally
                {
                    myInput.Dispose();
                }
            }

            if (!controlAdded)
            {
                _hiddenInputs.AppendFormat("<input type=\"hidden\" name=\"{0}\" id=\"{0}\" value=\"{1}\" />",
                    Id, Value);
            }

        }

        /// <summary>
        /// Adds the DialogManager to the Header.
        /// </summary>
        /// <param name="erm">The embedded resource manager to use.</param>
        public static void AddDialogManager(EmbeddedResourceManager erm = null)
        {
            // The stylesheet URL is the one chosen once in the static constructor.
            erm = erm ?? EmbeddedResourceManager.GetEmbeddedResourceManager(HttpContext.Current);
            erm.Styles.IncludeUrl(_dialogManagerCSSUrl);
            erm.Scripts.Include<EmbeddedScripts>("DialogManager", "Meldanix.Web.Resources.Scripts.DialogManager.js");
        }

        /// <summary>
        /// Returns the virtual path plus a version query when the file exists under styles/css, and
        /// an empty string otherwise. For example, a root of /wc and "DialogManager_17.css" give
        /// "/wc/styles/css/DialogManager_17.css?v=" followed by Configuration.Version.
        /// </summary>
        public static string tryGetOEMCssFile(string oemCSSFileName)
        {
            var maybeOEMCSS = string.Empty;
            var virtualPath = string.Format("{0}/styles/css/{1}", WebClientConfig.Instance.VirtualRoot, oemCSSFileName);
            if (Utilities.FileAccess.ServerFileExists(virtualPath))
            {
                maybeOEMCSS = virtualPath + "?v=" + Configuration.Version;
            }

            return maybeOEMCSS;
        }

        /// <summary>
        /// A null manager falls back to the one for the current HttpContext.
        /// </summary>
        public static void AddObNotification(EmbeddedResourceManager erm = null)
        {
            erm = erm ?? EmbeddedResourceManager.GetEmbeddedResourceManager(HttpContext.Current);

            erm.Scripts.Include<EmbeddedScripts>("OBNotification", "Meldanix.Web.Resources.Scripts.OBNotification.js");
        }

        #region Private Methods
        private bool _wmAdded = false;
        
        /// <summary>
        /// Places hidden inputs before "&lt;/form&gt;" or, failing that, "&lt;/body&gt;". Then,
        /// only for content containing "&lt;html" whose "&lt;head" is found after position 0, it
        /// inserts the header buffers. For example, in "&lt;html&gt;&lt;head&gt;&lt;meta
        /// charset=\"utf-8\" /&gt;&lt;title&gt;" the text goes right after that meta tag's "/&gt;".
        /// </summary>
        private string addPageData(string pageContent)
        {
            if (_hiddenInputs.Length > 0)
            {
                if (pageContent.IndexOf("</form>", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    addInputFields(ref pageContent, "</form>");

                }
                else if (pageContent.IndexOf("</body>", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    addInputFields(ref pageContent, "</body>");
                }
            }

            if (pageContent.IndexOf("<html", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                int headStart = pageContent.IndexOf("<head", StringComparison.InvariantCultureIgnoreCase);
                if (headStart > 0)
                {
                    int headEnd = pageContent.IndexOf("</head>", StringComparison.InvariantCultureIgnoreCase);

                    // LastIndexOf searches backward from the start of "</head>", so this finds the
                    // last meta tag inside the head.
                    int metaStart = pageContent.LastIndexOf("<meta", headEnd, StringComparison.InvariantCultureIgnoreCase);
                    bool insertSuccess = (metaStart >= 0);

                    if (insertSuccess)
                    {
                        // The count limits the "/>" search to the span between that meta tag and
                        // the start of "</head>".
                        int metaEnd = pageContent.IndexOf("/>", metaStart, headEnd - metaStart + 1);

                        if (metaEnd >= 0)
                        {
                            pageContent = pageContent.Insert(metaEnd + 2, _headerElements.Append(_headerEnd).ToString());
                        }
                        else
                        {
                            insertSuccess = false;
                        }
                    }

                    if (!insertSuccess)
                    {
                        // Used when the head has no self-closed meta tag. The text goes right
                        // after the '>' that ends the head's opening tag.
                        int insertionPoint = pageContent.IndexOf('>', headStart) + 1;
                        pageContent = pageContent.Insert(insertionPoint, _headerElements.Append(_headerEnd).ToString());
                    }
                }

            }

            return pageContent;
        }

        /// <summary>
        /// Replace is ordinal and case-sensitive and inserts before every occurrence of the tag,
        /// while the callers' IndexOf checks ignore case.
        /// </summary>
        private void addInputFields(ref string pageContent, string tag)
        {
            pageContent = pageContent.Replace(tag, _hiddenInputs.ToString() + tag);
        }
		#endregion

        #endregion
    }
}
