namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Interface to enable the use of a file access plugin, which allows the implementation
    /// of source data handlers on an individual content server basis.
    /// </summary>
    public interface IFileAccessPlugin
    {
        /// <summary>
        /// Gets source file data.
        /// </summary>
        /// <param name="fileIdentifier">
        /// File identifer returned by OnBase, for example.
        /// </param>
        /// <param name="functionality">
        /// Specific functions that are needed to provide access to the source file.
        /// </param>
        /// <param name="pluginParameters">
        /// Configuration parameters associated with this plugin instance (i.e. instance
        /// on a given server).
        /// </param>
        /// <param name="sourceDataBuilder">
        /// Function object used to create an ISourceData.
        /// </param>
        /// <returns>An ISourceData containing content.</returns>
        ISourceData GetSourceFile(
            string fileIdentifier,
            IFrameworkFunctionality functionality,
            PluginParameters pluginParameters,
            ISourceDataBuilder sourceDataBuilder);
    } // interface IFileAccessPlugin
} // namespace
