namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies
{
    /// <summary>
    /// One page of a rendition and the stored file behind it.
    /// </summary>
    internal interface IF3DocumentPage
    {
        /// <summary>
        /// Gets the diskgroup ID where the file stored for this page is located.
        /// </summary>
        long DiskgroupId { get; }

        /// <summary>
        /// Gets the itempage number for this page.
        /// </summary>
        long ItemPageNum { get; }

        /// <summary>
        /// Gets the relative path to the file that comprises this page.
        /// </summary>
        string RelativePath { get; }
    }
}
