/*
 * Decides, for each page of a document, how the local and remote versions differ during
 * synchronization. Pages are matched with ComparisonUtility, and a local page counts as modified
 * when an update event records it. The remote side is always treated as modified, and e-form pages
 * with no remote change are forced into conflict. The resulting DocumentPageChange carries the
 * remote keywords and signatures given to the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Signature;
using Meldanix.Logging;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
	internal class DocumentPageConflictResolver : ConflictResolver<DocumentPageDataObject>
	{
		internal DocumentPageConflictResolver(DocumentDataObject local, DocumentDataObject remote, List<KeywordRecord> remoteKeywords, List<SignatureInstanceDataObject> remoteSignatures) : base(local, remote)
		{
			RemoteKeywordRecords = remoteKeywords;
			RemoteSignatures = remoteSignatures;
		}

		private List<SignatureInstanceDataObject> RemoteSignatures { get; set; }

		private List<KeywordRecord> RemoteKeywordRecords { get; set; }

		protected override IEnumerable<DocumentPageDataObject> GetLocalItems()
		{
			return LocalDocument.Pages;
		}

		protected override bool MatchItem(DocumentPageDataObject x, DocumentPageDataObject y)
		{
			return ComparisonUtility.Compare(x, y);
		}

		protected override ChangeStatus GetChangeStatus(DocumentPageDataObject localItem, ItemStatus localStatus, DocumentPageDataObject remoteItem, ItemStatus remoteStatus)
		{
			ChangeStatus changeStatus = base.GetChangeStatus(localItem, localStatus, remoteItem, remoteStatus);

			if (changeStatus == ChangeStatus.NoRemoteChange
				&& UtilityMaybeRemove.IsEForm(remoteItem))
			{
				return ChangeStatus.Conflict;
			}

			return changeStatus;
		}

		protected override ItemStatus GetLocalStatus(DocumentPageDataObject localItem)
		{
			if (IsLocalDocumentPageModifed(localItem))
			{
				return ItemStatus.Modifed;
			}
			return ItemStatus.Unchanged;
		}

		private bool IsLocalDocumentPageModifed(DocumentPageDataObject page)
		{
			// Looks for a ModifiedDocumentPage event on this local document whose encrypted new
			// value equals the encrypted page number, e.g. page 2 is compared as Encrypt("2"). The
			// comparison is on encrypted text, so the page number must be encrypted the same way.
			return OnBaseDataContext.Current.UpdateEvents
				.Where(ue => ue.EventType == UpdateEventType.ModifiedDocumentPage)
				.Where(ue => ue.DocumentId == LocalDocument.LocalID)
				.Where(ue => ue.EncryptedNewValue == DisconnectedUtility.Encrypt(page.Page.ToString()))
				.FirstOrDefault() != null;
		}

		protected override bool TestForNewRevision(DocumentPageDataObject localItem, DocumentPageDataObject remoteItem)
		{
			// A missing item on either side never counts as a new revision.
			if (localItem == null || remoteItem == null)
			{
				return false;
			}

			// Otherwise, a differing revision ID or rendition ID counts as a new revision.
			return (localItem.RevisionID != remoteItem.RevisionID || !(localItem.RenditionID == remoteItem.RenditionID));
		}

		protected override ItemStatus GetRemoteStatus(DocumentPageDataObject localItem, DocumentPageDataObject remoteItem)
		{
			return ItemStatus.Modifed;
		}

		protected override IDocumentChange CreateDocumentChange(ItemStatusContainer<DocumentPageDataObject> local, ItemStatusContainer<DocumentPageDataObject> remote, ChangeStatus status)
		{
			return new DocumentPageChange(local, remote, status, RemoteKeywordRecords, RemoteSignatures);
		}
	}

	/// <summary>
	/// Bundles an item with its owning document and status; the setters are private, so the values
	/// are fixed at construction.
	/// </summary>
	public class ItemStatusContainer<T>
	{
		public ItemStatusContainer(DocumentDataObject document, T item, ItemStatus status)
		{
			Document = document;
			Item = item;
			Status = status;
		}

		public DocumentDataObject Document { get; private set; }

		public T Item { get; private set; }

		public ItemStatus Status { get; private set; }
	}
}
