namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	/// <summary>
	/// Data model to be used by the Wopi Viewer
	/// Currently only leverages the data models already available in the OleViewerDataModel
	/// </summary>
	public class WopiViewerDataModel : OleViewerDataModel
	{
		protected override void BindServices()
		{
			// Keeps the OLE bindings unchanged.
			base.BindServices();
		}
		/// <summary>
		/// Left empty so no lock service is bound and DocumentLockStatus stays null.
		/// </summary>
		protected override void BindDocumentLocking()
		{
			/* Override document lock establishment as Wopi
			 * should never establish document locks
			 */
		}
	}
}
