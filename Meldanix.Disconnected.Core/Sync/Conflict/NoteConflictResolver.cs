/*
 * Classifies each note of a document for synchronization. Local notes come from the local document
 * and are matched to remote notes by RemoteID. Local status comes from recorded update events, and
 * remote status from a field comparison.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Sync.Conflict;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
	internal class NoteConflictResolver : ConflictResolver<NoteDataObject>
	{
		internal NoteConflictResolver(DocumentDataObject local, DocumentDataObject remote) : base(local, remote)
		{
		}

		protected override IEnumerable<NoteDataObject> GetLocalItems()
		{
			return new Document(LocalDocument).Notes;
		}

		protected override bool MatchItem(NoteDataObject x, NoteDataObject y)
		{
			return x.RemoteID == y.RemoteID;
		}

		protected override ItemStatus GetLocalStatus(NoteDataObject localItem)
		{
			// Checks run in this order and the first hit wins, so a note with both a removal and
			// an addition event is reported as Deleted.
			if (IsLocalWithStatus(localItem, UpdateEventType.RemovedNoteFromDocument))
			{
				return ItemStatus.Deleted;
			}

			if (IsLocalWithStatus(localItem, UpdateEventType.AddedNewNoteToDocument))
			{
				return ItemStatus.New;
			}

			if (IsLocalWithStatus(localItem, UpdateEventType.ModifiedNoteOnDocument))
			{
				return ItemStatus.Modifed;
			}

			return ItemStatus.Unchanged;
		}

		protected override ItemStatus GetRemoteStatus(NoteDataObject localItem, NoteDataObject remoteItem)
		{
			if (ComparisonUtility.Compare(localItem, remoteItem))
			{
				return ItemStatus.Unchanged;
			}

			return ItemStatus.Modifed;
		}

		protected override bool TestForNewRevision(NoteDataObject localItem, NoteDataObject remoteItem)
		{
			if (localItem == null)
			{
				return false;
			}

			// True only when UtilityMaybeRemove.IsAllRevisions is false for the note type and
			// ConflictResolutionUtility.IsNewRevision reports the remote document as a new
			// revision over the local one.
			return (!UtilityMaybeRemove.IsAllRevisions(localItem.NoteType) && ConflictResolutionUtility.IsNewRevision(RemoteDocument, LocalDocument));
		}

		protected override IDocumentChange CreateDocumentChange(ItemStatusContainer<NoteDataObject> local, ItemStatusContainer<NoteDataObject> remote, ChangeStatus status)
		{
			return new DocumentNoteChange(local, remote, status);
		}

		private static bool IsLocalWithStatus(NoteDataObject note, UpdateEventType type)
		{
			// Events are matched by the note's document ID and by an encrypted old value equal to
			// the encrypted RemoteID text, e.g. Encrypt("15") for remote ID 15.
			return OnBaseDataContext.Current.UpdateEvents
				.Where(ue => ue.EventType == type)
				.Where(ue => ue.DocumentId == note.DocumentID)
				.Where(ue => ue.EncryptedOldValue == DisconnectedUtility.Encrypt(note.RemoteID.ToString()))
				.FirstOrDefault() != null;
		}
    }
}
