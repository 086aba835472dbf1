/*
 * Builds the GetMediaFileModel request from a document's handle, revision, file type and context,
 * then deserializes the MediaFileModel element of the reply into a MediaFileModel. It sends the
 * same four parameters that ViewerFactory.ValidateDocumentRequest sends for document defaults.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Workflow;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
    public class MediaFileModelService : IViewerServiceModel
    {
        public IRequest CreateRequest(DocumentRequest documentInfo)
        {
            IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetMediaFileModel");
            request.AddParameter("DocumentHandle", documentInfo.DocumentId);
            request.AddParameter("RevisionId", documentInfo.RevisionId);
            request.AddParameter("FileTypeId", documentInfo.FileTypeId);
            request.AddParameter("Context", documentInfo.ContextLocation);
            return request;
        }

        public object ParseResponse(IResponse response)
        {
            var jsonData = response.Parameters.AccessElement("MediaFileModel");
            return MediaFileModel.Deserialize(jsonData);
        }
    }
}
