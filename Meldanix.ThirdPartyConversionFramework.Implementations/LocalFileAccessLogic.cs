using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.ThirdPartyConversionFramework.Implementations
{
    /// <summary>
    /// Runs on the main app process.
    /// </summary>
    public class LocalFileAccessLogic : ITPCFFileAccessLogic
    {
        private ITPCFLogger _logger;
        private FileAccessPlugin _fileAccessPlugin;
        private IFrameworkFunctionality _frameworkFunctionality;
        private ISourceDataBuilder _sourceDataBuilder;

        public LocalFileAccessLogic(
            FileAccessPlugin fileAccessPlugin,
            IFrameworkFunctionality frameworkFunctionality,
            ISourceDataBuilder sourceDataBuilder,
            ITPCFLogger logger
        )
        {
            _fileAccessPlugin = fileAccessPlugin;
            _frameworkFunctionality = frameworkFunctionality;
            _sourceDataBuilder = sourceDataBuilder;
            _logger = logger;
        }

        /// <summary>
        /// Gets the data from wherever this file exists and returns it using the implementing plugin interface. 
        /// Where this plugin acccesses the data is independent of the OnBase Data Base or any conversion machegine.
        /// </summary>
        /// <param name="fileIdentifier">A file identifier. Can be a URL, file path, or any file handle.</param>
        /// <returns>An <see cref="ISourceData"/> representing the data originating from an external server or source.</returns>
        public ISourceData GetSourceFile(string fileIdentifier)
        {
            // Logs the identifier and plugin number before the plugin call, so the entry exists
            // even if the plugin throws.
            _logger.LogInformation(
                string.Format(
                    "Pulling file \"{0}\" using plugin {1}",
                    fileIdentifier,
                    _fileAccessPlugin.PluginNum
                )
            );
            // The plugin receives the framework functions and the source data builder along with
            // the identifier, and builds the ISourceData itself.
            return _fileAccessPlugin.GetSourceFile(
                fileIdentifier,
                _frameworkFunctionality,
                _sourceDataBuilder
            );
        }
    }
}
