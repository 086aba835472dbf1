using System.Collections.Generic;
using System.IO;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Interface to allow IFileAccessPlugin implementors to obtain a Stream containing the content data,
    /// and metadata associated with the source file.
    /// </summary>
    public interface ISourceData
    {
        /// <summary>
        /// The fileIdentifier passed to this plugin's GetSourceFile method.
        /// </summary>
        string FileIdentifier { get; }

        /// <summary>
        /// Associated with this file, or files. Usually a single file but may be a
        /// list of files.
        /// Attributes of the source file, such as its (OnBase) content item number,
        /// its created date, etc.
        /// All of which are defined by the content source server plugin, so a generic
        /// metadata interface is used.
        /// </summary>
        Dictionary<string, string> Metadata { get; }

        /// <summary>
        /// Content of the source file (only one file).
        /// If AdditionalData is non-empty this is the first file's content.
        /// </summary>
        IContent Content { get; }

        /// <summary>
        /// Open stream for read-only access to the source file.
        /// </summary>
        /// <returns></returns>
        Stream OpenForReading();

        /// <summary>
        /// If the source file contains aux files (i.e. it is an OnBase document)
        /// these are in AdditionalData (the values here are of ConvertFileInfo renamed
        /// to ISourceData in the ConversionFramework 4.2 extension decision record).
        /// </summary>
        List<ISourceData> AdditionalData { get; }
    } // interface ISourceData
} // namespace
