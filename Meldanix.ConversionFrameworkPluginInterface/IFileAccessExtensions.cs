namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Utility extensions for plugins accessing source files.
    /// </summary>
    public static class IFileAccessExtensions
    {
        /// <summary>
        /// Convenience providing a source file from an ISourceFileInfo.
        /// </summary>
        /// <param name="this">
        /// The calling IFileAccess object.
        /// </param>
        /// <param name="sourceFileInfo">
        /// The source file to obtain.
        /// </param>
        /// <returns></returns>
        public static ISourceData GetSourceFile(this IFileAccess @this, ISourceFileInfo sourceFileInfo)
        {
            // Only the FileIdentifier is passed on, so the other ISourceFileInfo fields have no
            // effect on which file is fetched. A null sourceFileInfo throws NullReferenceException
            // here, before IFileAccess is called.
            return @this.GetSourceFile(sourceFileInfo.FileIdentifier);
        }
    } // class IFileAccessExtensions
} // namespace
