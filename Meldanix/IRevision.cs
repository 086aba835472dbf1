namespace Meldanix
{
    /// <summary>
    /// One revision of a document; content is reached through its renditions, and DefaultRendition
    /// is the one to use when no file type is asked for.
    /// </summary>
    public interface IRevision
    {
        /// <summary>
        /// Returns the the Default Rendition object of the document.
        /// </summary>
        IRendition DefaultRendition { get; }

        /// <summary>
        /// Returns the Revision ID property of the Revision object.
        /// </summary>
        long ID { get; }

        /// <summary>
        /// Returns the Document object pertaining to the Revision.
        /// </summary>
        IDocument Document { get; }

        /// <summary>
        /// Returns Renditions collection object containing all the 
        /// rendition objects of the document.
        /// </summary>
        IRenditionList Renditions { get; }
    }
}
