/*
 * OLE viewer model that binds an OLE file stream service and then the shared bindings through the
 * base call.
 */
using Meldanix.Controls.Web.GenericViewer.Models.Services;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    public class OleViewerDataModel : OlePDFWopiViewerDataModel
    {
        public OLEFileStreamModel FileStream { get; set; }

        protected override void BindServices()
        {
            BindService<OLEFileStreamModel>(new OLEFileStreamModelService(), (o) => FileStream = o);
            base.BindServices();
        }
    }
}
