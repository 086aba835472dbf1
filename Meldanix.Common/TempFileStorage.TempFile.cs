using System;
using System.IO;

namespace Meldanix.Common
{
    public partial class TempFileStorage
    {
        /// <summary>
        /// A temporary file of a <see cref="TempFileStorage"/>; disposing it deletes the file.
        /// </summary>
        public class TempFile : IDisposable
        {
            private readonly TempFileStorage _storage;
            private bool _disposed;

            internal TempFile(TempFileStorage storage, string filePath, bool isBinary)
            {
                _storage = storage;
                FilePath = filePath;
                IsBinary = isBinary;
                using (new FileStream(filePath, FileMode.CreateNew, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
                {
                }
            }

            /// <summary>
            /// The full path of the file.
            /// </summary>
            public string FilePath { get; }

            /// <summary>
            /// Whether the file was asked for as a binary file.
            /// </summary>
            public bool IsBinary { get; }

            /// <summary>
            /// Opens the file for reading and writing, positioned at its start.
            /// </summary>
            public Stream GetStream()
            {
                return GetStream(false);
            }

            /// <summary>
            /// Opens the file for reading and writing, positioned at its start. When encrypt is true the
            /// stream comes wrapped in a <see cref="SecurableStream"/>.
            /// </summary>
            public Stream GetStream(bool encrypt)
            {
                Stream stream = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
                return encrypt ? new SecurableStream(stream, this) : stream;
            }

            /// <summary>
            /// The file keeps no stream of its own: every stream <see cref="GetStream()"/> hands out
            /// writes to the file itself, so there is nothing left to write before its length is read.
            /// </summary>
            public void Flush()
            {
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                _storage.Release(this);
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
        }
    }
}
