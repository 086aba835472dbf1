using System.IO;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Interface to convert content input (e.g. the output of a plugin).
    /// </summary>
    public interface IContent
    {
        /// <summary>
        /// Gets or sets file extension of this file within its dispatcher and throws an exception
        /// on get or read if it isn't available, or if it isn't defined in a content server.
        /// </summary>
        string FileExtension { get; set; }

        /// <summary>
        /// Gets or sets the OnBase FileTypeID of this file within its dispatcher server.
        /// </summary>
        /// <value></value>
        long FileTypeID { get; set; }

        /// <summary>
        /// Gets an Stream for read-only access to the content data.
        /// </summary>
        /// <returns></returns>
        Stream OpenForReading();
    } // interface IContent
} // namespace
