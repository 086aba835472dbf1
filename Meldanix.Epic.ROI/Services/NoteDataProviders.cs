using System.Linq;
using Meldanix.Core;
using Meldanix.Epic.ROI.Services.Models;

namespace Meldanix.Epic.ROI.Services
{
    /// <summary>
    /// Attaches printable notes as a second image only when the release rendition has printable
    /// notes.
    /// </summary>
    internal sealed class PrintNotesDataProvider : INoteDataProvider
    {
        public IStreamData GetNoteData(Session session, Document document)
        {
            // If this document has printable notes, create a NoteData object that will render them as a multi-page image.
            // If the below condition is false, then we'll return null so that this method behaves just like the default one.
            var rendition = document.GetRenditionForRelease(session);
            // Throws if no release rendition can be found, since its notes are read without a null
            // check.
            if (rendition.Notes.GetPrintableNotes().Any())
            {
                return new NoteData(session, document);
            }

            // Null means no note data, matching the default provider.
            return null;
        }
    }

    internal sealed class DefaultNotesDataProvider : INoteDataProvider
    {
        public IStreamData GetNoteData(Session session, Document document)
        {
            return null;
        }
    }
}
