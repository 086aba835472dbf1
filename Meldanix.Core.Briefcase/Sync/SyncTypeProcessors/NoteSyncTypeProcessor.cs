/*
 * Copies a note into its disconnected data object. That copy includes its position, size, owning
 * document, note type, revision and creation time, plus whether the session user may delete or
 * modify it. Privileges are evaluated once here, so the offline copy keeps whatever they were at
 * sync time.
 */
using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using NoteDataObject = Meldanix.Disconnected.Core.NoteDataObject;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    /// <summary>
    /// A Synchronization Type Processor for the <see cref="Note"/> type.
    /// </summary>
    internal sealed class NoteSyncTypeProcessor : AbstractSyncTypeProcessor<Note, NoteDataObject>
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="NoteSyncTypeProcessor"/> class.
        /// </summary>
        public NoteSyncTypeProcessor() :
            base(WrappedObjectType.Note)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override NoteDataObject InnerBuildDisconnectedObject(SyncQuery query, Note note)
        {
            // CanDelete and CanModify come from CanI on the note and are stored as plain booleans.
            // NoteType.ID is read directly, so the note must have a note type.
            NoteDataObject noteObj = new NoteDataObject
            {
                RemoteID = note.ID,
                Title = note.Title,
                UserID = note.UserID,
                Page = note.Page,
                X = note.Position.X,
                Y = note.Position.Y,
                Width = note.Size.Width,
                Height = note.Size.Height,
                RemoteDocumentID = note.DocumentID,
                NoteTypeID = note.NoteType.ID,
                CanDelete = note.CanI(NoteTypePrivilege.Delete),
                CanModify = note.CanI(NoteTypePrivilege.Modify),
                DisplayName = note.DisplayName,
                CreationDateTime = note.CreationDateTime,
                RevisionID = note.DocumentRevisionID
            };
            // Text is set through SetTextSilently after the initializer, not as an initializer
            // field.
            noteObj.SetTextSilently(note.Text);

            return noteObj;
        }

        #endregion
    }
}
