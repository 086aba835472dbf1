using System;
using System.IO;

namespace Meldanix.PlatterManagement
{
    public interface ITemporaryFile : IDisposable
    {
        string FilePath { get; }

        bool IsEntireFile { get; }

        DateTime LastAccessed { get; }

        void UpdateLastAccess();
        bool ShouldExpire { get; }

        // Access as [decrypted] entire file stream
        FileStream GetFileStream();

        // Access as document/page stream (within [descrypted] package/file)
        Stream GetAdaptedStream(long dataOffset, long dataSize, bool expectsEntireFile);

        /// <summary>
        /// The default true matches CreateTemporaryFile's default for isEntireFile.
        /// </summary>
        bool IsSameStream(DGFileInfo fileInfo, bool isEntireFile = true);
    }
}
