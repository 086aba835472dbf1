/*
 * Registers, in a fixed order, the services whose parsed responses fill this model's properties.
 * BindDataServices binds the startup providers (access check, view logging, document) first, then
 * the subclass hook BindServices, then document locking. Each BindService call pairs a service
 * with a callback that stores its result, so subclasses change what is fetched by overriding one
 * of the three virtual steps.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Applications.Web.Locking;
using Meldanix.Controls.Web.GenericViewer.Models.Services;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	public abstract class DefaultViewerDataModel : ViewerDataModel
	{
		/// <summary>
		/// Written only by the view-logging callback and exposed read-only through
		/// IsDocumentViewLogged.
		/// </summary>
		private bool _isDocumentViewLogged;
		public AuthorizationModel Authorization { get; set; }

		public DocumentModel Document { get; set; }

		public DocumentLockStatus DocumentLockStatus { get; set; }

		public bool IsDocumentViewLogged
		{
			get { return _isDocumentViewLogged; }
		}

		protected override void BindDataServices()
		{
			BindStartupDataProviders();
			BindServices();
			BindDocumentLocking();
		}

		protected virtual void BindStartupDataProviders()
		{
			BindService<AuthorizationModel>(new AuthorizeUserDocumentAccessService(), o => { Authorization = o; });
			BindService<bool>(new LogViewDocumentService(), o => { _isDocumentViewLogged = o; });
			BindService<DocumentModel>(new DocumentModelService(), o => { Document = o; });
		}

		protected virtual void BindDocumentLocking()
		{
			BindService<DocumentLockStatus>(new DocumentLockModelService(), o => { DocumentLockStatus = o; });
		}
		
		protected virtual void BindServices()
		{
		}
	}

}
