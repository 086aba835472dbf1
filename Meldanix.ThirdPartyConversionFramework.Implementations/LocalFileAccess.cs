using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.ThirdPartyConversionFramework.Implementations
{
    /// <summary>
    /// Runs on a subworker. Just pass along calls to the file access logic running in the main process,
    /// since this plugin requires no functionality from each.
    /// </summary>
    internal class LocalFileAccess : IFileAccess
    {
        /// <summary>
        /// Every call is forwarded unchanged to the wrapped logic, so the plugin only sees
        /// IFileAccess and not the framework's internal interface.
        /// </summary>
        private ITPCFFileAccessLogic _fileAccessLogic;

        internal LocalFileAccess(
            ITPCFFileAccessLogic fileAccessLogic
        )
        {
            _fileAccessLogic = fileAccessLogic;
        }

        /// <summary>
        /// Gets the data from wherever this file exists and returns it using the implementing plugin interface. 
        /// Where this plugin acccesses the data is independent of the OnBase Data Base or any conversion machegine.
        /// </summary>
        /// <param name="fileIdentifier">A file identifier. Can be a URL, file path, or any file handle.</param>
        /// <returns>An <see cref="ISourceData"/> representing the data originating from an external server or source.</returns>
        public ISourceData GetSourceFile(string fileIdentifier)
        {
            return _fileAccessLogic.GetSourceFile(fileIdentifier);
        }
    }
}
