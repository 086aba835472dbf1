namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	internal class PDFPopViewerDataModel : BrowserPdfViewerDataModel
	{
		/// <summary>
		/// Left empty so no lock service is bound and DocumentLockStatus stays null.
		/// </summary>
		protected override void BindDocumentLocking()
		{
			/* Override document lock establishment as PDF popViewer
			 * should never establish document locks
			 */
		}
	}
}
