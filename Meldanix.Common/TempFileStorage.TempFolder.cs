using System;
using System.IO;

namespace Meldanix.Common
{
    public partial class TempFileStorage
    {
        /// <summary>
        /// A temporary folder of a <see cref="TempFileStorage"/>; disposing it deletes the folder and
        /// everything in it.
        /// </summary>
        public class TempFolder : IDisposable
        {
            private readonly TempFileStorage _storage;
            private bool _disposed;

            internal TempFolder(TempFileStorage storage, string folderPath)
            {
                _storage = storage;
                FilePath = folderPath;
                Directory.CreateDirectory(folderPath);
            }

            /// <summary>
            /// The full path of the folder.
            /// </summary>
            public string FilePath { get; }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                _storage.Release(this);
                if (Directory.Exists(FilePath))
                {
                    Directory.Delete(FilePath, true);
                }
            }
        }
    }
}
