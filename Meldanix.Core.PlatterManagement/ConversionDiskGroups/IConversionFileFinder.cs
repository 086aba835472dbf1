using System.Collections.Generic;
using Meldanix.ConversionFrameworkPluginInterface;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Finds the source files a conversion request reads, one entry per page of the document.
/// </summary>
internal interface IConversionFileFinder
{
    /// <summary>
    /// Finds the source files for the conversion request.
    /// </summary>
    /// <param name="adapter">Represents the conversion request</param>
    /// <returns>The list of source files for the conversion request</returns>
    List<ISourceFileInfo> FindFilesToConvert(IConversionFileFinderConversionDocumentAdapter adapter);
}
