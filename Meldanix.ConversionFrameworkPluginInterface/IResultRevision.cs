using System.Collections.Generic;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Describes a result document including its revision number.
    /// </summary>
    public interface IResultRevision
    {
        /// <summary>
        /// Gets the document revision ID associated with these renditioins of the document.
        /// </summary>
        long RevisionID { get; }

        /// <summary>
        /// Adds a new image rendition to the document.
        /// </summary>
        /// <returns></returns>
        IImageRendition AddImageRendition();

        /// <summary>
        /// Adds a rendition to the document, of some non-image type, e.g. OnBase docment, text, RTF, XML, etc.
        /// </summary>
        /// <param name="fileTypeNum">FileType +1 to create a rendition provider.</param>
        /// <returns></returns>
        ISingleFileRendition AddRendition(long fileTypeNum);

        /// <summary>Gets the readonly list of renditions of the document for this revision.</summary>
        IReadOnlyList<IResultRendition> Renditions { get; }

        /// <summary>
        /// Gets a rendition of the document of the speficied file type, or creates one if it doesn't already exist.
        /// </summary>
        IResultRendition GetOrCreateRendition(long fileTypeNum);
    } // interface IResultRevision
} // namespace
