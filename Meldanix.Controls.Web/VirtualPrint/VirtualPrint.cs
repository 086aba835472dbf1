/*
 * Hosts the client-side PreCaptureViewer inside a server control and hands it everything it needs
 * at startup. A static constructor builds two stylesheet link tags once, preferring OEM CSS files
 * and falling back to embedded ones. OnLoad forces CreateChildControls, which adds those links,
 * collects the string keys and builds the map of icon URLs. OnPreRender then emits the HTML
 * templates and the serialized strings, resources and config as global script variables. It also
 * includes jQuery and the viewer script, and finally adds a block that builds the viewer on window
 * load. That order matters, because _resources must exist before RegisterResources serializes it,
 * and _config must be set before GenerateBootstrapBlock reads it.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.EmbeddedResourceProvider;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer;
using Meldanix.Controls.Web.GenericViewer;
using Meldanix.Controls.Web.VirtualPrint.Features;
using Meldanix.Controls.Web.PreCaptureViewer.Features;

namespace Meldanix.Controls.Web.VirtualPrint
{
    [DefaultProperty("Text"), ToolboxData("<{0}:VirtualPrint runat=server></{0}:VirtualPrint>")]
    public class VirtualPrint : MeldanixWebControl
    {
        /// <summary>
        /// These static fields are shared by every instance in the application domain and are
        /// filled once by the static constructor.
        /// </summary>
        private static string _stylesheetLink = string.Empty;
        private static string _thumbnailOverrideStylesheetLink = string.Empty;
        /// <summary>
        /// Each key is both the client script block key and the id of the emitted template element.
        /// Each value is a file name under the Templates resource folder.
        /// </summary>
        private static Dictionary<string, string> _clientIdTemplateMapping = new Dictionary<string, string>
        {
            { "Toolbar-Template", "Toolbar.html" },
            { "TI-Button-Template", "ToolbarItem-Button.html" },
            { "StatusBar-Template", "StatusBar.html" },
            { "SB-PageCount-Template", "StatusBarItem-PageCount.html" },
            { "ThumbnailContainer-Template", "ThumbnailContainer.html" },
            { "Thumbnail-Template", "Thumbnail.html" },
            { "_layout", "_layout.html" },
            { "Page-Template", "Page.html" },
            { "SinglePageViewer-Template", "SinglePageViewer.html" },
            { "Toolbar-Separator", "Toolbar-Separator.html" },
        };

        /// <summary>
        /// This stays null until CreateChildControls fills it.
        /// </summary>
        private Dictionary<string, string> _resources = null;
        private ResourceStringDictionary _stringResources = new ResourceStringDictionary();
        /// <summary>
        /// The context current while the control is being constructed is passed here, so the
        /// control has to be created during a request.
        /// </summary>
        private EmbeddedResourceManager _embeddedResourceManager = EmbeddedResourceManager.GetEmbeddedResourceManager(HttpContext.Current);
        private string _virtualRoot = null;
        public string VirtualRoot
        {
            get
            {
                // If the "dmsVirtualRoot" app setting is missing, the field stays null and the
                // setting is read again on every get. Assigning null also brings back that lookup.
                if (_virtualRoot == null)
                {
                    string appSettingRoot = WebConfigurationManager.AppSettings["dmsVirtualRoot"];
                    if (appSettingRoot != null)
                    {
                        _virtualRoot = appSettingRoot;
                    }
                }

                return _virtualRoot;
            }
            set
            {
                _virtualRoot = value;
            }
        }

        /// <summary>
        /// RegisterResources sets this field, and GenerateBootstrapBlock reads its parentViewerId.
        /// </summary>
        private VirtualPrintConfig _config;

        /// <summary>
        /// The constructor runs once per application domain, so the chosen CSS URLs are fixed for
        /// all later requests.
        /// </summary>
        static VirtualPrint()
        {
            string styleLocation = MeldanixBasePage.tryGetOEMCssFile("PreCaptureViewer.css");
            if (StringUtils.IsNullOrEmpty(styleLocation))
            {
                // A static constructor has no request page, so a throwaway Page supplies the
                // ClientScriptManager needed to build a web resource URL.
                var page = new Page();
                styleLocation = page.ClientScript.GetWebResourceUrl(typeof(VirtualPrint), "Meldanix.Controls.Web.PreCaptureViewer.Styles.PreCaptureViewer.css");
            }
            _stylesheetLink = string.Format("<link id='PreCaptureViewer' rel='stylesheet' href='{0}' />", styleLocation);

            string thumbnailOverrideStyleLocation = MeldanixBasePage.tryGetOEMCssFile("PreCaptureViewer_Thumbnail.css");
            if (StringUtils.IsNullOrEmpty(thumbnailOverrideStyleLocation))
            {
                var page = new Page();
                thumbnailOverrideStyleLocation = page.ClientScript.GetWebResourceUrl(typeof(VirtualPrint), "Meldanix.Controls.Web.PreCaptureViewer.Styles.PreCaptureViewer_Thumbnail.css");
            }
            _thumbnailOverrideStylesheetLink = string.Format("<link id='PreCaptureViewer_Thumbnail' rel='stylesheet' href='{0}' />", thumbnailOverrideStyleLocation);
        }

        public VirtualPrint()
        {
            // By default the control fills its container in both directions.
            Width = new Unit(100, UnitType.Percentage);
            Height = new Unit(100, UnitType.Percentage);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Resources are registered here, after OnLoad has already built _resources and the
            // child controls.
            RegisterResources();

            base.OnPreRender(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // This makes CreateChildControls run by load time, so _resources and the stylesheet
            // literals exist before PreRender uses them.
            EnsureChildControls();

            base.OnLoad(e);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            Controls.Add(new LiteralControl(_stylesheetLink));
            Controls.Add(new LiteralControl(_thumbnailOverrideStylesheetLink));

            // Each Add returns the collection, which lets the keys be chained. The collected
            // Strings are serialized into PreCaptureViewerControlStrings in RegisterResources.
            _stringResources.Add("STR_RC_SCAN")
                .Add("STR_SWEEP")
                .Add("STR_RC_SCANOPTIONS")
                .Add("STR_RC_ALLPAGES")
                .Add("STR_RC_CURRENTPAGE")
                .Add("STR_RC_CANCEL")
                .Add("STR_RC_GOTOPAGE")
                .Add("STR_RC_PREVIOUSDOCUMENT")
                .Add("STR_RC_NEXTDOCUMENT")
                .Add("STR_RC_FIRSTPAGE")
                .Add("STR_RC_PREVIOUSPAGE")
                .Add("STR_RC_NEXTPAGE")
                .Add("STR_RC_LASTPAGE")
                .Add("STR_RC_ZOOMIN")
                .Add("STR_RC_ZOOMOUT")
                .Add("STR_RC_ROTATERIGHT")
                .Add("STR_RC_ROTATELEFT")
                .Add("STR_RC_ACTUALSIZE")
                .Add("STR_RC_FITWIDTH")
                .Add("STR_RC_FITHEIGHT")
                .Add("STR_RC_FITWINDOW")
                .Add("STR_RC_PAGE")
                .Add("STR_RC_PAGECOUNT")
                .Add("STR_RC_DELETE")
                .Add("STR_RC_DELETEPAGE")
                .Add("STR_RC_DELETEALLPAGES")
                .Add("STR_RC_CONFIRMDELETEPAGE")
                .Add("STR_RC_MOVE_PAGE_FIRST")
                .Add("STR_RC_MOVE_PAGE_LAST")
                .Add("STR_RC_ERRORSAVINGPAGEDELETIONS")
                .Add("STR_RC_DOCUMENTONLYHASXPAGES")
                .Add("STR_RC_STATUSBAR")
                .Add("STR_LOADING")
                .Add("STR_RC_REORDERPAGE");

            VirtualPrint virtualPrint = this;
            // The keys are the names the client reads from PreCaptureViewer.Resources. Each URL
            // resolves against the ImageViewer assembly, with IconLocationPathSuffix placed
            // between folder and file, so a suffix S gives
            // "Meldanix.Controls.Web.Viewer.ToolbarImagesS.NextPage20x20.png".
            virtualPrint._resources = new Dictionary<string, string>()
            {
                { "nextPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.NextPage20x20.png", IconLocationPathSuffix)) },
                { "previousPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.PreviousPage20x20.png", IconLocationPathSuffix)) },
                { "zoomInIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.ZoomIn20x20.png", IconLocationPathSuffix)) },
                { "zoomOutIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.ZoomOut20x20.png", IconLocationPathSuffix)) },
                { "firstPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FirstPage20x20.png", IconLocationPathSuffix)) },
                { "lastPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.LastPage20x20.png", IconLocationPathSuffix)) },
                { "rotateClockwiseIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.RotateDocRight20x20.png", IconLocationPathSuffix)) },
                { "rotateCounterClockwiseIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.RotateDocLeft20x20.png", IconLocationPathSuffix)) },
                { "fitWidthIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitWidth20x20.png", IconLocationPathSuffix)) },
                { "fitHeightIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitHeight20x20.png", IconLocationPathSuffix)) },
                { "fitWindowIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitWindow20x20.png", IconLocationPathSuffix)) },
                { "fitActualIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitActual20x20.png", IconLocationPathSuffix)) },
                { "thumbnailError", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Doc_Thumbnail_ERROR_120x155.png", IconLocationPathSuffix)) },
                { "thumbnailLines", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Doc_Thumbnail_LINES_120x155.png", IconLocationPathSuffix)) },
                { "thumbnailLoader", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Loader_120x155.gif", IconLocationPathSuffix)) },
                { "thumbnailIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Doc_Thumbnail_120x155.png", IconLocationPathSuffix)) },
                { "moreIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.More_20x20.png", IconLocationPathSuffix)) }
            };
        }

        /// <summary>
        /// Emits the templates, the global data variables, the libraries, the viewer script and
        /// then the bootstrap block. Later scripts reference the earlier ones, so the order of
        /// these steps matters.
        /// </summary>
        private void RegisterResources()
        {
            Type resourceType = typeof(VirtualPrint);

            string resourceDirectory = "Meldanix.Controls.Web.PreCaptureViewer";
            // The type text/template keeps the browser from running the markup, and the id lets
            // the client find each template by its mapping key.
            string templateScriptTag = @"<script type=""text/template"" id=""{0}"">{1}</script>";
            string resourceValue = string.Empty;

            // Load up templates.
            foreach (KeyValuePair<string, string> kvp in _clientIdTemplateMapping)
            {
                // For example, the entry "_layout" loads
                // "Meldanix.Controls.Web.PreCaptureViewer.Templates._layout.html".
                resourceValue = ResourceManager.GetHTMLResource(resourceDirectory + ".Templates." + kvp.Value);
                // The addScriptTags argument is false because templateScriptTag already wraps the
                // content. A second registration with the same type and key on one page is
                // ignored.
                Page.ClientScript.RegisterClientScriptBlock(resourceType, kvp.Key, string.Format(templateScriptTag, kvp.Key, resourceValue), false);
            }

            // A new feature set is created for each render and is serialized inside
            // vpdUploadControlConfig along with the virtual root and this control's ClientID.
            VirtualPrintConfig config = new VirtualPrintConfig() { virtualRoot = this.VirtualRoot, parentViewerId = ClientID, feature = new Features.VirtualPrintFeatureSet() };

            _config = config;

            // These three global variables are read by the bootstrap block, so they must be
            // emitted before it.
            _embeddedResourceManager.Scripts.IncludeInnerText(
                string.Format("var PreCaptureViewerControlStrings = {0};",
                    Json.SerializeObject(_stringResources.Strings)));

            _embeddedResourceManager.Scripts.IncludeInnerText(
                string.Format("var PreCaptureViewerControlResources = {0};",
                    Json.SerializeObject(_resources)));

            _embeddedResourceManager.Scripts.IncludeInnerText(
                string.Format("var vpdUploadControlConfig = {0};",
                    Json.SerializeObject(_config)));

            //common javascript libraries
            _embeddedResourceManager.Scripts.IncludeUrl(WebClientConfig.Instance.JQueryPath);
            // jQuery Migrate is included after jQuery, as it builds on the already loaded library.
            _embeddedResourceManager.Scripts.IncludeUrl(WebClientConfig.Instance.JQueryMigratePath);
            _embeddedResourceManager.Scripts.IncludeUrl(WebClientConfig.Instance.JQueryTemplatingPath);
            // This script is registered through the page's script manager rather than
            // _embeddedResourceManager.
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.OBStorage.js");

            //javascript file specific to VirtualPrint
            _embeddedResourceManager.Scripts.Include<VirtualPrint>("HtmlVirtualPrint.min.js");

            // The bootstrap block goes last so that every variable and script it uses is already
            // included.
            _embeddedResourceManager.Scripts.IncludeInnerText(GenerateBootstrapBlock());
        }

        /// <summary>
        /// The braces are doubled because AppendFormat treats single braces as placeholders, and
        /// {0} becomes the ClientID stored in _config. On window load the script builds the viewer,
        /// attaches it to this control's element and exposes it as window.PreCaptureViewerControl.
        /// The page must define the global codeBehindVars by then, or the last call throws.
        /// </summary>
        private string GenerateBootstrapBlock()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(@"$OB(window).addEvent(""load"", function ()            
            {{
				PreCaptureViewer.Strings = PreCaptureViewerControlStrings;
				PreCaptureViewer.Resources = PreCaptureViewerControlResources;

                var PreCaptureViewerControl = new PreCaptureViewer(window.vpdUploadControlConfig);
                PreCaptureViewerControl.attach(document.getElementById(""{0}""));
                window.PreCaptureViewerControl = PreCaptureViewerControl;

                PreCaptureViewer.utils.updatePreCaptureViewerDocumentModel(codeBehindVars.tempFileGuid, codeBehindVars.pageCount);
            }});",
                _config.parentViewerId);

            return sb.ToString();
        }
    }

    /// <summary>
    /// Holds the settings that are serialized whole into vpdUploadControlConfig and passed to the
    /// PreCaptureViewer constructor in the bootstrap block.
    /// </summary>
    internal class VirtualPrintConfig
    {
        public string virtualRoot
        {
            get;
            set;
        }

        public string parentViewerId
        {
            get;
            set;
        }

        public VirtualPrintFeatureSet feature
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Static helpers that add two script resources to a page's EmbeddedResourceManager. The
    /// constants hold the full resource names.
    /// </summary>
    public class VirtualPrintEmbeddedResource
    {
        // embedded resources
        public const string VirtualPrintDocument = "Meldanix.Controls.Web.VirtualPrint.Scripts.VirtualPrintDocument.js";
        public const string FileUploadHandler = "Meldanix.Controls.Web.PreCaptureViewer.Scripts.FileUploadHandler.js";
        public static void AddVirtualPrintDocumentJS(EmbeddedResourceManager embeddedResourceManager)
        {
            IncludeClientScriptResource(embeddedResourceManager, VirtualPrintDocument, "VirtualPrintDocument");
        }

        public static void AddFileUploadHandlerJS(EmbeddedResourceManager embeddedResourceManager)
        {
            IncludeClientScriptResource(embeddedResourceManager, FileUploadHandler, "FileUploadHandler");
        }

        /// <summary>
        /// Both Add methods route through here, pairing a resource name with the id used to include
        /// it.
        /// </summary>
        public static void IncludeClientScriptResource(EmbeddedResourceManager embeddedResourceManager, string resourceName, string id)
        {
            embeddedResourceManager.Scripts.Include<VirtualPrintEmbeddedResource>(id, resourceName);
        }
    }
}
