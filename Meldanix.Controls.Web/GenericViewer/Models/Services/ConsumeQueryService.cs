/*
 * Sends the request's ConsumeQuery value to the GenericViewer ConsumeQuery action. The reply
 * content is not read: ParseResponse returns a new empty object for every response.
 */
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Workflow;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
    public class ConsumeQueryService : IViewerServiceModel
    {
        public IRequest CreateRequest(DocumentRequest documentInfo)
        {
            IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\ConsumeQuery");
            request.AddParameter("ConsumeQuery", documentInfo.ConsumeQuery);
            return request;
        }

        public object ParseResponse(IResponse response)
        {
            return new object();
        }
    }
}
