namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// An <see cref="ISourceFileLoaderConversionDocumentAdapter"/> represents an object
    /// that can provide information about the document that is required by the conversion process.
    /// </summary>
    internal interface ISourceFileLoaderConversionDocumentAdapter
    {
        /// <summary>
        /// Gets the disk group ID, which is the source of the files.
        /// </summary>
        long ConversionDiskGroupNum { get; }

        /// <summary>
        /// Gets the ID of the document.
        /// </summary>
        long DocumentId { get; }

        /// <summary>
        /// Gets the file type ID of the document's primary file.
        /// </summary>
        long FileTypeId { get; }
    }
}
