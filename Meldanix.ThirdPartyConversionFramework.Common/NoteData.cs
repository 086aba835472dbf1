/*
 * Serializable note record implementing INoteData, so notes can be held as a concrete type
 * alongside other result data. The copy constructor takes its values from any INoteData
 * implementation.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System;

namespace Meldanix.ThirdPartyConversionFramework.Common
{
    [Serializable]
    public class NoteData : INoteData
    {
        /// <summary>
        /// Leaves every property at its default, so callers such as ResultRendition.AddNote set
        /// only the fields they know through an object initializer.
        /// </summary>
        public NoteData()
        { }

        /// <summary>
        /// Reads each of the ten properties from the source, so noteData must not be null.
        /// </summary>
        public NoteData(INoteData noteData)
        {
            ID = noteData.ID;
            Text = noteData.Text;
            NoteTypeID = noteData.NoteTypeID;
            DocumentID = noteData.DocumentID;
            DocumentRevisionID = noteData.DocumentRevisionID;
            CreationDate = noteData.CreationDate;
            Page = noteData.Page;
            Title = noteData.Title;
            Size = noteData.Size;
            Position = noteData.Position;
        }

        public long ID { get; set; }
        public string Text { get; set; }
        public long NoteTypeID { get; set; }
        public long DocumentID { get; set; }
        public long DocumentRevisionID { get; set; }
        public DateTime CreationDate { get; set; }
        public long Page { get; set; }
        public string Title { get; set; }
        public Size Size { get; set; }
        public Position Position { get; set; }
    }
}
