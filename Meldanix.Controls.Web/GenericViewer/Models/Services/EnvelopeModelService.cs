/*
 * Requests one envelope from the GenericViewer GetEnvelope action and deserializes the
 * EnvelopeModel element of the reply. Only EnvelopeId is taken from the DocumentRequest; no
 * document handle or revision is sent.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Workflow;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
    public class EnvelopeModelService : IViewerServiceModel
    {
        public IRequest CreateRequest(DocumentRequest documentInfo)
        {
            IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetEnvelope");
            request.AddParameter("EnvelopeId", documentInfo.EnvelopeId);
            return request;
        }

        public object ParseResponse(IResponse response)
        {
            var jsonData = response.Parameters.AccessElement("EnvelopeModel");
            return EnvelopeModel.Deserialize(jsonData);
        }
    }
}
