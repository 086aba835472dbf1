/*
 * Skips the lock service and sets DocumentLockStatus to a fresh instance instead; passing true
 * lets Activator use a parameterless constructor even when it is non-public.
 */
using System;
using Meldanix.Applications.Web.Locking;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	internal class FullTextViewerDataModel : HtmlViewerDataModel
	{
		protected override void BindDocumentLocking()
		{
			DocumentLockStatus = Activator.CreateInstance(typeof(DocumentLockStatus), true) as DocumentLockStatus;
		}
	}
}
