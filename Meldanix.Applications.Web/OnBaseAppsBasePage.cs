/*
 * Base page that collects page variables and script fragments during the page life cycle and emits
 * them as one inline script at pre-render. OnLoad adds the standard page script, adds the desktop
 * host scripts when required, and pings the heartbeat. OnPreRender stops the page with a localized
 * message when there is no core session ID. Otherwise it adds flags and tokens as page variables
 * and builds the script: an immediately invoked function calling Page.Merge with the serialized
 * variables, followed by the blocks collected through AddScriptBlock. Page variables keep the
 * first value set for each name.
 */
#region -- Using --

using System;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Net;
using Meldanix.Applications.Web.Extensions;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Applications.Web.WindowsManager;
using Meldanix.Public.Generic;
using Meldanix.Unity;

#endregion



namespace Meldanix.Applications.Web
{
    public class OnBaseAppsBasePage : MeldanixBasePage
    {
        #region -- Protected Properties --
        /// <summary>
        /// Setting the title also records it, JavaScript-encoded, as the "Title" page variable.
        /// AddPageVariable keeps the first value, so only the first title set reaches that
        /// variable; later values change only _pageTitle.
        /// </summary>
        protected string PageTitle
        {
            get
            {
                return this._pageTitle;
            }
            set
            {
                this._pageTitle = value;
                AddPageVariable("Title", HttpUtility.JavaScriptStringEncode(this._pageTitle));
            }
        }

        protected WebClientConfig WebConfiguration
        {
            get
            {
                return WebClientConfig.Instance;
            }
        }

        /// <summary>
        /// Unless set explicitly, defaults to the opposite of AllowViewSource, which is read once
        /// and cached in _contextMenu.
        /// </summary>
        protected bool DisableContextMenu
        {
            set
            {
                this._contextMenu = value;
            }
            get
            {
                if (!this._contextMenu.HasValue)
                {
                    this._contextMenu = !WebConfiguration.AllowViewSource;
                }

                return this._contextMenu.Value;
            }
        }

        /// <summary>
        /// Write-only and true by default. Setting it to false skips the three function-key page
        /// variables at pre-render.
        /// </summary>
        protected bool DisableFunctionKeys
        {
            set
            {
                this._disableFunctionKeys = value;
            }
        }

        /// <summary>
        /// When true, OnLoad adds the desktop host client scripts, so it must be set before OnLoad
        /// runs to take effect.
        /// </summary>
        protected bool DesktopHostClientRequired
        {
            get
            {
                return this._desktopHostClientRequired;
            }
            set
            {
                this._desktopHostClientRequired = value;
            }
        }
        #endregion

        #region -- Private Properties --
        protected DesktopHostLoader desktopHostLoader;
        private bool _preventDropEvent = true;
        /// <summary>
        /// Opens an immediately invoked function; addScripts later appends the Page.Merge call and
        /// the closing "})();".
        /// </summary>
        private StringBuilder onloadScript = new StringBuilder("(function(){");
        /// <summary>
        /// OrderedDictionary keeps insertion order, so the variables are serialized in the order
        /// they were added.
        /// </summary>
        private OrderedDictionary pageVariables = new OrderedDictionary();
        /// <summary>
        /// Bodies passed to AddScriptBlock with InSeperateBlock false. They are appended after the
        /// closing "})();", outside the function.
        /// </summary>
        private StringBuilder scriptBlocks = new StringBuilder();
        private string _pageTitle = string.Empty;
        private bool? _contextMenu;
        private bool _desktopHostClientRequired;
        /// <summary>
        /// Numbers the ids of generated script tags so each one differs within the page.
        /// </summary>
        private int scriptCtr = 0;
        private bool _disableFunctionKeys = true;
        #endregion

        #region -- Instantiation --
        public OnBaseAppsBasePage()
        {
            this.desktopHostLoader = new DesktopHostLoader(EmbeddedResourceManager);
        }
        #endregion

        #region -- Overrided Page Events --
        protected override bool IncludeKeyboardScript
        {
            get { return false; }
        }

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
        }

        /// <summary>
        /// The page script is added first, then the desktop host scripts, then the heartbeat.
        /// base.OnLoad runs last, so Load handlers run after all of these.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.addWebPageScript();

            if (this.DesktopHostClientRequired)
            {
                this.desktopHostLoader.addDesktopHostClientScripts();
            }

            OnBaseAppsBasePage.heartBeat();

