using System;
using System.IO;

namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Disposing removes the temp file; streams from GetStream stay open after that.
    /// </summary>
    public interface ITempFile : IDisposable
    {
        string FilePath { get;  }

        /// <summary>
        /// Returns a file stream to the temp file that never auto-deletes on disposal
        /// </summary>
        /// <param name="encrypt">Encrypt the stream if supported</param>
        Stream GetStream(bool encrypt);
    }

    public interface ITempFileFactory
    {
        /// <summary>
        /// The extension is applied to the name of the new temp file.
        /// </summary>
        ITempFile CreateNewTempFile(string extension);

        string GetFullTempFileName();
    }
}
