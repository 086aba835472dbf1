/*
 * Turns a file or stream returned by a file-access plugin into source data. Each method asks the
 * framework functionality to wrap the input as content, then pairs that content with the
 * identifier the plugin was asked for. The three methods differ only in which framework call
 * builds the content: for temporary files, for files that must not be deleted, or for streams.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.DataObjects;

namespace Meldanix.ThirdPartyConversionFramework.Common
{
    public class SourceDataBuilder : ISourceDataBuilder
    {
        private IFrameworkFunctionality _frameworkFunctionality;

        public SourceDataBuilder(IFrameworkFunctionality frameworkFunctionality)
        {
            _frameworkFunctionality = frameworkFunctionality;
        }

        public ISourceData MakeFromTempFile(string originalFileIdentifier, string fullNameAndPath)
        {
            var content = _frameworkFunctionality.MakeContentFromTempFile(fullNameAndPath);
            return new SourceData(originalFileIdentifier, content);
        }

        public ISourceData MakeFromNonDeletableFile(string originalFileIdentifier, string fullNameAndPath)
        {
            var content = _frameworkFunctionality.MakeContentFromNonDeletableFile(fullNameAndPath);
            return new SourceData(originalFileIdentifier, content);
        }

        /// <summary>
        /// The extension defaults to null and is passed to the framework unchanged along with the
        /// stream.
        /// </summary>
        public ISourceData MakeFromStream(string originalFileIdentifier, System.IO.Stream stream, string extension = null)
        {
            var content = _frameworkFunctionality.MakeContentFromStream(stream, extension);
            return new SourceData(originalFileIdentifier, content);
        }
    }
}
