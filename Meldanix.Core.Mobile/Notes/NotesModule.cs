/*
 * Reads, creates, updates and deletes notes on the default rendition of a document's latest
 * revision for one session. Note IDs created through CreateNote go into a set kept in the session
 * cache, so every NotesModule on the same session shares it, and membership lets the user see,
 * move, resize, modify and delete those notes without the matching note-type privileges. For image
 * renditions, rectangles are converted from viewer coordinates to database coordinates on the way
 * in and back on the way out. The transforms used for viewing are cached per page for the life of
 * the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Meldanix.Core.Geometry;
using Meldanix.Common;
using Meldanix.Core.Forms;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using NoteFlags = Meldanix.NoteDisplayFlags;

namespace Meldanix.Core.Mobile.Notes
{
    public class NotesModule
    {
        private readonly Session _session;
        /// <summary>
        /// Flavors that GetNotesForDocument, GetNoteTypes and GetNoteTypesForCreate leave out
        /// unless their includeMedicalRecords argument is true.
        /// </summary>
        private readonly List<NoteTypeFlavor> _medicalRecordNoteTypes = new List<NoteTypeFlavor>
        {
            NoteTypeFlavor.MedicalRecordNote, NoteTypeFlavor.EditMedicalRecord, NoteTypeFlavor.Anonymizer,
            NoteTypeFlavor.NpiBlackout, NoteTypeFlavor.NpiBurnedIn, NoteTypeFlavor.NpiGenerateAutomatic,
            NoteTypeFlavor.NpiGenerateManually, NoteTypeFlavor.PhiBlackout,
            NoteTypeFlavor.PhiBurnedIn, NoteTypeFlavor.PhiGenerateAutomatic, NoteTypeFlavor.PhiGenerateManually,
            NoteTypeFlavor.BarcodeBlackout, NoteTypeFlavor.BarcodeBurnedIn
        };
        /// <summary>
        /// The same set object as the one stored under CacheKey.SessionOpenNotesCreated, so adding
        /// to it here updates the cached copy that other modules on this session read.
        /// </summary>
        private readonly ISet<long> _notesCreatedThisSession;
        /// <summary>
        /// Page transforms cached for GetNoteRectForViewing only, keyed by page number alone.
        /// </summary>
        private readonly Dictionary<long, TransformProperties> _transformDictionary;

        public NotesModule(Session session)
        {
            _session = session;
            // The as cast yields null when no item is cached or the item is not an ISet<long>; in
            // both cases a new empty set is created and registered below.
            _notesCreatedThisSession = _session.Cache.GetItem(CacheKey.SessionOpenNotesCreated) as ISet<long>;
            if (_notesCreatedThisSession == null)
            {
                _notesCreatedThisSession = new HashSet<long>();
                _session.Cache.AddItem(CacheKey.SessionOpenNotesCreated, _notesCreatedThisSession);
            }

            _transformDictionary = new Dictionary<long, TransformProperties>();
        }

        /// <summary>
        /// Converts the note's stored rectangle to viewer coordinates. Only image renditions are
        /// transformed; for other display types the rectangle is returned unchanged. The first
        /// lookup for a page builds its transform and caches it, and later notes on that page reuse
        /// it.
        /// </summary>
        private PointSizeRect GetNoteRectForViewing(Note note, Rendition rendition)
        {
            var rect = note.Rectangle;
            if (rendition.FileType.DisplayType == DisplayType.Image)
            {
                TransformProperties tProps;
                if (!_transformDictionary.TryGetValue(note.Page, out tProps))
                {
                    tProps = new TransformProperties(note.Page, 0, 0, OverlayType.None);
                    // The return value is ignored; the code relies on GetTransform filling tProps.
                    DocumentDataProvider.GetTransform(_session, rendition, tProps);
                    _transformDictionary.Add(note.Page, tProps);
                }
                rect = rect.scaleDbToViewer(tProps);
            }
            return rect;
        }

        /// <summary>
        /// Converts a rectangle to database coordinates, the reverse of GetNoteRectForViewing. The
        /// transform is rebuilt on every call and is not cached.
        /// </summary>
        private PointSizeRect GetNoteRectForDatabase(Note note, Rendition rendition)
        {
            var rect = note.Rectangle;
            if (rendition.FileType.DisplayType == DisplayType.Image)
            {
                var tProps = new TransformProperties(note.Page, 0, 0, OverlayType.None);
                DocumentDataProvider.GetTransform(_session, rendition, tProps);
                rect = rect.scaleViewerToDb(tProps);
            }
            return rect;
        }

        /// <summary>
        /// A lazy iterator, so nothing is loaded until the caller enumerates. Session-created notes
        /// are merged in, only notes of the latest revision are kept, and notes with no rectangle,
        /// Highlight and Redaction notes, and medical-record flavors (unless requested) are
        /// skipped.
        /// </summary>
        public IEnumerable<NoteDisplayInfo> GetNotesForDocument(long documentId, bool includeMedicalRecords = false)
        {
            var doc = Document.FromID(_session, documentId);
            var notes = Note.GetNotes(doc) ?? new NoteList();
            foreach (var note in addNewNotesAsViewable(doc, notes).GetRevisionNotes(doc.LatestRevisionID))
            {
                PointSizeRect rect;
                NoteTypeFlavor flavor;
                // The render privileges are overridden only long enough to read the rendition and
                // the flavor. The using block closes before yield return, so the override is not
                // left active while the caller holds control.
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(new[] { DocumentPrivilege.RenderWithAnnotations, DocumentPrivilege.RenderWithRedactions }))
                {
                    rect = GetNoteRectForViewing(note, doc.DefaultRenditionOfLatestRevision);
                    flavor = note.NoteType.NoteFlavor;
                }
                if (rect != null && flavor != NoteTypeFlavor.Highlight && flavor != NoteTypeFlavor.Redaction)
                {
                    if (includeMedicalRecords || !_medicalRecordNoteTypes.Contains(flavor))
                    {
                        yield return new NoteDisplayInfo(note, rect.point.X, rect.point.Y, rect.size.Width, rect.size.Height);
                    }
                }
            }
        }

        /// <summary>
        /// Note.GetNotes under normal checks can leave out notes the user cannot view. All notes
        /// are reloaded with the View check overridden, and any note created this session that is
        /// still on the document is added back. viewableNotes is changed in place and returned. IDs
        /// of deleted notes are skipped because ContainsID fails for them.
        /// </summary>
        private NoteList addNewNotesAsViewable(Document document, NoteList viewableNotes)
        {
            NoteList allNotes;
            using (_session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.View))
            {
                allNotes = Note.GetNotes(document) ?? new NoteList();
            }
            foreach (var noteId in _notesCreatedThisSession)
            {
                if (allNotes.ContainsID(noteId) && !viewableNotes.ContainsID(noteId))
                {
                    viewableNotes.Add(allNotes.Find(noteId));
                }
            }
            return viewableNotes;
        }

        /// <summary>
        /// Builds display info from the note's raw Position and Size, without any rendition
        /// transform.
        /// </summary>
        private static NoteDisplayInfo CreateNoteDisplayInfo(Note note, MobilePageProperties mpp)
        {
            var x = note.Position.X;
            var y = note.Position.Y;
            var width = note.Size.Width;
            var height = note.Size.Height;

            // Like the Canvas document service, a note whose position is stored neither in pixels
            // nor relative to the page is scaled down on greyscale pages.
            var isAnnotationNote = (note.NoteFlags & (NoteFlags.Shape | NoteFlags.Ellipse)) == 0;
            // Example: a note that is neither Shape nor Ellipse, at (200,100) with size 80x40, on
            // an 8-bit page that is not a text page with an overlay, becomes (100,50) with size
            // 40x20.
            var hasGreyScale = mpp.BitDepth > 1;
            var isCorrectOverlayType = !(mpp.IsText && mpp.HasOverlay);

            if (isAnnotationNote && hasGreyScale && isCorrectOverlayType)
            {
                x /= 2;
                y /= 2;
                width /= 2;
                height /= 2;
            }

            // For these two flavors with the Horizontal flag, width and height are swapped, so
            // 80x40 becomes 40x80.
            if ((note.NoteType.NoteFlavor == NoteTypeFlavor.PhiGenerateManually ||
                 note.NoteType.NoteFlavor == NoteTypeFlavor.BarcodeBurnedIn) &&
                ((note.NoteFlags & NoteFlags.Horizontal) == NoteFlags.Horizontal))
            {
                var tempHeight = height;
                height = width;
                width = tempHeight;
            }

            return new NoteDisplayInfo(note, x, y, width, height);
        }

        /// <summary>
        /// Loads the note with the View check overridden, then requires the Modify privilege or
        /// creation this session. Position, size and page change only for session-created notes or
        /// types with EnableRepositionResize; otherwise only the text is updated. The incoming
        /// coordinates are treated as viewer coordinates.
        /// </summary>
        public Note UpdateNote(long noteId, string text, long xPos, long yPos, long width, long height, long pageNum)
        {
            Note note = null;
            using (_session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.View))
            {
                var currentNote = Note.FromID(_session, noteId);
                Guard.VerifyArgumentNotNull(currentNote);
                if (!currentNote.CanI(NoteTypePrivilege.Modify) && !_notesCreatedThisSession.Contains(noteId))
                {
                    throw new InvalidOperationException("User " + _session.User.Name + " does not have rights to modify note of type " + currentNote.NoteType.Name + ".");
                }

                var shouldModifyPosAndSize = _notesCreatedThisSession.Contains(noteId) || currentNote.NoteType.NoteTypeDisplayFlag.IsFlagSet(NoteTypeDisplayFlag.EnableRepositionResize);
                // Nested Modify override, so Save succeeds for a session-created note even without
                // Modify rights.
                using (_session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Modify))
                {
                    var currentDoc = Document.FromID(_session, currentNote.DocumentID);
                    Guard.VerifyArgumentNotNull(currentDoc);

                    Rendition rendition;
                    using (_session.Security.OverrideDocumentTypePrivilegeChecks(new[] { DocumentPrivilege.RenderWithAnnotations, DocumentPrivilege.RenderWithRedactions }))
                    {
                        rendition = currentDoc.DefaultRenditionOfLatestRevision;
                    }
                    Guard.VerifyArgumentNotNull(rendition);

                    if (shouldModifyPosAndSize)
                    {
                        currentNote.Position = new position(xPos, yPos);
                        currentNote.Size = new size(width, height);
                        currentNote.Page = pageNum;
                        // Page is assigned first because the database transform is built for
                        // note.Page.
                        currentNote.Rectangle = GetNoteRectForDatabase(currentNote, rendition);
                    }
                    currentNote.Text = text;

                    currentNote.Save(currentDoc);
                    note = currentNote;
                }
            }
            return note;
        }

        /// <summary>
        /// Checks the document, rendition, note type and Create privilege, and throws if any check
        /// fails. The note is stored in database coordinates and returned in viewer coordinates.
        /// </summary>
        public NoteDisplayInfo CreateNote(long documentId, long pageNumber, long noteTypeId, string noteText, long xPos,
            long yPos, long width, long height)
        {
            NoteDisplayInfo newNote = null;
            try
            {
                var document = Document.FromID(_session, documentId);
                Guard.VerifyArgumentNotNull(document, "doc", "Attempted to add note to document {0} to which '{1}' does not have rights", documentId, _session.User.Name);
                var rendition = document.DefaultRenditionOfLatestRevision;
                Guard.VerifyArgumentNotNull(rendition, "rendition", "Could not access a renditon of the document {0}", document.ID);

                var noteType = NoteType.GetNoteTypes(_session).Find(noteTypeId);
                Guard.VerifyArgumentNotNull(noteType, "notetype", "NoteType for document ID {0} is null", documentId);
                Guard.VerifyArgumentNotFalse(noteType.CanI(_session, NoteTypePrivilege.Create), "canCreateNote", "User '{0}' does not have rights to create note of type '{1}'.", _session.User.Name, noteType.Name);

                var note = noteType.CreateNote(_session);
                note.Page = pageNumber;
                // Text is assigned only when it differs from the type default, so a note keeping
                // the default text keeps whatever the type's CreateNote set.
                if (noteType.DefaultText != noteText)
                {
                    note.Text = noteText;
                }
                note.Position = new position(xPos, yPos);
                note.Size = new size(width, height);
                note.Rectangle = GetNoteRectForDatabase(note, rendition);

                rendition.AddNote(note);
                // Recording the ID is what later lets this session view, modify and delete the
                // note without the matching privileges.
                _notesCreatedThisSession.Add(note.ID);

                // Converts back to viewer coordinates through the per-page cache, so the caller
                // gets the same rectangle it will get from GetNotesForDocument.
                var viewingRect = GetNoteRectForViewing(note, rendition);
                newNote = new NoteDisplayInfo(note, viewingRect.point.X, viewingRect.point.Y, viewingRect.size.Width, viewingRect.size.Height);
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so the caller still sees the exception.
                ErrorViewerWriter.Write(ex);
                throw ex;
            }

            return newNote;
        }

        /// <summary>
        /// Returns every note type of the session, dropping medical-record flavors unless asked for
        /// them.
        /// </summary>
        public IEnumerable<NoteType> GetNoteTypes(bool includeMedicalRecords = false)
        {
            var viewableNoteTypes = NoteType.GetNoteTypes(_session).ToList();
            if (!includeMedicalRecords)
            {
                viewableNoteTypes.RemoveAll(nt => _medicalRecordNoteTypes.Contains(nt.NoteFlavor));
            }

            return viewableNoteTypes;
        }

        /// <summary>
        /// Requires the Create privilege and excludes Redaction and Highlight, the same flavors
        /// GetNotesForDocument hides.
        /// </summary>
        public IEnumerable<NoteType> GetNoteTypesForCreate(bool includeMedicalRecords = false)
        {
            var createableNoteTypes = NoteType.GetNoteTypes(_session)
                                            .Where(nt => nt.CanI(_session, NoteTypePrivilege.Create) &&
                                                        nt.NoteFlavor != NoteTypeFlavor.Redaction &&
                                                        nt.NoteFlavor != NoteTypeFlavor.Highlight).ToList();
            if (!includeMedicalRecords)
            {
                createableNoteTypes.RemoveAll(nt => _medicalRecordNoteTypes.Contains(nt.NoteFlavor));
            }

            return createableNoteTypes;
        }

        /// <summary>
        /// The note is looked up by noteId alone and removed from documentId's latest default
        /// rendition. It requires the Delete privilege or creation this session. The ID stays in
        /// the session set, but addNewNotesAsViewable skips IDs no longer on the document.
        /// </summary>
        public void DeleteNote(long documentId, long noteId)
        {
            using (_session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.View))
            {
                var doc = Document.FromID(_session, documentId);
                Guard.VerifyArgumentNotNull(doc);
                Rendition rendition;
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(new[] { DocumentPrivilege.RenderWithAnnotations, DocumentPrivilege.RenderWithRedactions }))
                {
                    rendition = doc.DefaultRenditionOfLatestRevision;
                }
                Guard.VerifyArgumentNotNull(rendition);

                var note = Note.FromID(_session, noteId);
                Guard.VerifyArgumentNotNull(note);

                if (!note.CanI(NoteTypePrivilege.Delete) && !_notesCreatedThisSession.Contains(noteId))
                {
                    throw new InvalidOperationException("User " + _session.User.Name + " does not have rights to delete note of type " + note.NoteType.Name + ".");
                }

                using (_session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Delete))
                {
                    rendition.RemoveNote(note);
                }
            }
        }

        /// <summary>
        /// Checks the shared session set, so this is also true for notes created through another
        /// NotesModule on the same session.
        /// </summary>
        public bool WasNoteCreatedThisSession(Note n)
        {
            return _notesCreatedThisSession.Contains(n.ID);
        }
    }
}
