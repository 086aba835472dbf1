using System.IO;

namespace Meldanix.Integrations.Rightfax
{
    /// <summary>
    /// Opens the files of fax attachments (a seam for tests).
    /// </summary>
    internal interface IFileStreamFactory
    {
        Stream GetFileStream(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, FileOptions options);
    }
}
