using System.IO;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Provides methods for constructing various objects used in other interactions between
    /// implementing class instances and framework services. Use this to construct or convert
    /// implementation object instances implementing Meldanix framework interfaces.
    /// </summary>
    public interface IFrameworkFunctionality
    {
        /// <summary>
        /// Looks up the OnBase FileType which matches the specified file extension.
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        long MapExtensionToOnBaseFileType(string extension);

        /// <summary>
        /// Writes an entry to the conversion history for the source document.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="extraInfo"></param>
        /// <param name="message"></param>
        void LogToConversionHistory(long action, long extraInfo, string message);

        /// <summary>
        /// Writes a message to the diagnostic log.
        /// </summary>
        /// <param name="message"></param>
        void LogToDiagnostic(string message);

        /// <summary>
        /// Creates an IConvertContent from a fully qualified path to a file.
        /// The file will be deleted on the server when no longer needed.
        /// </summary>
        /// <param name="fullNameAndPath">
        /// Directory and file name path on the Application server where the file lives.
        /// It must be in a directory where the current process has permission to delete the file.
        /// </param>
        /// <returns></returns>
        IContent MakeContentFromTempFile(string fullNameAndPath);

        /// <summary>
        /// Creates an IConvertContent from a fully qualified path to a file.
        /// The file will not be deleted on the server.
        /// </summary>
        /// <param name="fullNameAndPath">
        /// Directory and file name path to the file.
        /// </param>
        /// <returns></returns>
        IContent MakeContentFromNonDeletableFile(string fullNameAndPath);

        /// <summary>
        /// Creates an IConvertContent from a stream of bytes.
        /// The file type will be obtained from the specified file extension.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="extension"></param>
        /// <returns></returns>
        IContent MakeContentFromStream(Stream stream, string extension);

        /// <summary>
        /// Create an IConvertContent from a stream of bytes.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="fileTypeID">OnBase file type ID.</param>
        /// <returns></returns>
        IContent MakeContentFromStream(Stream stream, long fileTypeID);
    } // interface IFrameworkFunctionality
} // namespace
