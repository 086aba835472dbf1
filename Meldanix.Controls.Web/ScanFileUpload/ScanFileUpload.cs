/*
 * Renders a web control that builds a page-capture viewer in the browser. Server code gathers
 * stylesheet links, HTML templates, localized strings, icon URLs and a config object, then emits
 * them as script so client code can build the viewer once the window loads. The static constructor
 * fixes the template map and stylesheet links once for all instances. CreateChildControls, forced
 * during Load, fills the strings and the icon map. OnPreRender then calls RegisterResources, which
 * registers templates, serializes strings, icons and config as globals, includes scripts and
 * appends a bootstrap block whose file-type map comes from a backend request made with the session
 * id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

using Meldanix.Applications.Web;
using Meldanix.Applications.Web.EmbeddedResourceProvider;
using Meldanix.Controls.Web.GenericViewer;
using Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer;
using Meldanix.Controls.Web.ScanFileUpload.Features;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Controls.Web.ScanFileUpload
{
    /// <summary>
    /// Control to capture new documents via scanning and sweep
    /// </summary>
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:ScanFileUpload runat=server></{0}:ScanFileUpload>")]
    public class ScanFileUpload : MeldanixWebControl
    {
        #region Fields

        /// <summary>
        /// Icon key to URL map. It is built in CreateChildControls and serialized in
        /// RegisterResources, so it stays null until child controls have been created.
        /// </summary>
        private Dictionary<string, string> _resources = null;
        /// <summary>
        /// Static, so it is computed once in the static constructor and shared by every instance
        /// and request; a CSS file that appears later is not picked up while the AppDomain lives.
        /// </summary>
        private static string _stylesheetLink = string.Empty;
        private static string _thumbnailOverrideStylesheetLink = string.Empty;
        /// <summary>
        /// Collects the string resource keys added in CreateChildControls; its Strings are
        /// serialized into a client global in RegisterResources.
        /// </summary>
        private ResourceStringDictionary _stringResources = new ResourceStringDictionary();
        /// <summary>
        /// Each key serves both as the id of the emitted template script tag and as its
        /// registration key. Each value is a file name resolved under the Templates resource
        /// folder.
        /// </summary>
        private static Dictionary<string, string> _clientIdTemplateMapping;
        /// <summary>
        /// Assigned in RegisterResources before GenerateBootstrapBlock reads parentViewerId from
        /// it, so the bootstrap must not be generated earlier.
        /// </summary>
        private ScanFileUploadConfig _config;
        /// <summary>
        /// The initializer reads HttpContext.Current, so an instance must be constructed while a
        /// request is being handled.
        /// </summary>
        private EmbeddedResourceManager _embeddedResourceManager = EmbeddedResourceManager.GetEmbeddedResourceManager(System.Web.HttpContext.Current);

        #endregion

        #region Properties

        public string VirtualRoot
        {
            get
            {
                // A missing app setting leaves the field null, so the configuration is read again
                // on each get until a value is found. A value assigned through the setter is
                // returned as is and never replaced by the setting.
                if (_virtualRoot == null)
                {
                    string configuredRoot = WebConfigurationManager.AppSettings["dmsVirtualRoot"];
                    if (configuredRoot != null)
                    {
                        _virtualRoot = configuredRoot;
                    }
                }
                return _virtualRoot;
            }
            set { _virtualRoot = value; }
        }

        private string _virtualRoot = null;

        #endregion

        #region Constructor
        /// <summary>
        /// Runs once per AppDomain before first use of the type.
        /// </summary>
        static ScanFileUpload()
        {
            _clientIdTemplateMapping = new Dictionary<string, string>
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
                { "Toolbar-Separator", "Toolbar-Separator.html" }
            };
            // Prefers a CSS file found by tryGetOEMCssFile; only a null or empty result falls back
            // to the stylesheet embedded in this assembly.
            string cssfilePath = MeldanixBasePage.tryGetOEMCssFile("PreCaptureViewer.css");
            if (StringUtils.IsNullOrEmpty(cssfilePath))
            {
                // A throwaway Page is created only to reach ClientScript.GetWebResourceUrl,
                // because the static constructor has no page of its own.
                Page page = new Page();
                cssfilePath = page.ClientScript.GetWebResourceUrl(typeof(ScanFileUpload),
                    "Meldanix.Controls.Web.PreCaptureViewer.Styles.PreCaptureViewer.css");
            }
            _stylesheetLink = String.Format("<link id='PreCaptureViewer' rel='stylesheet' href='{0}' />", cssfilePath);

            // The thumbnail stylesheet follows the same lookup-then-fallback rule as the main one
            // and gets its own link id, so both links are added.
            string overrideCssfilePath = MeldanixBasePage.tryGetOEMCssFile("PreCaptureViewer_Thumbnail.css");
            if (StringUtils.IsNullOrEmpty(overrideCssfilePath))
            {
                Page page = new Page();
                overrideCssfilePath = page.ClientScript.GetWebResourceUrl(typeof(ScanFileUpload),
                    "Meldanix.Controls.Web.PreCaptureViewer.Styles.PreCaptureViewer_Thumbnail.css");
            }
            _thumbnailOverrideStylesheetLink = String.Format("<link id='PreCaptureViewer_Thumbnail' rel='stylesheet' href='{0}' />", overrideCssfilePath);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Defaults the control to fill its container in both directions.
        /// </summary>
        public ScanFileUpload()
        {
            this.Width = Unit.Percentage(100);
            this.Height = Unit.Percentage(100);
        }

        #endregion

        #region Overrides

        protected override void OnPreRender(EventArgs e)
        {
            // RegisterResources reads _resources and _stringResources, which are filled in
            // CreateChildControls. By this point OnLoad has already forced child control creation.
            RegisterResources();
            base.OnPreRender(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Forces CreateChildControls to run during Load, so the strings and icon map exist
            // before OnPreRender serializes them.
            EnsureChildControls();
            base.OnLoad(e);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // The stylesheet links are added as literal child controls, so they are written out
            // wherever the control renders its children.
            Controls.Add(new LiteralControl(_stylesheetLink));
            Controls.Add(new LiteralControl(_thumbnailOverrideStylesheetLink));
            // Every key is HTML-attribute encoded. The key list must match what the client script
            // reads from the serialized strings object.
            this._stringResources
                .Add("STR_RC_SCAN", EscapeType.HtmlAttributeEncode)
                .Add("STR_SWEEP", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_SCANOPTIONS", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_ALLPAGES", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_CURRENTPAGE", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_CANCEL", EscapeType.HtmlAttributeEncode)

                // PreCaptureViewer strings
                .Add("STR_RC_GOTOPAGE", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_PREVIOUSDOCUMENT", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_NEXTDOCUMENT", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_FIRSTPAGE", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_PREVIOUSPAGE", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_NEXTPAGE", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_LASTPAGE", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_ZOOMIN", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_ZOOMOUT", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_ROTATERIGHT", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_ROTATELEFT", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_ACTUALSIZE", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_FITWIDTH", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_FITHEIGHT", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_FITWINDOW", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_PAGE", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_PAGECOUNT", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_DELETE", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_DELETEPAGE", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_DELETEALLPAGES", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_CONFIRMDELETEPAGE", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_MOVE_PAGE_FIRST", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_MOVE_PAGE_LAST", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_ERRORSAVINGPAGEDELETIONS", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_DOCUMENTONLYHASXPAGES", EscapeType.HtmlAttributeEncode)
                .Add("STR_RC_STATUSBAR", EscapeType.HtmlAttributeEncode)
                .Add("STR_LOADING", EscapeType.HtmlAttributeEncode)

                // Shared PreCaptureViewer/ScanFileUpload ("Reorder Pages")
                .Add("STR_RC_REORDERPAGE", EscapeType.HtmlAttributeEncode);

            // Each icon URL comes from a manifest resource name with IconLocationPathSuffix
            // inserted after the Images or ToolbarImages segment. A suffix such as ".S" turns
            // "…ScanFileUpload.Images{0}.Scan_20.png" into "…ScanFileUpload.Images.S.Scan_20.png".
            // The type passed to GetWebResourceUrl selects the assembly that holds the resource,
            // which is why some entries use ImageViewer and others ScanFileUpload.
            _resources = new Dictionary<string, string>
            {
                { "scanIcon", Page.ClientScript.GetWebResourceUrl(typeof(ScanFileUpload),
                        String.Format("Meldanix.Controls.Web.ScanFileUpload.Images{0}.Scan_20.png",
                        this.IconLocationPathSuffix)) },
                { "sweepIcon", Page.ClientScript.GetWebResourceUrl(typeof(ScanFileUpload),
                        String.Format("Meldanix.Controls.Web.ScanFileUpload.Images{0}.Sweep_20.png",
                        this.IconLocationPathSuffix)) },
                { "scanOptions", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Options_20x20.png",
                        this.IconLocationPathSuffix)) },

                //Page Controls
                { "deletePageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ScanFileUpload),
                        String.Format("Meldanix.Controls.Web.PreCaptureViewer.Images{0}.DeletePage_20.png",
                        this.IconLocationPathSuffix)) },
                { "deleteAllPagesIcon", Page.ClientScript.GetWebResourceUrl(typeof(ScanFileUpload),
                        String.Format("Meldanix.Controls.Web.PreCaptureViewer.Images{0}.DeleteAllPages_20.png",
                        this.IconLocationPathSuffix)) },

                //Toolbar Navigation Buttons
                { "nextPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.NextPage20x20.png",
                        this.IconLocationPathSuffix)) },
                { "previousPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.PreviousPage20x20.png",
                        this.IconLocationPathSuffix)) },
                { "zoomInIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.ZoomIn20x20.png",
                        this.IconLocationPathSuffix)) },
                { "zoomOutIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.ZoomOut20x20.png",
                        this.IconLocationPathSuffix)) },
                { "firstPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FirstPage20x20.png",
                        this.IconLocationPathSuffix)) },
                { "lastPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.LastPage20x20.png",
                        this.IconLocationPathSuffix)) },

                //Image Controls
                { "rotateClockwiseIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.RotateDocRight20x20.png",
                        this.IconLocationPathSuffix)) },
                { "rotateCounterClockwiseIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.RotateDocLeft20x20.png",
                        this.IconLocationPathSuffix)) },
                { "fitWidthIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitWidth20x20.png",
                        this.IconLocationPathSuffix)) },
                { "fitHeightIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitHeight20x20.png",
                        this.IconLocationPathSuffix)) },
                { "fitWindowIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitWindow20x20.png",
                        this.IconLocationPathSuffix)) },
                { "fitActualIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitActual20x20.png",
                        this.IconLocationPathSuffix)) },

                //Thumbnails
                { "thumbnailError", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Doc_Thumbnail_ERROR_120x155.png",
                        this.IconLocationPathSuffix)) },
                { "thumbnailLines", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Doc_Thumbnail_LINES_120x155.png",
                        this.IconLocationPathSuffix)) },
                { "thumbnailLoader", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Loader_120x155.gif",
                        this.IconLocationPathSuffix)) },
                { "thumbnailIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Doc_Thumbnail_120x155.png",
                        this.IconLocationPathSuffix)) },

                //More
                { "moreIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer),
                        String.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.More_20x20.png",
                        this.IconLocationPathSuffix)) }
            };
        }

        /// <summary>
        /// The template, global-variable and script steps must all finish before the bootstrap
        /// block is appended, because that block refers to the globals and to _config.
        /// </summary>
        private void RegisterResources()
        {
            var controlType = typeof(ScanFileUpload);
            string templateDirectory = "Meldanix.Controls.Web.PreCaptureViewer";
            string templatePattern = "<script type=\"text/template\" id=\"{0}\">{1}</script>";

            // Each template is wrapped in a text/template script tag whose id is the map key.
            // Registration is keyed by type and key, so a repeated registration on the same page
            // is ignored. The last argument is false because the pattern already supplies the
            // script tag.
            foreach (var templateMapping in _clientIdTemplateMapping)
            {
                string template = ResourceManager.GetHTMLResource(templateDirectory + ".Templates." + templateMapping.Value);
                Page.ClientScript.RegisterClientScriptBlock(controlType, templateMapping.Key,
                    String.Format(templatePattern, templateMapping.Key, template), false);
            }

            // ASP.NET config variable
            _config = new ScanFileUploadConfig
            {
                virtualRoot = VirtualRoot,
                parentViewerId = this.ClientID,
                feature = new ScanFileUploadFeatureSet()
            };

            // ASP.NET serialize
            _embeddedResourceManager.Scripts.IncludeInnerText(String.Format("var PreCaptureViewerControlStrings = {0};", Json.SerializeObject(_stringResources.Strings)));
            // The serialized maps become page-level globals: PreCaptureViewerControlStrings,
            // PreCaptureViewerControlResources and scanFileUploadControlConfig. The bootstrap
            // block reads these names when the window loads.
            _embeddedResourceManager.Scripts.IncludeInnerText(String.Format("var PreCaptureViewerControlResources = {0};", Json.SerializeObject(_resources)));
            _embeddedResourceManager.Scripts.IncludeInnerText(String.Format("var scanFileUploadControlConfig = {0};", Json.SerializeObject(_config)));

            // jQuery, its migrate and templating scripts, storage helpers and the control's own
            // script are included ahead of the bootstrap block.
            _embeddedResourceManager.Scripts.IncludeUrl(WebClientConfig.Instance.JQueryPath);
            _embeddedResourceManager.Scripts.IncludeUrl(WebClientConfig.Instance.JQueryMigratePath);
            _embeddedResourceManager.Scripts.IncludeUrl(WebClientConfig.Instance.JQueryTemplatingPath);
            EmbeddedScripts.RegisterClientScriptResource(this.Page, "Meldanix.Web.Resources.Scripts.OBStorage.js");
            _embeddedResourceManager.Scripts.Include<ScanFileUpload>("HtmlScanFileUpload.min.js");
            // The bootstrap block is added last so it follows the scripts that define the objects
            // it uses.
            _embeddedResourceManager.Scripts.IncludeInnerText(GenerateBootstrapBlock());
        }

        /// <summary>
        /// Builds a script that runs on window load. It copies the global strings and resources
        /// onto PreCaptureViewer, creates the viewer from the global config and attaches it to the
        /// element whose id is this control's ClientID.
        /// </summary>
        private string GenerateBootstrapBlock()
        {
            string fileExtensionMap = GetFileExtensionMap();
            StringBuilder initializationStub = new StringBuilder();
            // Doubled braces are literal braces in AppendFormat, so "{{{0}}}" becomes "{" + map +
            // "}", a JavaScript object literal. For example, a map of "pdf":"3" gives var
            // fileExtensionMap = {"pdf":"3"}; an empty map gives {}.
            initializationStub.AppendFormat(@"$OB(window).addEvent(""load"", function ()            
            {{
				PreCaptureViewer.Strings = PreCaptureViewerControlStrings;
				PreCaptureViewer.Resources = PreCaptureViewerControlResources;
                var fileExtensionMap = {{{0}}};
                var codeBehindValues = {{ ""StrUnsupportedFileType"" : ""{1}"" }};
                var PreCaptureViewerControl = new PreCaptureViewer(window.scanFileUploadControlConfig, window.addScanButtonGroup);
                PreCaptureViewerControl.attach(document.getElementById(""{2}""));
                window.PreCaptureViewerControl = PreCaptureViewerControl;
            }});", fileExtensionMap, Localize("STR_OS_IMPORT_UNSUPPORTED_FILE"), _config.parentViewerId);
            return initializationStub.ToString();
        }

        /// <summary>
        /// Returns the body of a JavaScript object literal that maps lower-cased file extensions to
        /// file type IDs, as quoted pairs joined by commas.
        /// </summary>
        private string GetFileExtensionMap()
        {
            // Gather information from IN backend
            IRequestList requestList = Soa.CreateRequestList();
            // The session's "sessionId" value goes through Convert.ToString, so a missing entry
            // becomes an empty string instead of null.
            IRequest fileTypesRequest = Soa.CreateRequest("OnBase\\Client", "DocumentImport\\GetFileTypes",
                Convert.ToString(Context.Session["sessionId"]));
            requestList.Add(fileTypesRequest);
            IRequest isEDMPresentRequest = Soa.CreateRequest("OnBase\\Client", "DocumentImport\\IsEDMPresent",
                Convert.ToString(Context.Session["sessionId"]));
            requestList.Add(isEDMPresentRequest);

            // Both requests are executed in one call. Only the first response, the file types, is
            // read here, and the code depends on it being at index 0.
            IResponseList responseList = Soa.ExecuteRequestList(requestList);
            var fileTypeResonse = responseList[0];

            // Deserialize extended file information and attribute tree
            ElementList fileTypeResponseList = new ElementList();
            fileTypeResponseList.ReadXml(fileTypeResonse.Parameters.Values["fileTypeElementList"]);

            // The initial capacity is only a size estimate of ten characters per entry; the
            // builder grows as needed.
            StringBuilder fileExtensionMapBuilder = new StringBuilder(fileTypeResponseList.Count * 10);
            // Each element adds "ext":"id", followed by a comma. For example, rows (PDF, 3) and
            // (Tif, 7) produce "pdf":"3","tif":"7", after the trailing comma is removed below. If
            // an extension repeats, both pairs are written, and the later one wins in the
            // JavaScript object.
            foreach (Element fileTypeResponse in fileTypeResponseList)
            {
                fileExtensionMapBuilder.Append("\"");
                fileExtensionMapBuilder.Append(Convert.ToString(fileTypeResponse["Extension"]).ToLowerInvariant());
                fileExtensionMapBuilder.Append("\":\"");
                fileExtensionMapBuilder.Append(Convert.ToString(fileTypeResponse["ID"]));
                fileExtensionMapBuilder.Append("\"");
                fileExtensionMapBuilder.Append(",");
            }

            // Removes the trailing comma. With no elements the builder is empty, the check fails,
            // and an empty string is returned.
            if (fileExtensionMapBuilder.Length > 1)
            {
                fileExtensionMapBuilder.Remove(fileExtensionMapBuilder.Length - 1, 1);
            }

            return fileExtensionMapBuilder.ToString();
        }
        #endregion
    }

    /// <summary>
    /// Shape of the object that RegisterResources serializes into the scanFileUploadControlConfig
    /// global. The property names are the names the serializer sees.
    /// </summary>
    internal class ScanFileUploadConfig
    {
        public string virtualRoot { get; set; }
        public string parentViewerId { get; set; }
        /// <summary>
        /// Declared as the base feature set, while RegisterResources assigns a
        /// ScanFileUploadFeatureSet. Serializing reads these properties and so creates and shows
        /// each feature.
        /// </summary>
        public Controls.Web.PreCaptureViewer.Features.PreCaptureViewerFeatureSet feature { get; set; }
    }
}
