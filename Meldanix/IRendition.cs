using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix
{
    /// <summary>
    /// A single stored form of a document revision; one revision can hold several, told apart by
    /// file type.
    /// </summary>
    public interface IRendition
    {
        /// <summary>
        /// Returns the File Type ID property for the Rendition object.
        /// </summary>
        long FileTypeID { get; }

        /// <summary>
        /// Returns the Display Type property.
        /// </summary>
        DisplayType DisplayType { get; }

        /// <summary>
        /// Check to see if Locale has been set.
        /// </summary>
        bool TextEncodingSet { get; }

        Encoding TextEncoding { get; }

        IDocument Document { get; }

        IFileType FileType { get; }

        IEnumerable<INote> Notes { get; }

        string Comment { get; }
        string FileExtension { get; }

        /// <summary>
        /// Ties the rendition back to its owning revision, which IRevision.Renditions lists.
        /// </summary>
        long RevisionID { get; }

        DateTime Date { get; }
        DateTime RevisionDate { get; }

        /// <summary>
        /// Given as a count; Pages gives the page objects themselves.
        /// </summary>
        long PageCount { get; }

        long DocumentID { get; }
        long UserID { get; }

        ICoreObjectList<IDocumentPage> Pages { get; }
    }
}
