/*
 * Emits a client-side context menu as literal script and stylesheet tags inside the control's own
 * container element. The static constructor resolves the stylesheet URL once for all instances,
 * preferring an OEM file and falling back to the embedded resource. CreateChildControls adds the
 * shared script and stylesheet links, a global settings script with RTL and culture-based fonts,
 * and, when instance initialization is on, a startup script. That script serializes Items,
 * AttachedElements and EventTypes into a settings object, builds the menu, and defines the init
 * function that attaches events and runs PostOnLoadFunctions. Settings and CreateIFrameMenu must
 * be applied before child controls are created, because they are read only then.
 */
namespace Meldanix.Controls.Web.ContextMenu
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Web.UI;
    using Meldanix.Applications.Web;
    using Meldanix.Applications.Web.Utilities;
    using System.Globalization;

    /// <summary>
    /// Represents a context menu control.
    /// </summary>
    /// <remarks>Supported by core libraries: Meldanix.Controls.Web.</remarks>
    public class ContextMenu : MeldanixWebControl
    {
        #region Fields

        /// <summary>
        /// When false, CreateChildControls emits only the shared resources and global settings,
        /// with no per-instance variable, settings object or init function.
        /// </summary>
        private bool _intializeInstance = true;
        private List<string> attachedElements = new List<string>();
        /// <summary>
        /// Defaults to the browser's right-click event; the list is serialized as eventTypes in the
        /// settings object.
        /// </summary>
        private List<string> eventTypes = new List<string>() { "contextmenu" };
        private List<string> postOnLoadFunctions = new List<string>();
        private List<ContextMenuItem> items = new List<ContextMenuItem>();
        private bool attachInitScript = true;
        /// <summary>
        /// Static, so every instance on every page shares the stylesheet URL and link tag built
        /// once in the static constructor.
        /// </summary>
        private static string _contextMenuCSSUrl = string.Empty;
        private static string _stylesheetLink = string.Empty;
        public static readonly string ScriptInitMethodName;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// ASP.NET creates controls declared in markup through a parameterless constructor; this
        /// one chains to instance initialization being on.
        /// </summary>
        public ContextMenu() : this(true)
        {
        }

        public ContextMenu(bool initializeInstance = true)
        {
            _intializeInstance = initializeInstance;
        }

        /// <summary>
        /// Runs once per application domain before first use, so an OEM stylesheet added later is
        /// not picked up until the domain restarts.
        /// </summary>
        static ContextMenu()
        {
            // apply OEM CSS
            _contextMenuCSSUrl = MeldanixBasePage.tryGetOEMCssFile("ContextMenuStyle.css");

            // The temporary Page exists only to reach ClientScript.GetWebResourceUrl, because no
            // request page is available in a static constructor.
            if (StringUtils.IsNullOrEmpty(_contextMenuCSSUrl))
            {
                // if no OEM "ContextMenuStyle.css" is found, we default to the embedded one
                System.Web.UI.Page _tempPage = new System.Web.UI.Page();
                _contextMenuCSSUrl = _tempPage.ClientScript.GetWebResourceUrl(typeof(ContextMenu), "Meldanix.Controls.Web.ContextMenu.Stylesheets.ContextMenuStyle.css");
            }

            // The fixed id 'ContextMenu' is the same for every instance, so several menus on one
            // page render several link tags with the same id.
            _stylesheetLink = string.Format("<link id='ContextMenu' rel='stylesheet' href='{0}' />", _contextMenuCSSUrl);

            // the name of the JavaScript method to call on page load for initializing the context menu
            ScriptInitMethodName = "InitContextMenuControl";
        }
        #endregion Constructors

        #region Properties

        public List<string> AttachedElements
        {
            get { return attachedElements; }
            set { attachedElements = value; }
        }

        public List<string> EventTypes
        {
            get { return eventTypes; }
            set { eventTypes = value; }
        }

        public List<string> PostOnLoadFunctions
        {
            get { return postOnLoadFunctions; }
            set { postOnLoadFunctions = value; }
        }

        public List<ContextMenuItem> Items
        {
            get { return items; }
            set { items = value; }
        }

        public bool AttachInitScript
        {
            get { return attachInitScript; }
            set { attachInitScript = value; }
        }

        private string ScriptPath
        {
            get
            {
                // Needs the control to be on a page, because it reads Page.ClientScript; it is
                // only read from CreateChildControls.
                return this.Page.ClientScript.GetWebResourceUrl(typeof(ContextMenu), scriptResource);
            }
        }

        #endregion Properties

        private const string scriptResource = "Meldanix.Controls.Web.ContextMenu.Scripts.ContextMenuClientScript.js";

        #region Methods

        /// <summary>
        /// Creates child controls here if nothing has built them yet, so the literal tags exist
        /// before the base class renders them.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (!ChildControlsCreated)
            {
                CreateChildControls();
            }
            base.Render(writer);
        }

        /// <summary>
        /// The id and path are inserted without escaping and wrapped in newlines, so each script
        /// tag starts on its own line in the output.
        /// </summary>
        private System.Web.UI.LiteralControl GetScriptLiteral(string id, string path)
        {
            return new System.Web.UI.LiteralControl(string.Format("{2}<script id='{0}' type='text/javascript' language='javascript' src='{1}'></script>{2}", id, path, Environment.NewLine));
        }

        protected override void CreateChildControls()
        {
            // The child literals are added in order, so the popup script, stylesheet and menu
            // script tags come before the inline scripts that use window.contextMenu.
            base.CreateChildControls();
            System.Web.Script.Serialization.JavaScriptSerializer ser = new System.Web.Script.Serialization.JavaScriptSerializer();

            // render script and stylesheet links
            this.Controls.Add(GetScriptLiteral("PopupScript", this.Page.ClientScript.GetWebResourceUrl(typeof(EmbeddedScripts), "Meldanix.Web.Resources.Scripts.CreatePopup.js")));
            this.Controls.Add(new System.Web.UI.LiteralControl(_stylesheetLink));
            this.Controls.Add(GetScriptLiteral("ContextMenuScript", ScriptPath));

            // render the div container that is the "root" of the context menu
            this.Attributes.Add("class", "contextMenuContainer hiddenContainer");

            int fontSize = 13;
            string fontFamily = "Roboto, Arial, sans-serif";

            // if font needed for Arabic, Japanese, Korean, or Chinese 
            string cultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;
            // Normalizes the culture name to a three-character language prefix. For example,
            // "ja-JP" gives "ja-", the neutral "ja" gives "ja-", and the invariant culture ""
            // gives "-", which matches no case and keeps the 13px Roboto default.
            string culture = cultureName.Length >= 3 ? cultureName.Substring(0, 3) : cultureName + "-";
            switch (culture)
            {
                case "ar-":
                    fontSize = 12;
                    fontFamily = "Roboto, 'Noto Kufi Arabic', Tahoma, sans-serif";
                    break;
                case "ja-":
                    fontSize = 12;
                    fontFamily = "Roboto, 'Meiryo UI', 'MS UI Gothic', 'MS PGothic', sans-serif";
                    break;
                case "ko-":
                    fontSize = 12;
                    fontFamily = "Roboto, 'Malgun Gothic', 'Batang', 'Dotum', sans-serif";
                    break;
                case "zh-":
                    fontSize = 12;
                    fontFamily = "Roboto, 'SimHei', 'SimSun', sans-serif";
                    break;
            }

            // render properties of the context menu to the DOM for retrieval by client-side script
            StringBuilder css = new StringBuilder();
            css.AppendLine("window.contextMenu.resources = {};");
            // The URL is placed as-is between single quotes, while the values below go through
            // JavaScriptSerializer and come out as JSON literals such as true or a quoted string.
            css.AppendFormat("window.contextMenu.resources.stylesheetUrl = '{0}';", _contextMenuCSSUrl);
            css.AppendLine("window.contextMenu.globalSettings = {};");
            css.AppendFormat("window.contextMenu.globalSettings.isRTL = {0};", ser.Serialize(Locale.IsRTL));
            css.AppendFormat("window.contextMenu.globalSettings.fontSize = {0};", ser.Serialize(fontSize));
            css.AppendFormat("window.contextMenu.globalSettings.fontFamily = {0};", ser.Serialize(fontFamily));
            Controls.Add(new System.Web.UI.LiteralControl(string.Format("<script type='text/javascript' language='javascript'>{0}</script>", css.ToString())));

            // initialize instance and attach events
            if (_intializeInstance)
            {
                StringBuilder menuScript = new StringBuilder();
                menuScript.AppendLine("// object instance of the context menu");
                // The JavaScript variable is named after ClientID, so each menu instance gets its
                // own global object and settings variable.
                menuScript.AppendFormat("var {0} = null;", this.ClientID);
                menuScript.AppendLine();
                menuScript.AppendLine("// JSON object serialized from server-side menu items");
                // Doubled braces are literal braces in string.Format. ContextMenuItem's lowercase
                // property names are serialized as they stand, so they become the item keys the
                // client script receives.
                menuScript.AppendFormat("var {0}Settings = {{ elementId: '{0}', items: {1}, attachElements: {2}, eventTypes: {3}, rootDocument: null }}", this.ClientID, ser.Serialize(Items), ser.Serialize(AttachedElements), ser.Serialize(EventTypes));
                menuScript.AppendLine();
                // Construction is tried right away but errors are swallowed, so if the menu script
                // is not usable yet, the variable stays null and the init function below builds
                // the menu at load time.
                menuScript.AppendLine("try");
                menuScript.AppendLine("{");
                menuScript.AppendLine(string.Format("{0} = new contextMenu({0}Settings); ", this.ClientID));
                menuScript.AppendLine("}");
                menuScript.AppendLine("catch (e) { }");
                menuScript.AppendLine();
                menuScript.AppendLine("function " + ScriptInitMethodName + "()");
                menuScript.AppendLine("{");
                menuScript.AppendLine(string.Format("if ({0}==null)", this.ClientID));
                menuScript.AppendLine("{");
                menuScript.AppendLine(string.Format("{0} = new contextMenu({0}Settings); ", this.ClientID));
                menuScript.AppendLine("}");
                menuScript.AppendLine(string.Format("{0}.attachMenuEvents();", this.ClientID));
                // PostOnLoadFunctions is read only here, so functions added after
                // CreateChildControls has run never reach the page.
                menuScript.AppendLine(GetPostLoadEventsScript());
                menuScript.AppendLine("};");

                // With AttachInitScript false, the init function is defined but never wired up,
                // and something else on the page must call it.
                if (AttachInitScript)
                {
                    menuScript.AppendLine("// In some cases where the page is loaded via document.write, script resources may not be available, so do feature detection first.");
                    // Hooks page load through the first mechanism present: the $OB helper, then
                    // the standard addEventListener, then the older attachEvent.
                    menuScript.AppendLine("if (window.$OB) { $OB(window).addEvent('load', " + ScriptInitMethodName + "); }");
                    menuScript.AppendLine("else if (window.addEventListener) { addEventListener('load', " + ScriptInitMethodName + ", false); }");
                    menuScript.AppendLine("else if (window.attachEvent) { attachEvent('onload', " + ScriptInitMethodName + "); }");
                }

                Controls.Add(new System.Web.UI.LiteralControl(string.Format("{1}<script id='{2}StartupScript' type='text/javascript' language='javascript'>{0}</script>{1}", menuScript.ToString(), Environment.NewLine, this.ClientID)));
            }

            // Marking the controls as created stops Render and EnsureChildControls from building
            // the literals a second time.
            this.ChildControlsCreated = true;
        }

        private string GetPostLoadEventsScript()
        {
            StringBuilder sb = new StringBuilder(128);
            // Each entry is appended verbatim on its own line inside the init function, after
            // attachMenuEvents, so each must be a complete JavaScript statement.
            if (PostOnLoadFunctions.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine("// call each function in the context menu's PostOnLoadFunctions collection");
                foreach (string script in PostOnLoadFunctions)
                {
                    sb.AppendLine(script);
                }
                sb.AppendLine();
                return sb.ToString();
            }
            else return string.Empty;
        }

        /// <summary>
        /// Creates a context menu whose events are tied to an iframe and its contained elements
        /// </summary>
        /// <param name="iframeID">The ID of the iframe</param>
        public void CreateIFrameMenu(string iframeID)
        {
            // Only has effect if called before child controls are created and with instance
            // initialization on. The queued statement runs inside the init function and replaces
            // the window-level menu variable with the iframe menu built from the same settings.
            PostOnLoadFunctions.Add(
                string.Format(@"
                // reassign reference so scripts expecting the menu can still access it through the alias
                window.{0} = window.{0}.createIFrameMenu('{1}', {0}Settings);", this.ClientID, iframeID));
        }

        #endregion Methods
    }
}
