/*
 * Renders a media stream document as a single borderless iframe that fills the control. The
 * iframe's source is a view URL built from the request's virtual root and document id. The iframe
 * is added before base.CreateChildControls runs, so the init, cleanup and lock scripts that
 * ViewerControlBase appends as literal child controls come after it in the control tree.
 */
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Common.Core;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Displays a media stream document inside an iframe.
    /// </summary>
    internal sealed class MediaStreamViewerControl : ViewerControlBase
    {
        private readonly ViewerModel<MediaStreamViewerDataModel> _viewerModel;

        internal MediaStreamViewerControl(ViewerModel<MediaStreamViewerDataModel> viewerModel) : base(viewerModel, viewerModel.DataModel)
        {
            _viewerModel = viewerModel;
        }

        protected override void CreateChildControls()
        {
            // Sizes the control to 100% of its container in both directions, the same size the
            // iframe uses.
            Width = new Unit(100, UnitType.Percentage);
            Height = new Unit(100, UnitType.Percentage);
            string urlRoot = _viewerModel.DocumentRequest.VirtualRoot; 
            // The writer builds URLs for the HttpServiceHandler.ashx endpoint under the request's
            // virtual root.
            MediaStreamUrlWriter mediaStreamWriter = new MediaStreamUrlWriter(urlRoot, "HttpServiceHandler.ashx");

            // Create the media stream view url for the player
            string docMediaStreamUrl = mediaStreamWriter.GetViewUrl(_viewerModel.DocumentRequest.DocumentId, true);

            // The iframe must be added before base.CreateChildControls, because the base call
            // appends its own script literals.
            Control iframe = GetIFrameControl(docMediaStreamUrl);
            Controls.Add(iframe);
            base.CreateChildControls();
        }

        /// <summary>
        /// Returns a generic iframe element pinned to the top-left corner at 0px with absolute
        /// positioning. It is stretched to 100% width and height, with no frame border or border
        /// width and hidden overflow.
        /// </summary>
        private static Control GetIFrameControl(string sourceUri)
        {
            HtmlGenericControl frame = new HtmlGenericControl("iframe");
            frame.Attributes.Add("frameborder", "0");
            frame.Style.Add(HtmlTextWriterStyle.Height, "100%");
            frame.Style.Add(HtmlTextWriterStyle.Width, "100%");
            frame.Style.Add(HtmlTextWriterStyle.Position, "absolute");
            frame.Style.Add(HtmlTextWriterStyle.Top, "0px");
            frame.Style.Add(HtmlTextWriterStyle.Left, "0px");
            frame.Style.Add(HtmlTextWriterStyle.BorderWidth, "0px");
            frame.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
            frame.Attributes.Add("src", sourceUri);
            return frame;
        }
    }

}
