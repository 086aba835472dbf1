namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Describes a rendition with only one file.
    /// </summary>
    public interface ISingleFileRendition : IResultRendition
    {
        /// <summary>
        /// Sets the file representing this rendition.
        /// </summary>
        /// <param name="fileData"></param>
        void SetFile(IContent fileData);
    } // interface ISingleFileRendition
} // namespace
