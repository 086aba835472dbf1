using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Document view needed to move file identifiers out of placeholder item data pages.
    /// </summary>
    internal interface IFileIdentifierMigrationConversionDocumentAdapter
    {
        /// <summary>
        /// Gets the ID of the document.
        /// </summary>
        long DocumentId { get; }

        /// <summary>
        /// Gets a value indicating whether this items file identifiers should be migrated.
        /// </summary>
        bool ShouldMigrateFileIdentifiers { get; }

        /// <summary>
        /// Gets the <see cref="FileIdentifierInfo"/> objects corresponding to the file identifiers saved in the item data pages.
        /// </summary>
        IEnumerable<FileIdentifierInfo> GetPlaceholderFileIdentifierInfos();
    }
}
