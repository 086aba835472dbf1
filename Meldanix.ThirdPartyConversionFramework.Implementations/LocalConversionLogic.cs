using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.DataObjects;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System.Collections.Generic;

namespace Meldanix.ThirdPartyConversionFramework.Implementations
{
    /// <summary>
    /// Runs on a subworker. The actual implementation that
    /// calls into the originating plugin. Assumed to run on the 
    /// framework's worker process, or on the main process 
    /// if running locally.
    /// </summary>
    public class LocalConversionLogic : ITPCFConversionLogic
    {
        /// <summary>
        /// Calls the plugin directly in whichever process holds it.
        /// </summary>
        private ConversionPlugin _conversionPlugin;
        private ITPCFFileAccessLogic _fileAccessLogic;
        private IFrameworkFunctionality _frameworkFunctionality;
        private Dictionary<string, long> _fileExtensionFileTypeMap;
        private ITPCFDataAccess _dataAccess;
        private long _conversionDiskGroupNum;
        private ITPCFLogger _logger;

        public LocalConversionLogic(
            long conversionDiskGroupNum,
            IFrameworkFunctionality frameworkFunctionality,
            Dictionary<string, long> fileExtensionFileTypeMap,
            ITPCFDataAccess dataAcccess,
            ConversionPlugin conversionPlugin,
            ITPCFFileAccessLogic fileAccessLogic, 
            ITPCFLogger logger)
        {
            _conversionPlugin = conversionPlugin;
            _fileAccessLogic = fileAccessLogic;
            _frameworkFunctionality = frameworkFunctionality;
            _fileExtensionFileTypeMap = fileExtensionFileTypeMap;
            _dataAccess = dataAcccess;
            _conversionDiskGroupNum = conversionDiskGroupNum;
            _logger = logger;
        }

        /// <summary>
        /// Performs the actual conversion by calling into the implementing plugin. This is called from a 
        /// <see cref="WorkerConversionLogic"/> in the framework's worker process when running 
        /// out-of-process, or from the main process when running locally.
        /// </summary>
        /// <param name="documentToConvert">An <see cref="IDocumentToConvert"/> passed along from the
        /// <see cref="ConverterPluginBase.ConvertDocument(IDocumentToConvert)"/></param> function
        /// <returns>The <see cref="IConversionResult"/> resulting from the conversion.</returns>
        public IConversionResult ConvertDocument(IDocumentToConvert documentToConvert)
        {
            // Create instances of pass-through logic wrappers
            LocalFileAccess fileAccess = new LocalFileAccess(_fileAccessLogic);

            //Create conversion result to pass to the conversion plugin
            ConversionResult conversionResult = new ConversionResult();

            //Make the conversion by calling the plugin with the wrapper outputs and the input document metadata
            _conversionPlugin.PerformConversion(documentToConvert, _frameworkFunctionality, fileAccess, conversionResult);

            //Return the conversion result
            return conversionResult;
        }
    }
}
