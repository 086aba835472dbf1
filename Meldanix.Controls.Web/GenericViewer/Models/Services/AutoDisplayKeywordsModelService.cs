/*
 * Builds the request that fetches auto-display keyword data for one document revision and turns
 * the reply into an AutoDisplayKeywordsModel. CreateRequest and ParseResponse are used as a pair
 * through IViewerServiceModel.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Workflow;

namespace   Meldanix.Controls.Web.GenericViewer.Models.Services
{
    public class AutoDisplayKeywordsModelService : IViewerServiceModel
    {
        public IRequest CreateRequest(DocumentRequest documentInfo)
        {
            IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetAutoDisplayKeywords");
            request.AddParameter("DocumentHandle", documentInfo.DocumentId);
            request.AddParameter("RevisionId", documentInfo.RevisionId);
            request.AddParameter("FileTypeId", documentInfo.FileTypeId);
            request.AddParameter("Context", documentInfo.ContextLocation);
            return request;
        }

        public object ParseResponse(IResponse response)
        {
            // The reply carries the whole model as one element named AutoDisplayKeywordsModel, and
            // that element is passed to the model's Deserialize unchanged.
            var jsonData = response.Parameters.AccessElement("AutoDisplayKeywordsModel");
            return AutoDisplayKeywordsModel.Deserialize(jsonData);
        }
    }
}
