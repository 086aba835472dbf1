namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Describes an image rendition of a single revision of a result document.
    /// </summary>
    public interface IImageRendition : IResultRendition
    {
        /// <summary>
        /// Adds a file to the collection of those being created to form an image rendition.
        /// </summary>
        /// <param name="fileData">
        /// Complete information about the file to add, including its contents and format.
        /// </param>
        void AddFile(IContent fileData);
    } // interface IImageRendition
} // namespace
