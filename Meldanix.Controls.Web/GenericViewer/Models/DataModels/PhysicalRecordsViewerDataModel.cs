/*
 * Viewer model for physical records that binds no data services at all.
 */
namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    internal class PhysicalRecordsViewerDataModel : DefaultViewerDataModel
    {
        protected override void BindServices()
        {
            // no service models needed...
        }
    }
}
