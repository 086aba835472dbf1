using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Common
{
    /// <summary>
    /// Hands out temporary files and folders under one temporary directory and deletes them again:
    /// each file or folder when it is disposed, and those still left when the storage is disposed.
    /// </summary>
    public partial class TempFileStorage : IDisposable
    {
        private const string DefaultExtension = "tmp";
        private static readonly string _tempDirectory = Path.Combine(Path.GetTempPath(), "Meldanix");
        private readonly List<IDisposable> _items = new List<IDisposable>();
        private readonly object _lock = new object();
        private bool _disposed;

        /// <summary>
        /// The directory that holds the temporary files; it is created when first read.
        /// </summary>
        public static string TempDirectory
        {
            get
            {
                Directory.CreateDirectory(_tempDirectory);
                return _tempDirectory;
            }
        }

        /// <summary>
        /// A new, unique full file name in <see cref="TempDirectory"/> with the given extension (with or
        /// without its dot; none gives the default one). The file itself is not created.
        /// </summary>
        public static string GetFullTempFileName(string extension = null)
        {
            return GetFullTempFileName(extension, TempDirectory);
        }

        private static string GetFullTempFileName(string extension, string directory)
        {
            string ext = string.IsNullOrEmpty(extension) ? DefaultExtension : extension.TrimStart('.');
            return Path.Combine(directory, Guid.NewGuid().ToString("N") + "." + ext);
        }

        public TempFile CreateNewTempFile()
        {
            return CreateNewTempFile(null);
        }

        public TempFile CreateNewTempFile(string extension)
        {
            return CreateNewTempFile(extension, false);
        }

        /// <summary>
        /// Creates an empty temporary file with the given extension. isBinary is kept on the file.
        /// </summary>
        public TempFile CreateNewTempFile(string extension, bool isBinary)
        {
            return Track(new TempFile(this, GetFullTempFileName(extension), isBinary));
        }

        /// <summary>
        /// Creates an empty temporary file with the given extension in the given directory, or in
        /// <see cref="TempDirectory"/> when the directory is empty.
        /// </summary>
        public TempFile CreateNewTempFile(string extension, string directory)
        {
            if (string.IsNullOrEmpty(directory))
            {
                return CreateNewTempFile(extension);
            }

            Directory.CreateDirectory(directory);
            return Track(new TempFile(this, GetFullTempFileName(extension, directory), false));
        }

        /// <summary>
        /// Creates a new, empty temporary folder in <see cref="TempDirectory"/>.
        /// </summary>
        public TempFolder CreateNewTempFolder()
        {
            return Track(new TempFolder(this, Path.Combine(TempDirectory, Guid.NewGuid().ToString("N"))));
        }

        /// <summary>
        /// Finds the file of this storage at the given full path, if it has not been disposed.
        /// </summary>
        public bool TryGetTempFile(string filePath, out TempFile tempFile)
        {
            lock (_lock)
            {
                foreach (IDisposable item in _items)
                {
                    if (item is TempFile file && string.Equals(file.FilePath, filePath, StringComparison.OrdinalIgnoreCase))
                    {
                        tempFile = file;
                        return true;
                    }
                }
            }

            tempFile = null;
            return false;
        }

        private T Track<T>(T item) where T : IDisposable
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    item.Dispose();
                    throw new ObjectDisposedException(nameof(TempFileStorage));
                }

                _items.Add(item);
            }

            return item;
        }

        private void Release(IDisposable item)
        {
            lock (_lock)
            {
                _items.Remove(item);
            }
        }

        /// <summary>
        /// Deletes every file and folder of this storage that is still there.
        /// </summary>
        public void Dispose()
        {
            List<IDisposable> items;
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                items = new List<IDisposable>(_items);
                _items.Clear();
            }

            foreach (IDisposable item in items)
            {
                item.Dispose();
            }
        }
    }
}
