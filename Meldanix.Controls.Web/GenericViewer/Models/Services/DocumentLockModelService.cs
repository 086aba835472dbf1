/*
 * Wraps the shared locking request and parser so the viewer can query a document's lock.
 * CreateRequest saves the document id in DocumentId and ParseResponse passes it on, so
 * CreateRequest must run first on the same instance; before that, DocumentId is 0.
 */
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Workflow;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
    public class DocumentLockModelService : IViewerServiceModel
    {
        private long DocumentId { get; set; }

        public IRequest CreateRequest(DocumentRequest documentInfo)
        {
            DocumentId = documentInfo.DocumentId;
            return Applications.Web.Locking.SOA.CreateLockRequest(Utilities._soa, documentInfo.DocumentId);
        }

        public object ParseResponse(IResponse response)
        {
            return Applications.Web.Locking.SOA.ParseLockResponse(response, DocumentId);
        }
    }
}
