/*
 * A web control that sets up the client-side window manager, either by registering embedded
 * scripts and an init call with the page during prerender or by returning the same kind of markup
 * as a string from ClientScripts. Both paths build the init call in GenerateInitScripts. That
 * method reads a control window name kept in session state, and the request that first creates
 * that name marks its instance as root. The name is cached on the instance after the first read,
 * so IsRoot is meaningful only after ControlWindowName has been read.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;

namespace Meldanix.Applications.Web.WindowsManager
{
	[ToolboxData("<{0}:WindowsManager runat=server></{0}:WindowsManager>")]
	public class WindowsManager : MeldanixWebControl
	{
        private string _virtualRoot = "";
        private bool _openAllSeparate = true;
        private string _path = "";
        private bool _isRoot = false;
        /// <summary>
        /// Cached control window name; empty means session state has not yet been consulted by this
        /// instance.
        /// </summary>
        private string _ctrlWinName = string.Empty;

        /// <summary>
        /// Serialized to JSON as the init call's mappings value exactly as it stands, including
        /// when left null.
        /// </summary>
        public Dictionary<string, object> WindowNameMappings = null;

        public bool IsRoot
        {
            // True only for the instance whose read of ControlWindowName created the session's
            // name; false before that read and on later requests.
            get { return _isRoot; }
        }

        public string VirtualRoot
        {
            get { return _virtualRoot; }
            set { _virtualRoot = value; }
        }

        public bool OpenAllSeparate
        {
            get { return _openAllSeparate; }
            set { _openAllSeparate = value; }
        }

        public string WinManagerConfigPath
        {
            get { return _path; }
            set { _path = value; }
        }

        private string ControlWindowName
        {
            get
            {
                if (string.IsNullOrEmpty(_ctrlWinName))
                {
                    if (string.IsNullOrEmpty(Convert.ToString(HttpContext.Current.Session["ControlWin"])))
                    {
                        // The name is "_WIN_MGR_" plus a GUID with hyphens turned into
                        // underscores, so a 36-character GUID gives a 45-character name.
                        HttpContext.Current.Session["ControlWin"] = "_WIN_MGR_" + Guid.NewGuid().ToString().Replace('-', '_');
                        _isRoot = true;
                    }

                    // Later requests in the same session reuse the stored name and leave _isRoot
                    // false.
                    _ctrlWinName = HttpContext.Current.Session["ControlWin"].ToString();
                }

                return _ctrlWinName;
            }
        }

        public string ClientScripts
        {
            get
            {
                // When the current handler is not a Page, the builder stays null and an empty
                // string is returned.
                Page page = HttpContext.Current.CurrentHandler as Page;
                StringBuilder scriptBuilder = null;

                if (page != null)
                {
                    scriptBuilder = new StringBuilder(1024);

                    // We must ensure child controls are created to add their JS scripts
                    EnsureChildControls();

                    // Generate block scripts and script includes
                    String includeScriptFormat = "<script id=\"{0}\" type=\"text/javascript\" src=\"{1}\"></script>" + Environment.NewLine;
                    String blockScriptFormat = "<script type=\"text/javascript\">{0}</script>" + Environment.NewLine;

                    string winMgrResource = page.ClientScript.GetWebResourceUrl(typeof(EmbeddedScripts), "Meldanix.Web.Resources.Scripts.WindowsManager.js");
                    string contentManagerResource = page.ClientScript.GetWebResourceUrl(typeof(EmbeddedScripts), "Meldanix.Web.Resources.Scripts.ContentManager.js");
                    string sidePanelManagerResource = page.ClientScript.GetWebResourceUrl(typeof(EmbeddedScripts), "Meldanix.Web.Resources.Scripts.SidePanelManager.js");
                    string unloadManagerResource = page.ClientScript.GetWebResourceUrl(typeof(EmbeddedScripts), "Meldanix.Web.Resources.Scripts.UnloadManager.js");

                    // Output order is the unload-manager data block, four script includes, and
                    // then the init block, so WindowsManager.Init is defined before the inline
                    // call runs.
                    string unloadManagerScript = UnloadManagerHelper.GenerateClientSideData();

                    // Add base scripts
                    scriptBuilder.AppendFormat(blockScriptFormat, unloadManagerScript);

                    // Both the element ids and the resource URLs are HTML-attribute encoded,
                    // because they are placed inside quoted attributes.
                    scriptBuilder.AppendFormat(includeScriptFormat, HttpUtility.HtmlAttributeEncode("UnloadManagerScript"), HttpUtility.HtmlAttributeEncode(unloadManagerResource));
                    scriptBuilder.AppendFormat(includeScriptFormat, HttpUtility.HtmlAttributeEncode("SidePanelManagerScript"), HttpUtility.HtmlAttributeEncode(sidePanelManagerResource));
                    scriptBuilder.AppendFormat(includeScriptFormat, HttpUtility.HtmlAttributeEncode("ContentManagerScript"), HttpUtility.HtmlAttributeEncode(contentManagerResource));
                    scriptBuilder.AppendFormat(includeScriptFormat, HttpUtility.HtmlAttributeEncode("WindowsManagerScript"), HttpUtility.HtmlAttributeEncode(winMgrResource));
                    scriptBuilder.AppendFormat(blockScriptFormat, GenerateInitScripts(page));
                }

                return (scriptBuilder == null ? "" : scriptBuilder.ToString());
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            // We must ensure child controls are created to add their JS scripts
            EnsureChildControls();

            Type cstype = typeof(WindowsManager);

            // This path registers the unload manager scripts, WindowsManager.js, the init block
            // and ContentManager.js through the page's script manager rather than writing tags
            // directly.
            UnloadManagerHelper.RegisterScripts(this.Page);
            EmbeddedScripts.RegisterClientScriptResource(this.Page, "Meldanix.Web.Resources.Scripts.WindowsManager.js");
            // The block is keyed by this type and "wmConfig", so a second registration on the same
            // page is ignored, and passing true makes ASP.NET add the script tags.
            this.Page.ClientScript.RegisterClientScriptBlock(cstype, "wmConfig", GenerateInitScripts(this.Page), true);
            EmbeddedScripts.RegisterClientScriptResource(this.Page, "Meldanix.Web.Resources.Scripts.ContentManager.js");

            //raise parentclass prerender
            base.OnPreRender(e);
        }

        private string GenerateInitScripts(Page pageRef)
        {
            WebClientBase hylWebPage = pageRef as WebClientBase;
            string isDialog = "false";
            // isDialog is "true" only when the page is a WebClientBase whose IsDialog is set.
            if (hylWebPage != null && hylWebPage.IsDialog)
                isDialog = "true";

            // Reading ControlWindowName first sets IsRoot on the request that creates the name.
            string controlWindowName = ControlWindowName;
            string isRoot = "false";
            if (IsRoot)
                isRoot = "true";

            string isRTL = "false";
            if (Meldanix.Applications.Web.Utilities.Locale.IsRTL)
                isRTL = "true";

            String openAllSeparate = "false";
            if (OpenAllSeparate) { openAllSeparate = "true"; }

            // String values are JavaScript-encoded, and the doubled braces produce literal braces.
            // allSeparate and isRoot are written as bare booleans, while isRTL and isDialog are
            // quoted strings. For a root request with VirtualRoot "/app" and OpenAllSeparate true,
            // the output contains virtualRoot: "/app", allSeparate: true, isRoot: true.
            return string.Format("WindowsManager.Init({{virtualRoot: \"{0}\", mappings: {1}, controlWindowName: \"{2}\", allSeparate: {3}, isRoot: {4}, mappingsUrl: \"{5}\", isRTL: \"{6}\", isDialog: \"{7}\"}});",
                MeldanixWebUtility.EncodeStrings.Instance.Encode(VirtualRoot, EscapeType.JavaScript),
                MeldanixWebUtility.JSON.Instance.SerializeObject(WindowNameMappings),
                MeldanixWebUtility.EncodeStrings.Instance.Encode(controlWindowName, EscapeType.JavaScript),
                openAllSeparate,
                isRoot,
                MeldanixWebUtility.EncodeStrings.Instance.Encode(WinManagerConfigPath, EscapeType.JavaScript),
                isRTL,
                isDialog);
        }
	}
}
