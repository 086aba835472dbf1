/*
 * Carries the result of a document-access check: whether the user may open the document, plus any
 * error message.
 */
namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	public class AuthorizationModel
	{
		public bool UserHasDocumentAccess { get; set; }

		public string ErrorMessage { get; set; }
	}
}
