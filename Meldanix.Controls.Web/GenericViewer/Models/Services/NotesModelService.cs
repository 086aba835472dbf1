/*
 * Requests notes with no document parameters, ignoring documentInfo, and deserializes the
 * NotesModel element of the reply. The file also defines AnnotationTypeModel, a record of name, id
 * and hex colour.
 */
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class NotesModelService : IViewerServiceModel
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			return Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetNotes");
		}

		public object ParseResponse(IResponse response)
		{
			return NotesModel.Deserialize(response.Parameters.AccessElement("NotesModel"));
		}
	}

	public class AnnotationTypeModel
	{
		public string name { get; set; }
		public long id { get; set; }
		public string hexColor { get; set; }
	}
}
