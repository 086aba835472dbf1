/*
 * Renders the CAD Forge viewer host on a page from the data model and document request carried by
 * its ViewerModel. CreateChildControls emits an HTML template from an embedded resource, then a
 * hidden div of inputs holding the document id, the revision number and an optional access token.
 * When the viewer is embedded rather than opened in a new window, it also adds an iframe that
 * starts on blank.aspx. It then registers client script that sets window.initializationParams and
 * the language strings, followed by the embedded viewer script. The token input name and the
 * window size come from web.config appSettings, with fallbacks when they are absent.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.Configuration;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Applications.Web;
using Meldanix.Logging;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Class handling calls to CAD Forge Viewer to render CAD files.
    /// </summary>
    internal class CADForgeViewerControl : ViewerControlBase
    {
        /// <summary>
        /// Keeps the typed model so the properties below can reach the CADForgeViewer settings and
        /// the DocumentRequest; the base class receives the same model and its data model.
        /// </summary>
        internal CADForgeViewerControl(ViewerModel<CADForgeViewerDataModel> viewerModel) :
            base(viewerModel, viewerModel.DataModel)
        {
            _viewerModel = viewerModel;
        }

        protected override void CreateChildControls()
        {
            // Width and height are set to 100 percent so the viewer fills its container.
            Width = new Unit(100, UnitType.Percentage);
            Height = new Unit(100, UnitType.Percentage);

            var literalControl = new LiteralControl(ResourceManager.GetHTMLResource(CAD_FORGEVIEWER_HTML_RESOURCE));
            Controls.Add(literalControl);

            StringBuilder sbPostData = new StringBuilder();
            // The div id equals the divPostId option, so client script can find these inputs; the
            // input names id and revNum are the same parameter names used in iFrameQueryUrl.
            sbPostData.Append("<div id=\"" + _divPostDataId + "\" class=\"CAD-data-hidden\" >");
            sbPostData.Append(string.Format("<input type=\"hidden\" data-CAD-forgeviewer-id=\"{0}\" name=\"{1}\" value=\"{2}\" />",
                documentId, _documentIdParamName, documentId));
            sbPostData.Append(string.Format("<input type=\"hidden\"  data-CAD-forgeviewer-revnum=\"{0}\" name=\"{1}\" value=\"{2}\" />",
                revisionId, _documentRevNumdParamName, revisionId));
            // The token input is written only when the token is neither null nor empty, and its
            // name comes from accessTokenName.
            if (StringUtils.IsNotNullOrEmpty(accessTokenHylandidP))
            {
                sbPostData.Append("<input type=\"hidden\" data-CAD-forgeviewer-accesstoken=\"" + accessTokenHylandidP + "\" name=\"" + accessTokenName + "\" value=\"" + accessTokenHylandidP + "\" />");
            }
            sbPostData.Append("</div>");
            var literalControlForPostData = new LiteralControl(sbPostData.ToString());
            Controls.Add(literalControlForPostData);

            // The iframe is added only for embedded viewing; in new-window mode no iframe is
            // emitted, although iFrameId is still passed to the script options.
            if (!isOpenInNewWindow)
            {
                string iFrameCSS = "CAD-viewer-iframe";
                string target = "_parent";
                // The iframe starts on blank.aspx; the viewer address is handed to script
                // separately as iFrameQueryUrl.
                var iframeControl = new LiteralControl("<iframe id=\"" + _iFrameId + "\" class=\"" + iFrameCSS + "\" target=\"" + target + "\" src=\"blank.aspx\"></iframe>");
                Controls.Add(iframeControl);
            }

            // Script registration runs before base.CreateChildControls, after all literals have
            // been added.
            RegisterClientScripts();
            base.CreateChildControls();
        }        

        /// <summary>
        /// Uses the MeldanixIdpAccessTokenName app setting, or falls back to "access_token" when
        /// that setting is missing or empty.
        /// </summary>
        private string accessTokenName
        {
            get
            {
                string accessTokenNameInConfiguration = WebConfigurationManager.AppSettings["MeldanixIdpAccessTokenName"];
                if (StringUtils.IsNullOrEmpty(accessTokenNameInConfiguration))
                {
                    accessTokenNameInConfiguration = _accessTokenName;
                }
                return accessTokenNameInConfiguration;
            }
        }
        private string windowWidth
        {
            get
            {
                // A missing setting becomes an empty string, so the width option is never null.
                return  WebConfigurationManager.AppSettings[_CADForgeViewerWidthSetting] != null ? WebConfigurationManager.AppSettings[_CADForgeViewerWidthSetting] : "";
            }
        }
        private string windowHeight
        {
            get
            {
                // Reads the CADForgeViewerHeight setting; a missing setting gives an empty string,
                // as with the width.
                return WebConfigurationManager.AppSettings[_CADForgviewerHeightSetting] != null ? WebConfigurationManager.AppSettings[_CADForgviewerHeightSetting] : "";
            }
        }
        private string forgeViewerUrl
        {
            get
            {
                return _viewerModel.DataModel.CADForgeViewer.ForgeViewerUrl;
            }
        }
        private string forgeViewerUrlQueryforEmbeddediFrame
        {
            get
            {
                // For example, a ForgeViewerUrl of viewer.aspx with documentId 42 and revisionId 3
                // gives viewer.aspx?id=42&revNum=3.
                return string.Format("{0}?{1}={2}&{3}={4}", forgeViewerUrl, _documentIdParamName, documentId, _documentRevNumdParamName, revisionId);
            }
        }
        private long documentId
        {
            get
            {
                // Read from the document request on every access rather than cached.
                return _viewerModel.DocumentRequest.DocumentId;
            }
        }
        private long revisionId
        {
            get
            {
                return _viewerModel.DocumentRequest.RevisionId;
            }
        }
        private bool isOpenInNewWindow
        {
            get
            {
                return _viewerModel.DataModel.CADForgeViewer.IsOpenNewWindow;
            }
        }
        private string accessTokenHylandidP
        {
            get
            {
                return _viewerModel.DataModel.CADForgeViewer.AccessToken;
            }
        }
        private string errorMessage
        {
            get
            {
                return _viewerModel.DataModel.CADForgeViewer.ErrorMessage;
            }
        }
        private string windowTitle
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Registers necessary parameters for generic viewer to include CAD Forge Viewer in viewing options.
        /// </summary>
        private void RegisterClientScriptVariables()
        {
            // Options serialized into window.initializationParams; the guid value is generated
            // anew on each render.
            var options = new Dictionary<string, object> {
                { "errorMessage", errorMessage },
                { "divPostId", _divPostDataId },
                { "postAction", forgeViewerUrl },
                { "iFrameQueryUrl", forgeViewerUrlQueryforEmbeddediFrame },
                { "iFrameId", _iFrameId},
                { "isOpenNewWindow", isOpenInNewWindow },
                { "guid", Guid.NewGuid().ToString() },
                { "width", windowWidth },
                { "height", windowHeight}
            };

            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, 
                string.Format("Forge viewer url set to: '{0}', new window='{1}'", 
                    _viewerModel.DataModel.CADForgeViewer.ForgeViewerUrl, isOpenInNewWindow));
            // ClientScriptManager keeps one block per type and key, so only the first registration
            // of initializationParams on a page takes effect.
            Page.ClientScript.RegisterClientScriptBlock(_instanceType, "initializationParams",
                $"window.initializationParams = {MeldanixWebControl.Json.SerializeObject(options)};", true);

            // Only the new-window label is translated for the script.
            var translations = GetTranslatedStrings();
            var translationsJson = MeldanixWebControl.Json.FromDictionary("languageStrings", translations);
            Page.ClientScript.RegisterClientScriptBlock(_instanceType, "languageStrings", translationsJson, true);
        }

        #region Register Client Scripts

        private void RegisterClientScripts()
        {
            // The variables are registered before the script resource, so they come first in
            // registration order.
            RegisterClientScriptVariables();

            Page.ClientScript.RegisterClientScriptResource(_instanceType,
                CAD_FORGEVIEWER_JS_RESOURCE);
        }

        #endregion Register Client Scripts
       
        /// <summary>
        /// Helper method for getting the translation for a string 
        /// </summary>
        /// <returns>Dictionary of translated strings</returns>
        private StringDictionary GetTranslatedStrings()
        {
            // StringDictionary keys are case-insensitive and stored in lower case.
            var translations = new StringDictionary();
            AddTranslationToDict(translations, "STR_RC_CAD_FORGE_NEWWINDOW");
            return translations;
        }
        
        /// <summary>
        /// These must match the manifest names of the embedded resources exactly, or the lookups
        /// for the script and the HTML template fail.
        /// </summary>
        internal const String CAD_FORGEVIEWER_JS_RESOURCE = "Meldanix.Controls.Web.GenericViewer.UtilityControls.CADForgeViewerControl.CADForgeViewerControl.js";
        internal const String CAD_FORGEVIEWER_HTML_RESOURCE = "Meldanix.Controls.Web.GenericViewer.UtilityControls.CADForgeViewerControl.CADForgeViewerControl.html";
        /// <summary>
        /// Type used as the registration key for all of this control's client script.
        /// </summary>
        private static Type _instanceType = typeof(CADForgeViewerControl);
        private ViewerModel<CADForgeViewerDataModel> _viewerModel { get; set; }
        const string _accessTokenName = "access_token";
        const string _documentIdParamName = "id";
        const string _documentRevNumdParamName = "revNum";
        const string _divPostDataId = "divCADForgeViewerControlData";
        const string _iFrameId = "iframeCADForgeViewerControl";
        const string _newWindowName = "iframeCADForgeViewerControl";
        const string _CADForgviewerHeightSetting = "CADForgeViewerHeight";
        const string _CADForgeViewerWidthSetting = "CADForgeViewerWidth";
    }
}
