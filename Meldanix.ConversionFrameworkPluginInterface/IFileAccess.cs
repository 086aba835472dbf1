namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Interface for accessing files where the source documents are stored, ex OnBase Content Server.
    /// </summary>
    public interface IFileAccess
    {
        /// <summary>
        /// Gets source file data.
        /// </summary>
        /// <param name="fileIdentifier">
        /// File identifer returned by OnBase, for example.
        /// </param>
        /// <returns></returns>
        ISourceData GetSourceFile(string fileIdentifier);
    } // interface IFileAccess
} // namespace
