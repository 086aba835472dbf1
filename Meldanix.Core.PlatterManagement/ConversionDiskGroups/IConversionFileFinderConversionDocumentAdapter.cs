using System.Collections.Generic;
using Meldanix.ConversionFrameworkPluginInterface;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Lets the file finder read a conversion request without depending on the document type itself.
/// </summary>
internal interface IConversionFileFinderConversionDocumentAdapter
{
    /// <summary>
    /// True if the document is only needs files. False if the document also needs annotations.
    /// </summary>
    bool OnlyNeedsFiles { get; }
    /// <summary>
    /// Document ID for the conversion request.
    /// </summary>
    long DocumentId { get; }

    /// <summary>
    /// Get a list of placeholder source file infos for the document.
    /// For a single page file, the list will contain one entry.
    /// For a multi-page file, the list will contain an entry representing each page in the file.
    /// </summary>
    /// <returns>The list of placeholder source files for the conversion request</returns>
    IEnumerable<ISourceFileInfo> GetPlaceholderSourceFileInfos();
}
