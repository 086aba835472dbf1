using System;
using System.IO;
using Meldanix.PlatterManagement.Core.Streams;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// A local copy of a platter file (or of one document inside it) kept in a temp file so that
    /// later reads need not go back to the storage device. Disposing deletes the file.
    /// </summary>
    internal class TemporaryFile : ITemporaryFile
    {
        private readonly IPMSessionContext _context;
        private readonly TemporaryFileKey _key;
        private bool _isDisposed;

        internal TemporaryFile(IPMSessionContext context, DGFileInfo fileInfo, bool isEntireFile, bool shouldExpire)
            : this(context, fileInfo, null, isEntireFile, shouldExpire)
        {
        }

        internal TemporaryFile(IPMSessionContext context, DGFileInfo fileInfo, string extension, bool isEntireFile, bool shouldExpire)
        {
            _context = context;
            _key = TemporaryFileKey.Create(fileInfo, isEntireFile);
            IsEntireFile = isEntireFile;
            ShouldExpire = shouldExpire;

            string filePath = context.Factory.GetTempFileFactory().GetFullTempFileName();
            if (!string.IsNullOrEmpty(extension))
                filePath = Path.ChangeExtension(filePath, extension);
            FilePath = filePath;
            UpdateLastAccess();
        }

        public string FilePath { get; }

        public bool IsEntireFile { get; }

        public DateTime LastAccessed { get; private set; }

        public bool ShouldExpire { get; }

        public void UpdateLastAccess()
        {
            LastAccessed = DateTime.Now;
        }

        /// <summary>
        /// Opens the temp file from its start: the first caller writes the content, later callers
        /// read it. Each call counts as an access.
        /// </summary>
        public FileStream GetFileStream()
        {
            if (_isDisposed)
                throw new ObjectDisposedException(FilePath);
            UpdateLastAccess();
            return new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
        }

        /// <summary>
        /// A copy of the entire file gives the document's range when only the document is
        /// expected; otherwise the whole temp file.
        /// </summary>
        public Stream GetAdaptedStream(long dataOffset, long dataSize, bool expectsEntireFile)
        {
            FileStream stream = GetFileStream();
            if (IsEntireFile && !expectsEntireFile)
                return new SubRangeReadStream(stream, dataOffset, dataSize, _context.Factory.GetErrorViewerWriter());
            return stream;
        }

        public bool IsSameStream(DGFileInfo fileInfo, bool isEntireFile = true)
        {
            return _key.Equals(TemporaryFileKey.Create(fileInfo, isEntireFile));
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            try
            {
                if (File.Exists(FilePath))
                    File.Delete(FilePath);
            }
            catch (IOException ex)
            {
                // A reader may still hold the file open; it is left for the temp folder cleanup.
                _context.Logger.LogError(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                _context.Logger.LogError(ex);
            }
        }
    }
}
