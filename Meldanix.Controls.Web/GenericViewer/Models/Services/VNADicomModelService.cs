/*
 * Supplies the request half of the DICOM service for VNA documents and sends only the document
 * handle; reply parsing and validation come from DicomModelServiceBase.
 */
using Meldanix.Public;
using Meldanix.Workflow;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
    public class VNADicomModelService : DicomModelServiceBase
    {
        public override IRequest CreateRequest(DocumentRequest documentInfo)
        {
            IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetVNADicomURL");
            request.AddParameter("DocumentHandle", documentInfo.DocumentId);
            return request;
        }
    }
}
