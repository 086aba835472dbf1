/*
 * Overrides only the request, which sends just the document handle to GetDicomURL; every other
 * behaviour comes from DicomModelServiceBase.
 */
using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class DicomModelService : DicomModelServiceBase
	{
		public override IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetDicomURL");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			return request;
		}
	}
}
