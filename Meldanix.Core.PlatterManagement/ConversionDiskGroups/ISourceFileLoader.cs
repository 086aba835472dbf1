using System.Collections.Generic;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// An <see cref="ISourceFileLoader"/> represents an object that handles
    /// loading files from a source disk group.
    /// </summary>
    internal interface ISourceFileLoader
    {
        /// <summary>
        /// Gets the specified source files by using the file access plugin.
        /// </summary>
        IConversionResult GetFilesFromSource(
            ITPCFFileAccessLogic fileAccessLogic,
            ITempDataManager tempDataManager,
            ISourceFileLoaderConversionDocumentAdapter documentAdapter,
            IEnumerable<ISourceFileInfo> pages,
            ITPCFLogger pluginLogger);
    }
}
