/*
 * Opens a file stream by FileMode, copies between streams, and writes buffer slices.
 */
using System.IO;

namespace Meldanix.Workflow.CLI.Services
{
    internal interface IStreamService
    {
        Stream CreateFileStream(string path, FileMode mode);

        void CopyStreamToStream(Stream source, Stream dest);

        void Write(Stream stream, byte[] buffer, int offset, int count);
    }
}
