/*
 * Fetches viewer preferences from the GetUserPreferences action and deserializes the
 * UserPreferencesModel element of the reply. No parameters are added, so the DocumentRequest
 * passed in plays no part in the request.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Workflow;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
    public class UserPreferencesModelService : IViewerServiceModel
    {
        public IRequest CreateRequest(DocumentRequest documentInfo)
        {
            return Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetUserPreferences");
        }

        public object ParseResponse(IResponse response)
        {
            var jsonData = response.Parameters.AccessElement("UserPreferencesModel");
            return UserPreferencesModel.Deserialize(jsonData);
        }
    }
}
