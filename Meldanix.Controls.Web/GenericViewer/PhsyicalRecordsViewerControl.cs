/*
 * Sends the browser to the physical records ViewRecord page instead of rendering a viewer. The
 * target URL is built from the configured virtual root, the requested document id and the
 * URL-encoded OB token. The class derives from MeldanixWebControl, not ViewerControlBase, so none
 * of the generic viewer scripts are emitted.
 */
using System.Web;
using System.Web.UI;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Redirects to the physical record viewer for the requested document.
    /// </summary>
    internal class PhsyicalRecordsViewerControl : MeldanixWebControl
    {
        private ViewerModel<PhysicalRecordsViewerDataModel> _viewerModel { get; set; }

        internal PhsyicalRecordsViewerControl(ViewerModel<PhysicalRecordsViewerDataModel> viewerModel)
        {
            _viewerModel = viewerModel;
        }

        protected override void CreateChildControls()
        {
            // Passing false to Redirect sets the redirect without ending the response, so
            // execution continues and base.CreateChildControls still runs afterward.
            Context.Response.Redirect(string.Format("{0}/PhysicalRecords/ViewRecord.aspx?docId={1}&OBToken={2}",
                                                        _viewerModel.Configuration.VirtualRoot,                                                        
                                                        _viewerModel.DocumentRequest.DocumentId,
                                                        OBTokenUrlEncoded),
                                                        false);

            base.CreateChildControls();
        }
    }

}
