using System.IO;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Builders are objects that take source information and return an object.
    /// Builder are used in API model lambda "callbacks" to reduce the amount
    /// of information and burden required from the lambda function implementation.
    /// </summary>
    public interface ISourceDataBuilder
    {
        /// <summary>
        /// The caller provides all information required to create an ISourceData
        /// object, so the implementor needn't do anything but create the instance
        /// and return it.
        /// </summary>
        /// <param name="originalFileIdentifier">
        /// Value passed in by Conversion Framework to the file access plugin.
        /// </param>
        /// <param name="fullNameAndPath"></param>
        /// <returns></returns>
        ISourceData MakeFromTempFile(string originalFileIdentifier, string fullNameAndPath);

        /// <summary>
        /// Same as MakeFromTempFile except the file isn't deleted.
        /// </summary>
        /// <param name="originalFileIdentifier"></param>
        /// <param name="fullNameAndPath"></param>
        /// <returns></returns>
        ISourceData MakeFromNonDeletableFile(string originalFileIdentifier, string fullNameAndPath);

        /// <summary>
        /// Use when you can get a stream but don't know the file type extension.
        /// </summary>
        /// <param name="originalFileIdentifier"></param>
        /// <param name="stream"></param>
        /// <param name="extension"></param>
        /// <returns></returns>
        ISourceData MakeFromStream(string originalFileIdentifier, Stream stream, string extension = null);
    } // interface ISourceDataBuilder
} // namespace
