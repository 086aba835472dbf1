/*
 * Requests licensing data for a document. It sends the four usual document parameters plus the
 * web-config input values, then deserializes the LicensingModel element of the reply.
 * EsriMapViewerDataModel binds it to fill License.
 */
using Meldanix.Public;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class LicensingModelService : IViewerServiceModel
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetLicensing");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("RevisionId", documentInfo.RevisionId);
			request.AddParameter("FileTypeId", documentInfo.FileTypeId);
			request.AddParameter("Context", documentInfo.ContextLocation);
			request.AddParameter("WebConfigInputValues", documentInfo.WebConfigInputValues);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			return LicensingModel.Deserialize(response.Parameters.AccessElement("LicensingModel"));
		}
	}
}
