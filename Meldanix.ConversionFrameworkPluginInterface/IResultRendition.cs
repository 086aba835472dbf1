using System.Collections.Generic;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Describes a single image rendition of a single revision of a document.
    /// </summary>
    public interface IResultRendition
    {
        /// <summary>
        /// Gets the file type ID for this renditoon. Default is 8175 for the four image types.
        /// </summary>
        long FileTypeNum { get; }

        /// <summary>
        /// Get list of the files added to this rendition.
        /// </summary>
        IReadOnlyList<IContent> Files { get; }

        /// <summary>
        /// Adds a new note to a stored result document. Server support is not yet available for resulting notes so
        /// for now this only works for source documents.
        /// </summary>
        /// <returns></returns>
        INoteData AddNote(long noteTypeID, long page, Size size, Position position, string text, string title);

        /// <summary>
        /// Gets all notes that were added (not source notes).
        /// </summary>
        IReadOnlyList<INoteData> NewNotes { get; }
    } // interface IResultRendition
} // namespace
