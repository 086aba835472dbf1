using System;
using System.Diagnostics;
using System.IO;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// Represents an item of work that will result from the processing of a catalog item.
	/// </summary>
	public sealed class WorkItem : IDisposable
	{
		#region Fields

		private ContentIndexIdentifier _identifier;

		#endregion

		#region Constructors

		internal WorkItem(FtIndexDocument catalogItem, ContentIndexIdentifier identifier, string documentHash)
		{
			CatalogItem = catalogItem;
			_identifier = identifier;
			_documentHash = documentHash;
		}

		#endregion

		#region Properties

		internal FtIndexDocument CatalogItem;
		internal Stream ContentFile;
		internal DateTime DateStored
		{
			get { return CatalogItem.DateStored; }
		}
		internal DateTime DateModified
		{
			get { return CatalogItem.DocumentDate; }
		}
		internal Meldanix.IDocument Document;
		internal long ObjectID
		{
			get { return CatalogItem.ID; }
		}
		internal bool RequiresPaginatedProcessing
		{
			// True for any Pagination item except a pure delete; an item with both the delete and
			// reindex flags still requires paginated processing.
			get { return _identifier.IdentifierType == ContentIndexIdentifier.ContentIndexIdentifierType.Pagination && (IsReIndex || !IsDelete); }
		}
		internal string _documentHash;

		internal string DocumentHash
		{
			get { return _documentHash; }
		}

		internal ContentIndexIdentifier Identifier
		{
			get { return _identifier; }
		}
		internal bool IsDelete
		{
			// Status is a flag set, so an item can be a delete and an update at once; callers must
			// pick an order.
			get { return CatalogItem.Status.HasFlag(Common.Core.FullText.Status.Delete); }
		}
		internal bool IsUpdate
		{
			get { return CatalogItem.Status.HasFlag(Common.Core.FullText.Status.Reindex) || CatalogItem.Status.HasFlag(Common.Core.FullText.Status.Update) || CatalogItem.Status.HasFlag(Common.Core.FullText.Status.Modified); }
		}

		internal bool IsReIndex
		{
			get { return CatalogItem.Status.HasFlag(Common.Core.FullText.Status.Reindex); }
		}
		internal bool IsAdd
		{
			get { return CatalogItem.Status.HasFlag(Common.Core.FullText.Status.New); }
		}
		internal bool IsBackfile
		{
			get { return CatalogItem.Status.HasFlag(Common.Core.FullText.Status.Backfile); }
		}

		internal Process ContentWorker { get; set; }
		private bool _isDisposed;

		#endregion Properties

		#region Dispose Pattern

		/// <summary>
		/// Finalizer for the <see cref="WorkItem"/> class that calls the dispose method.
		/// </summary>
		~WorkItem()
		{
			// The finalizer calls the full Dispose, so ContentFile may be touched during
			// finalization.
			Dispose();
		}

		/// <inheritdoc/>
		public void Dispose()
		{
			if (!_isDisposed)
			{
				// Only the content stream is released; the ContentWorker process is not disposed
				// here.
				if (ContentFile != null)
				{
					ContentFile.Dispose();
					ContentFile = null;
				}

				_isDisposed = true;
			}
		}

		#endregion
	}
}
