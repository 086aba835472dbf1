/*
 * Manages physician acknowledgment notes, which are notes of one fixed note type placed on a
 * document rendition, along with delegating calls to the physician stamp data access. Save builds
 * a note from a properties bundle, converts its geometry for AUF renditions, and adds it under a
 * scoped insert-privilege override. Update moves existing acknowledgment notes that the current
 * user created, logging and skipping any entry it rejects. GetPhysicianAcknowledgmentNotes checks
 * the view privilege and converts stored geometry to viewer space for AUF renditions. Save and
 * CanAcknowledgeDocument accept only AUF and ELP renditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Healthcare
{
    internal static class PhysicianAcknowledgment
    {
        /// <summary>
        /// Note type ID used to create, filter and authorize acknowledgment notes throughout this
        /// class.
        /// </summary>
        internal const long NOTE_TYPE_NUM = 40;

        internal static void Save(Session session, PhysicianAcknowledgmentSaveProperties properties)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            // Unsupported file types are logged and ignored rather than raising an exception, so
            // callers get no signal of failure.
            if (!IsAllowedFileType(properties.Rendition.FileTypeID))
            {
                TraceLogWriter.Write(LogLevel.Error, $"File Type ({properties.Rendition.FileTypeID}) is not valid for saving Physician Acknowledgments.");
                return;
            }

            TraceLogWriter.WriteFormattable($"Saving Physician Acknowledgment to document {properties.Rendition.Document.ID}", LogLevel.Trace);

            // The note exists only in memory until AddNote at the end attaches it to the document.
            var physNote = NoteType.GetNoteTypes(session.DataSourceName).Find(NOTE_TYPE_NUM).CreateNote(session, false, 0);

            TraceLogWriter.WriteFormattable($"Physician Acknowledgment with id {physNote.ID} created. Not yet saved.", LogLevel.Trace);

            physNote.DocumentRevisionID = properties.Rendition.RevisionID;
            physNote.Page = properties.PageNum;
            physNote.Position = properties.Position;
            physNote.Size = properties.Size;
            physNote.Text = properties.Text;

            // For AUF renditions the whole rectangle is converted from viewer coordinates to
            // stored coordinates (fromCharsToPixels false, onlyPosition false). Other allowed
            // types keep the given geometry and are flagged as non-text overlays.
            if (properties.Rendition.FileTypeID == (long)DocumentFileTypes.AUF)
            {
                physNote.TextDocumentPositionTransform(session, properties.Rendition as Rendition, false, false, OverlayType.Text, properties.DocProps.RenderingInfo.ImageWidth, properties.DocProps.RenderingInfo.ImageHeight);
            }
            else
            {
                physNote.NoteFlags = NoteDisplayFlags.NonTextOverlay;
            }

            // The insert-privilege override covers only this using block, so the add is not
            // blocked by the user's own note type privileges.
            using (session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.PrivilegeInsert))
            {
                properties.Rendition.Document.AddNote(physNote);
                TraceLogWriter.WriteFormattable($"Physician Acknowledgment with id {physNote.ID} successfully added to document {properties.Rendition.Document.ID}", LogLevel.Trace);
            }
        }

        internal static void Update(Session session, PhysicianAcknowledgmentUpdateProperties properties)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            // UpdatedPositions maps note ID to new position; each entry is handled independently,
            // and a rejected entry is logged without stopping the rest.
            foreach (var updated in properties.UpdatedPositions)
            {
                var noteId = updated.Key;
                var newPosition = updated.Value;
                TraceLogWriter.WriteFormattable($"Updating Physician Acknowledgment {noteId} on document {properties.Rendition.Document.ID}", LogLevel.Trace);

                // Rejects zero or negative note IDs and negative coordinates before any lookup.
                if (noteId > 0 && newPosition.X >= 0 && newPosition.Y >= 0)
                {
                    var existingNote = properties.Rendition.Document.Notes.Find(noteId);

                    // Only acknowledgment-type notes created by the current user may be moved.
                    if (null != existingNote && NOTE_TYPE_NUM == existingNote.NoteTypeID && existingNote.UserID == session.User.ID)
                    {
                        existingNote.Position = newPosition;
                        // onlyPosition is true here, so only X and Y are converted to stored
                        // coordinates and the stored rectangle size is left as it was.
                        if (properties.Rendition.FileTypeID == (long)DocumentFileTypes.AUF)
                        {
                            existingNote.TextDocumentPositionTransform(session, properties.Rendition, false, true, OverlayType.Text, properties.DocProps.RenderingInfo.ImageWidth, properties.DocProps.RenderingInfo.ImageHeight);
                        }

                        // Each note is saved individually as soon as it is updated.
                        existingNote.Save(properties.Rendition.Document);
                        TraceLogWriter.WriteFormattable($"Successfully updated Physician Acknowledgment {existingNote.ID} on document {properties.Rendition.Document.ID}", LogLevel.Trace);
                    }
                    else if (null == existingNote)
                    {
                        FormattableString error = $"Unable to find note {noteId} on document {properties.Rendition.Document.ID}";
                        ErrorViewerWriter.WriteMessage(LogLevel.Error, error.ToString());
                        TraceLogWriter.WriteFormattable(error, LogLevel.Trace);
                    }
                    else
                    {
                        FormattableString error = $"Note {noteId} with type {existingNote.NoteTypeID} can not be updated by user {session.User.ID}";
                        ErrorViewerWriter.WriteMessage(LogLevel.Error, error.ToString());
                        TraceLogWriter.WriteFormattable(error, LogLevel.Trace);
                    }
                }
                else
                {
                    FormattableString error = $"Note {noteId} has invalid information for update. (ID: {noteId}, X: {newPosition.X}, Y: {newPosition.Y}";
                    ErrorViewerWriter.WriteMessage(LogLevel.Error, error.ToString());
                    TraceLogWriter.WriteFormattable(error, LogLevel.Trace);
                }
            }
        }

        internal static IEnumerable<Note> GetPhysicianAcknowledgmentNotes(Session session, Rendition rendition, DocumentProperties docProps)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            Guard.VerifyArgumentNotNull(docProps, nameof(docProps));

            var physAckNoteType = NoteType.GetNoteTypes(session.DataSourceName).Find(NOTE_TYPE_NUM);
            // Without the view privilege the caller gets an empty sequence, not an error.
            if (!User.GetNoteTypePrivilege(session, physAckNoteType, NoteTypePrivilege.PrivilegeView))
            {
                return Enumerable.Empty<Note>();
            }

            // This is a lazily evaluated query: the loop below enumerates it, and the caller
            // enumerates it again.
            var physAckNotes = rendition.Document.Notes.Where(note => note.NoteTypeID == NOTE_TYPE_NUM);

            // This route only supports transforms for AUF renditions.
            if (rendition.FileTypeID == (long)DocumentFileTypes.AUF)
            {
                foreach (var acknowledgmentNote in physAckNotes)
                {
                    // Converts stored geometry to viewer pixels (fromCharsToPixels true) for
                    // display.
                    acknowledgmentNote.TextDocumentPositionTransform(session, rendition, true, false, OverlayType.Text, docProps.RenderingInfo.ImageWidth, docProps.RenderingInfo.ImageHeight);
                }
            }

            return physAckNotes;
        }

        internal static void AcknowledgeDocument(string dataSource, long userID, long documentID)
        {
            var dataAccess = new Data.AmbulatoryPhysicianStampDataAccess(dataSource);
            dataAccess.AcknowledgeDocument(documentID, userID);
        }

        internal static bool CanAcknowledgeDocument(string dataSource, long userID, Rendition rendition)
        {
            if (!IsAllowedFileType(rendition.FileTypeID))
            {
                TraceLogWriter.Write(LogLevel.Information, $"File Type ({rendition.FileTypeID}) is not valid for Physician Acknowledgments.");
                return false;
            }

            var dataAccess = new Data.AmbulatoryPhysicianStampDataAccess(dataSource);
            // True only when the data access returns a value above zero for this user and
            // document; unsupported file types return false first.
            return dataAccess.GetPhysicianAcknowledgementForDocument(userID, rendition.Document.ID) > 0;
        }

        internal static void GetPhysicianInfo(string dataSource, long userID, out string signPhysicianName, out string physicianNumber)
        {
            var dataAccess = new Data.AmbulatoryPhysicianStampDataAccess(dataSource);
            // Both out values are filled by the data access call.
            dataAccess.GetPhysicianInfo(userID, out signPhysicianName, out physicianNumber);
        }

        internal static void LinkPhysicians(Session session, Document document, IEnumerable<long> physicianIDs)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            var dataAccess = new Data.AmbulatoryPhysicianStampDataAccess(session.DataSourceName);
            dataAccess.LinkPhysicians(session, document, physicianIDs);
        }

        internal static void UnlinkPhysicians(Session session, Document document, IEnumerable<long> physicianIDs)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            var dataAccess = new Data.AmbulatoryPhysicianStampDataAccess(session.DataSourceName);
            dataAccess.UnlinkPhysicians(session, document, physicianIDs);
        }

        internal static IDictionary<long, Data.AmbulatoryPhysicianStampDataAccess.CCStatus> GetLinkedPhysicians(string dataSource, long documentID)
        {
            var dataAccess = new Data.AmbulatoryPhysicianStampDataAccess(dataSource);
            return dataAccess.GetLinkedPhysicians(documentID);
        }

        /// <summary>
        /// Only AUF and ELP renditions can carry acknowledgments; any other file type ID returns
        /// false.
        /// </summary>
        private static bool IsAllowedFileType(long fileTypeID)
        {
            switch (fileTypeID)
            {
                case (long)DocumentFileTypes.AUF:
                case (long)DocumentFileTypes.ELP:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// When both viewer dimensions are positive, gets the transform for the note's page and
        /// scales the rectangle in the chosen direction. With onlyPosition it writes back only the
        /// point; otherwise it replaces the whole rectangle.
        /// </summary>
        private static void TextDocumentPositionTransform(this Note note, Session session, Rendition rendition, bool fromCharsToPixels, bool onlyPosition, OverlayType overlayOption, long viewerWidth, long viewerHeight)
        {
            var noteRectangle = note.Rectangle;
            if (0 < viewerWidth && 0 < viewerHeight)
            {
                var transformProps = new TransformProperties(note.Page, viewerWidth, viewerHeight, overlayOption);
                DocumentDataProvider.GetTransform(session, rendition, transformProps);
                Geometry.PointSizeRect pointSizeRect = fromCharsToPixels ? noteRectangle.scaleDbToViewer(transformProps) : noteRectangle.scaleViewerToDb(transformProps);
                if (onlyPosition)
                {
                    note.Position = new position { X = pointSizeRect.point.X, Y = pointSizeRect.point.Y };
                }
                else
                {
                    note.Rectangle = pointSizeRect;
                }
                return;
            }
            // If either viewer dimension is zero or negative, no scaling happens and the original
            // rectangle is assigned back.
            note.Rectangle = noteRectangle;
        }
    }

    /// <summary>
    /// Immutable input for Save; rendition, position and docProps are null-checked, while text and
    /// size are not.
    /// </summary>
    internal sealed class PhysicianAcknowledgmentSaveProperties
    {
        internal PhysicianAcknowledgmentSaveProperties(string text, IRendition rendition, long pageNum, size size, position position, DocumentProperties docProps)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            Guard.VerifyArgumentNotNull(position, nameof(position));
            Guard.VerifyArgumentNotNull(docProps, nameof(docProps));

            Text = text;
            Rendition = rendition;
            PageNum = pageNum;
            Size = size;
            Position = position;
            DocProps = docProps;
        }

        internal string Text { get; }
        internal IRendition Rendition { get; }
        internal long PageNum { get; }
        internal size Size { get; }
        internal position Position { get; }
        internal DocumentProperties DocProps { get; }
    }
}
