namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Interface for the plugin class.
    /// The plugin dll must contain a class with the name of the plugin DLL and this interface,
    /// e.g. if the dll is called MyPlugin.dll the plugin class must be MyPlugin and implement IConversionPlugin.
    /// </summary>
    public interface IConversionPlugin
    {
        /// <summary>
        /// Performs the background plugin processing. Do not throw exceptions. See IConversionResult for error-related methods.
        /// </summary>
        /// <param name="document">Details about the source document to plugin.</param>
        /// <param name="functionality">Provides the tools needed to do conversion.</param>
        /// <param name="fileAccess">Provides access to source files.</param>
        /// <param name="pluginParameters">The parameters specified in the plugin definition (DocTypeID or DocTypeGroupID for example).</param>
        /// <param name="conversionResult">Tell results and/or report errors with this object.</param>
        void PerformConversion(
            IDocumentToConvert document,
            IFrameworkFunctionality functionality,
            IFileAccess fileAccess,
            PluginParameters pluginParameters,
            IConversionResult conversionResult);
    }
} // namespace
