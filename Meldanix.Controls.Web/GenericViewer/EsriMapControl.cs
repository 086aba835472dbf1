/*
 * Renders a map viewer whose markup and behavior come from embedded HTML and JavaScript resources.
 * Server data reaches that script as page-level globals. CreateChildControls sizes the control to
 * fill its container, then BuildHTMLEsriMapControl registers the localized strings and an
 * initializationParams object, registers the script resource and adds the HTML as a literal child.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Web;
using System.Web.Configuration;
using System.Web.Http;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Authentication;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.Viewer;
using Meldanix.Core.ServiceHandlers.Enumerations;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Renders esri integration into HTML
    /// </summary>
    internal class EsriMapControl : ViewerControlBase
    {
        /// <summary>
        /// Serves as the owner type for every script registration and as the source of the
        /// namespace prefix for the embedded resource names, so those names resolve under
        /// Meldanix.Controls.Web.GenericViewer.UtilityControls.
        /// </summary>
        private static Type _instanceType = typeof(EsriMapControl);

        private StringDictionary _translatedStrings;

        private ViewerModel<EsriMapViewerDataModel> _viewerModel { get; set; }

        internal EsriMapControl(ViewerModel<EsriMapViewerDataModel> viewerModel) : base(viewerModel, viewerModel.DataModel)
        {
                _viewerModel = viewerModel;
        }

        private void BuildHTMLEsriMapControl()
        {
            RegisterClientScriptVariables();
            Page.ClientScript.RegisterClientScriptResource(_instanceType, _instanceType.Namespace + ".UtilityControls.EsriMapControl.EsriMapControl.js");
            var esriMapControlHtml = new LiteralControl() { Text = ResourceManager.GetHTMLResource(_instanceType.Namespace + ".UtilityControls.EsriMapControl.EsriMapControl.html") };
            Controls.Add(esriMapControlHtml);
        }

        private void RegisterClientScriptVariables()
        {
            // Kept in a field as well as serialized, and rebuilt from the same four resource keys
            // on each call.
            _translatedStrings = GetTranslatedStrings();
            var strings = MeldanixWebControl.Json.FromDictionary("languageStrings", _translatedStrings);
            Page.ClientScript.RegisterClientScriptBlock(_instanceType, "languageStrings", strings, true);

            var prefereneces = new Dictionary<string, object>();
            prefereneces.Add("documentName", _viewerModel.DataModel.Document.DocumentName);
            prefereneces.Add("mapStateDocId", _viewerModel.DocumentRequest.DocumentId);
            prefereneces.Add("hasEsriLicense", _viewerModel.DataModel.License.IntegrationForEsri);
            // ConfigurationManager returns null when the key is absent from appSettings, so in
            // that case null is what gets handed to the client.
            prefereneces.Add("dmsVirtualRoot", ConfigurationManager.AppSettings["dmsVirtualRoot"]);

            // Both blocks pass true for addScriptTags, so ASP.NET wraps each one in its own script
            // element; this one assigns the preferences dictionary, serialized as JSON, to
            // window.initializationParams.
            Page.ClientScript.RegisterClientScriptBlock(_instanceType, "initializationParams", string.Format("window.initializationParams = {0};", Json.SerializeObject(prefereneces)), true);
        }

        /// <summary>
        /// Initializes the dictionary of localized strings for this control
        /// </summary>
        private StringDictionary GetTranslatedStrings()
        {
            // StringDictionary lowercases its keys, so enumerating it yields str_uc_gis_openmap
            // and not the original casing.
            var translatedStrings = new StringDictionary();
            AddTranslationToDict(translatedStrings, "STR_UC_GIS_OPENMAP");
            AddTranslationToDict(translatedStrings, "STR_RC_GIS_MAPSTATE_MESSAGE");
            AddTranslationToDict(translatedStrings, "STR_RC_GIS_MISSINGLIC");
            AddTranslationToDict(translatedStrings, "STR_PROD_PT_INTEGRATION_FOR_ESRI_ARCGIS_SERVER");
            return translatedStrings;
        }

        /// <summary>
        /// Render the control to the output.
        /// </summary>
        protected override void CreateChildControls()
        {
            Height = Unit.Percentage(100);
            Width = Unit.Percentage(100);
            ID = "CONTROL_CONTAINER";
            BuildHTMLEsriMapControl();
            base.CreateChildControls();
        }
    }
}
