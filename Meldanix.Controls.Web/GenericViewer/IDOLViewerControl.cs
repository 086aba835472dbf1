/*
 * Chooses an IDOL child view from the idolDisplayType query-string value while the control is
 * being constructed. DragAndDropCaptureThumbnail hides the notes indicator and disables the staple
 * drop area on the shared configuration, then adds an HTMLOnly child. HTML adds an IDOLDocument
 * child, and any other parsed value adds no child and writes a message instead.
 */
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.Viewer;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Logging;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Control For Viewing IDOL documents.
    /// 
    /// This control will inspect the incoming request in order to create child IDOL specific controls.
    /// </summary>
    internal class IDOLViewerControl : MeldanixWebControl
    {
        private ViewerModel<HtmlViewerDataModel> _viewerModel { get; set; }
        internal IDOLViewerControl(ViewerModel<HtmlViewerDataModel> viewerModel)
        {
            _viewerModel = viewerModel;
            // Enum.Parse throws when the parameter is missing or is not a DisplayType name or
            // number, so the message branch below is reached only by a valid value other than the
            // two handled.
            var displayType = (DisplayType)Enum.Parse(typeof(DisplayType), Context.Request.QueryString["idolDisplayType"]);

            if (displayType == DisplayType.DragAndDropCaptureThumbnail)
            {
                _viewerModel.Configuration.StatusBarDisplayProperties.NotesIndicatorMode = DisplayMode.Hidden;
                _viewerModel.Configuration.StatusBarDisplayProperties.StapleDragDropAreaEnabled = false;
                var control = new HTMLOnly(_viewerModel);
                CssClass = "HTMLOnlyViewerLayout";
                Controls.Add(control);
                return;
            }
            if (displayType == DisplayType.HTML)
            {
                var idolDocControl = new IDOLDocument(_viewerModel);
                Controls.Add(idolDocControl);
                return;
            }
            ErrorViewerWriter.WriteMessage("Viewed an IDOL document but the display type was not specified.");
        }
    }
}
