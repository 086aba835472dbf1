/*
 * Holds a viewer URL, an access token, an error message and a flag for opening in a new window.
 */
namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	public class CADForgeViewerModel
	{
		public string ForgeViewerUrl { get; set; }
		public string ErrorMessage { get; set; }
		public string AccessToken { get; set; }
		public bool IsOpenNewWindow { get; set; }
	}
}