            base.OnLoad(e);
        }

        protected string CoreSessionID
        {
            get
            {
                return this.GetCoreSessionID() ?? string.Empty;
            }
        }

        /// <summary>
        /// Without a core session ID, the localized message is written and flushed and the rest of
        /// the output is suppressed. base.OnPreRender and addScripts are then skipped.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            if (string.IsNullOrEmpty(CoreSessionID))
            {
                Response.Write(Localization.Localize("STR_RC_SESSION_REQUIRED", EscapeType.HTML));
                Response.Flush();
                Response.SuppressContent = true;
                return;
            }
            base.OnPreRender(e);
            this.addScripts();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
        }
        #endregion

        #region -- Protected Members --

        protected override void AddWindowsManager()
        {
            AddWindowsManager(new WindowsManager.WindowsManager()
            {
                VirtualRoot = WebConfiguration.VirtualRoot,
                WinManagerConfigPath = WebConfiguration.VirtualRoot + "/Scripts/WindowsManagerConfiguration.xml?version=" + WebConfiguration.Version
            });
        }

        protected override void AddScriptFile(string scriptPath)
        {
            AddScriptFile("", scriptPath);
        }

        /// <summary>
        /// Paths to webresource.axd are passed to GetScriptPath with false as the second argument;
        /// all other paths use its one-argument form.
        /// </summary>
        protected override void AddScriptFile(string id, string scriptPath)
        {
            if(Regex.IsMatch(scriptPath, @"webresource\.axd", RegexOptions.IgnoreCase ))
            {
                base.AddScriptFile(id, WebPath.GetScriptPath(scriptPath, false));
            }
            else
            {
                base.AddScriptFile(id, WebPath.GetScriptPath(scriptPath));
            }
        }

        /// <summary>
        /// With InSeperateBlock false, any surrounding script tag is stripped and the body joins
        /// the single inline script built at pre-render. With true, the block is registered on its
        /// own and wrapped in a numbered script tag when it has none.
        /// </summary>
        protected void AddScriptBlock(string ScriptBlock, bool InSeperateBlock)
        {
            if (!InSeperateBlock)
            {
                this.scriptBlocks.AppendLine(stripScriptTag(ScriptBlock));
            }
            else
            {
                base.AddScriptBlock(addScriptTag(ScriptBlock));
            }
        }

        /// <summary>
        /// Throws unless the session holds a LoginContext sharing at least one flag with
        /// RequiredSessionContext. The message names the page recorded under "LoginPage".
        /// </summary>
        protected void ApplicationSessionGuard(Login.Context RequiredSessionContext)
        {
            if (Session["LoginContext"] == null || (((Login.Context)Session["LoginContext"]) & RequiredSessionContext) == 0)
            {
                throw new Exception(string.Format("Unauthorized Access: Invalid Session Context (Logged In From: {0})",
                    Session["LoginPage"]));
            }
        }

        /// <summary>
        /// A name already present is ignored, so the first value for each name wins.
        /// </summary>
        public void AddPageVariable(string variable, object value)
        {
            if (!this.pageVariables.Contains(variable))
            {
                this.pageVariables.Add(variable, value);
            }
        }
        #endregion

        #region -- Storage --
        private void disableFunctionKeys()
        {
            this.AddPageVariable("IsDebugging", System.Web.HttpContext.Current.IsDebuggingEnabled);
            this.AddPageVariable("AllowedFunctionKeyList", this.WebConfiguration["AllowedFunctionKeyList"]);
            this.AddPageVariable("DisableFunctionKeys", true);
        }

        protected static void heartBeat()
        {
            MeldanixWebUtility.Heartbeat.Ping();
        }

        private void addStyleSheet()
        {
            EmbeddedResourceManager.Styles.IncludeUrl(
                WebConfiguration.NimbusCssPath(
                    Convert.ToBoolean(Session["darkmode"])
                )
            );
        }

        /// <summary>
        /// When the input contains a script start tag, returns only the text inside the first
        /// script element. Example: "&lt;script&gt;a();&lt;/script&gt;" becomes "a();". Input with
        /// no script tag comes back unchanged.
        /// </summary>
        private string stripScriptTag(string script)
        {
            if (Regex.IsMatch(script, @"<script.*?>(.*?)", RegexOptions.IgnoreCase))
            {
                Regex regex = new Regex(@"<script.*?>(.*?)</script>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                script = regex.Match(script).Groups[1].ToString();
            }
            return script;
        }

        private string addScriptTag(string script)
        {
            if (!Regex.IsMatch(script, @"<script.*?>(.*?)", RegexOptions.IgnoreCase))
            {
                script =
                    string.Format("<script id=\"WebClientBase{2}\" type='text/javascript'>{0}{1}{0}</script>",
                                  Environment.NewLine, script,this.scriptCtr++);
            }
            return script;

        }

        private void addWebPageScript()
        {
            EmbeddedResourceManager.Scripts.Include<WebClientBase>("WebPageScripts", "Meldanix.Applications.Web.ClientBase.WebPageScripts.js");
        }

        /// <summary>
        /// Runs from OnPreRender. Variables added after Page.Merge is serialized here never reach
        /// the client.
        /// </summary>
        private void addScripts()
        {
            if (this._disableFunctionKeys)
            {
                this.disableFunctionKeys();
            }

            if(this.DisableContextMenu)
            {
                this.AddPageVariable("DisableContextMenu", this.DisableContextMenu);
            }

            if (this._preventDropEvent)
            {
                this.AddPageVariable("PreventDropEvent", this._preventDropEvent);
            }

            this.AddPageVariable("__OBToken", OBToken);
            AddPageVariable("InvalidSessionStatusCode", Convert.ToInt64(HttpStatusCode.Conflict));
            AddPageVariable("CloseWindowOnInvalidSession", false);

            // Serialized with the shared ScriptSerializer, so the OrderedDictionary becomes one
            // object whose keys are the variable names.
            this.onloadScript.Append($"Page.Merge({MeldanixWebUtility.ScriptSerializer.Serialize(this.pageVariables)});");
            this.onloadScript.Append("})();");


            if (IsOrigin)
            {
                AddScriptFile("InvalidSessionHandler", WebPath.GetScriptPath("/Scripts/InvalidAppServerSessionHandler.js"), isUnique: true);
            }


            // The merged function and the collected script blocks go out together as one inline
            // script.
            EmbeddedResourceManager.Scripts.IncludeInnerText(this.onloadScript.Append(this.scriptBlocks).ToString());


        }
        #endregion
    }
}
