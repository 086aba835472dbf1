using System;
using System.Collections.Generic;
using Meldanix.Core.Audit;

namespace Meldanix.Core
{
	/// <summary>
	/// Document editor that stores the page data of a document as is.
	/// </summary>
	public class DefaultDocumentEditor : DocumentEditor
	{
		#region Fields

		private PageData _pageData;

		#endregion // Fields

		// internal constructor
		internal DefaultDocumentEditor(Session session, Action action, DocumentStorageProperties dsp)
			: base(session, action, dsp)
		{
			// When CopyParentPages is set, the native-format pages of the existing rendition are
			// loaded now. A later SetPageData call replaces them.
			if(dsp.DocumentProperties.CopyParentPages)
			{
				DocumentDataProvider dataProvider = new DocumentDataProvider(_session);
				_pageData = dataProvider.GetDocument(dsp.DocumentProperties.Rendition, ContentType.NativeFormat);
			}
		}

		#region Protected Methods

		/// <summary>
		/// Cleans up the Document editor
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if(!_isDisposed)
			{
				_isDisposed = true;
			}
			base.Dispose(disposing);
		}

		#endregion // Protected Methods

		#region Public Methods

		/// <summary>
		/// Sets the page data to be stored.
		/// </summary>
		/// <param name="pageData">The page data of the document</param>
		public void SetPageData(PageData pageData)
		{
			verifyNotDisposed();
			_pageData = pageData;
			// Page changes are audited only for existing documents. A new document has nothing to
			// log against.
			if(this.StorageAction != Action.NewDocument)
			{
				this.LogItems.Add(new LogTransactionItem.DocModAddedPageFromPageData()
				{
					Document = _dsp.DocumentProperties.Rendition.Document,
					Session = _session
				});
			}
		}

		/// <summary>
		/// Sets the rotation of the first page.
		/// </summary>
		/// <param name="rotation">The page rotation</param>
		public void SetPageRotation(PageRotation rotation)
		{
			// Page index 0 is the first page. Calling this twice throws if PageRotations rejects
			// duplicate keys, as a dictionary does.
			_dsp.PageLayoutProperties.PageRotations.Add(0, rotation);
		}

		/// <summary>
		/// Stores the page data according to the storage action.
		/// </summary>
		/// <returns>The stored rendition</returns>
		public override Rendition Execute()
		{
			verifyNotDisposed();
			Rendition rendition = null;
			StorageProvider storageProvider = new StorageProvider(_session);
			switch(this.StorageAction)
			{
				case Action.NewDocument:
					ISecurityOverride security = _session.Security;
					List<DocumentPrivilege> privileges = new List<DocumentPrivilege>();
					privileges.Add(DocumentPrivilege.Create);
					privileges.Add(DocumentPrivilege.ModifyKeywords);
					// Create and ModifyKeywords document-type privilege checks are overridden only
					// for the duration of storing a new document.
					using(security.OverrideDocumentTypePrivilegeChecks(privileges))
					{
						rendition = storageProvider.StoreNewDocument(_pageData, _dsp).DefaultRenditionOfLatestRevision;
					}
					break;
				case Action.NewRendition:
					rendition = storageProvider.StoreRendition(_pageData, _dsp);
					break;
				case Action.NewRevision:
					rendition = storageProvider.StoreRevision(_pageData, _dsp).DefaultRendition;
					break;
				case Action.OverwriteRendition:
					rendition = storageProvider.StoreDocumentOverwrite(_pageData, _dsp);
					break;
				// Redaction is not supported by this editor and throws here, after the factory has
				// already checked its rights.
				default:
					throw new InvalidOperationException("StorageAction is not valid.");
			}
			SaveLogEntries(rendition);
			return rendition;
		}

		#endregion // Public Methods
	}
}
