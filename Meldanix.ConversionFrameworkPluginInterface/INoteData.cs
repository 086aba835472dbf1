using System;
namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Describes a note on a document. Source and results are the same type of object.
    /// </summary>
    public interface INoteData
    {
        /// <summary>
        /// Identifies the note. New results have an ID of 0.
        /// </summary>
        long ID { get; }

        /// <summary>
        /// Text of the note.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// NoteTypeID of the note (actually a NoteDispatcherID).
        /// </summary>
        long NoteTypeID { get; }

        /// <summary>
        /// DocumentID of the note.
        /// </summary>
        long DocumentID { get; }

        /// <summary>
        /// DocumentRevisionID of the note.
        /// </summary>
        long DocumentRevisionID { get; }

        /// <summary>
        /// Creation time of the note.
        /// </summary>
        DateTime CreationDate { get; }

        /// <summary>
        /// Target page number of the note.
        /// </summary>
        long Page { get; }

        /// <summary>
        /// Title of the note.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Size of the note.
        /// </summary>
        Size Size { get; }

        /// <summary>
        /// Position of the note.
        /// </summary>
        Position Position { get; }
    } // interface INoteData
} // namespace
