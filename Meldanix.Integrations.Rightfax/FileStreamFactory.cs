/*
 * Passes each argument unchanged to the FileStream constructor, so mode, access, sharing, buffer
 * size and options behave exactly as FileStream defines them.
 */
using System.IO;

namespace Meldanix.Integrations.Rightfax
{
    /// <summary>
    /// Opens files as FileStreams.
    /// </summary>
    internal class FileStreamFactory : IFileStreamFactory
    {
        public Stream GetFileStream(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, FileOptions options)
        {
            // The factory keeps no reference to the stream, so the caller must dispose it.
            return new FileStream(path, mode, access, share, bufferSize, options);
        }
    }
}
