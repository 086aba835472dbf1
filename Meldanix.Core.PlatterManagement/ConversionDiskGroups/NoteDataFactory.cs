/*
 * Converts a document's notes into NoteData objects typed as INoteData.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal static class NoteDataFactory
    {
        internal static NoteData FromNote(Note note)
        {
            // Size and Position are built as new objects from the note's values, so the NoteData
            // shares no Size or Position instance with the Note.
            NoteData noteData = new NoteData()
            {
                ID = note.ID,
                Text = note.Text,
                NoteTypeID = note.NoteTypeID,
                DocumentID = note.DocumentID,
                DocumentRevisionID = note.DocumentRevisionID,
                CreationDate = note.CreationDate,
                Title = note.Title,
                Size = new Size()
                {
                    Width = note.Size.Width,
                    Height = note.Size.Height,
                },
                Position = new Position()
                {
                    X = note.Position.X,
                    Y = note.Position.Y,
                },
            };

            return noteData;
        }

        internal static List<INoteData> GetAllNotes(Document document)
        {
            // The notes are fetched once and converted eagerly; ToList<INoteData> returns a list
            // typed to the interface, in the order GetNotes returns them.
            return Note.GetNotes(document, false)
                .Select(n => FromNote(n))
                .ToList<INoteData>();
        }
    }
}
