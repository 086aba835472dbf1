/*
 * Fetches global client settings for the viewer and deserializes the GlobalClientSettingsModel
 * element of the reply. CreateRequest adds no parameters, so documentInfo is ignored and every
 * call builds the same request.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Workflow;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
    public class GlobalClientSettingsModelService : IViewerServiceModel
    {
        public IRequest CreateRequest(DocumentRequest documentInfo)
        {
            return Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetGlobalClientSettingsModel");
        }

        public object ParseResponse(IResponse response)
        {
            var jsonData = response.Parameters.AccessElement("GlobalClientSettingsModel");
            return GlobalClientSettingsModel.Deserialize(jsonData);
        }
    }
}
