namespace Meldanix.Common
{
    /// <summary>
    /// Decodes url encoded file names and file paths
    /// </summary>
    public interface IFileAndPathUrlDecoder
    {
        /// <summary>
        /// Safely decodes a file name
        /// </summary>
        /// <param name="fileName">The file name to decode.</param>
        /// <returns>The decoded file name.</returns>
        string SafeDecodeFileName(string fileName);

        /// <summary>
        /// Safely decodes a full file path relative to the given base paths
        /// </summary>
        /// <param name="basePaths">The allowed base paths.</param>
        /// <param name="fullFilePath">The full file path to decode.</param>
        /// <returns>The decoded file path.</returns>
        string SafeDecodeFullFilePath(string[] basePaths, string fullFilePath);
    }
}
