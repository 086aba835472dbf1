using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Meldanix.Logging;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Allows for exclusive access to a file within the bounds of a using block.
    /// </summary>
    public class TemporaryFile : IDisposable
    {
        private readonly string _filePath;
        private FileStream _stream;
        private bool _disposed;
        private bool _nativelyCreated = true;

        private static readonly Guid IdentificationToken = 
            new Guid("AE07FFF5-92A8-40C3-A753-E1F538CAD5A8");

        /// <summary>
        /// Files that could not be deleted when disposed. The set is shared by all instances and
        /// always accessed under a lock on itself; CleanupLockedFiles retries them.
        /// </summary>
        private static readonly HashSet<string> _lockedFiles = new HashSet<string>();

        #region construction and destruction

        private TemporaryFile(string filepath)
        {
            _filePath = filepath;
            _nativelyCreated = true;
        }

        /// <summary>
        /// Attempts to remove temporary files that were locked
        /// from those attempted to be deleted.
        /// </summary>
        public static void CleanupLockedFiles()
        {
            // This code mirrors the concerns in the destructor.
            String[] lockedFiles = null;
            // Copy and clear the set under the lock, then delete outside it, so slow file IO never
            // holds the lock. Failures are put back for a later retry.
            lock(_lockedFiles)
            {
                lockedFiles = new string[_lockedFiles.Count];
                _lockedFiles.CopyTo(lockedFiles);
                _lockedFiles.Clear();
            }

            foreach (String fileToClean in lockedFiles)
            {
                try
                {
                    DeleteFile(fileToClean);
                }
                catch
                {
                    lock (_lockedFiles)
                    {
                        _lockedFiles.Add(fileToClean);
                    }
                }
            }
        }

        /// <summary>
        /// The finalizer still tries to delete the file. Dispose(false) skips the stream, and a
        /// failure is dropped silently, not queued.
        /// </summary>
        ~TemporaryFile()
        {
            Dispose(false);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Calls <see cref="Dispose(bool)" /> with <code>true</code>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Suppress the Finalize because the work has been done.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs at most once. Order matters: the stream must be closed before the delete, or the
        /// delete fails on a file the stream still holds open.
        /// </summary>
        private void Dispose(bool explicitlyCalled)
        {
            if (!_disposed)
            {
                // Only clean up managed resources if this was explicitly called.
                // If called by a finalizer, then these resources may have been
                // cleaned up already.
                if (explicitlyCalled)
                {
                    CloseStream();
                }

                // Always attempt to delete the file.
                DeleteFile(explicitlyCalled);

                _disposed = true;
            }
        }

        private void CloseStream()
        {
            if (IsStreamOpen)
            {
                _stream.Close();
                _stream = null;
            }
        }

        private void DeleteFile(bool handleFailure)
        {
            try
            {
                // Only do this if we are sure that the file being deleted was previously 
                // created by this class.
                if (_nativelyCreated)
                {
                    DeleteFile(_filePath);
                }
            }
            catch
            {
                // From a finalizer, failures are ignored, because touching the shared set and the
                // logger during finalization is avoided.
                if (!handleFailure)
                {
                    return;
                }

                // Add the file path to the collection of things to clean
                // up later.
                lock (_lockedFiles)
                {
                    _lockedFiles.Add(_filePath);
                }

                DiagnosticsLogger.WriteTraceMessage(
                    "TemporaryFile: Unable to delete '{0}'.", _filePath);
            }
        }

        /// <summary>
        /// Deletes a file safely.
        /// </summary>
        private static void DeleteFile(string pathToFile)
        {
            // A file that is already gone is not an error. Attributes are reset first because a
            // read-only file cannot be deleted.
            if (File.Exists(pathToFile))
            {
                var fileInfo = new FileInfo(pathToFile);
                if (fileInfo != null)
                {
                    fileInfo.Attributes = FileAttributes.Normal;
                    fileInfo.Delete();
                }
            }
        }

        #endregion

        /// <summary>
        /// Instantiates a new temporary file.
        /// </summary>
        public static TemporaryFile Generate()
        {
            return Generate("tmp");
        }

        /// <summary>
        /// Instantiates a new temporary file with a particular <paramref name="extension"/>.
        /// </summary>
        public static TemporaryFile Generate(string extension)
        {
            // Example: prefix "<32 hex digits>_", then a new GUID, then ".tmp". The file itself is
            // only created when Open is called.
            string tempLocation = Path.GetTempPath();
            string filename = String.Format(CultureInfo.InvariantCulture,
                "{0}{1}.{2}", FileNamePrefix, Guid.NewGuid(), extension);
            string tempFile = Path.Combine(tempLocation, filename);

            return new TemporaryFile(tempFile);
        }

        /// <summary>
        /// Instantiates a temporary file based on a previously existing file.
        /// </summary>
        public static TemporaryFile AttachToFile(string fullpath, string sourcePath = null)
        {
            DiagnosticsLogger.WriteTraceMessage(
                "The use of TemporaryFile.AttachToFile(string, string) does not automatically " +
                "identify the file as created by the Unity Foundation.  " +
                "Use TemporaryFile.Generate(string) instead.");

            // We'll use a try here so that if we fail, the constructor doesn't blow away a random file
            TemporaryFile toReturn = null;
            try
            {
                // If anything after construction throws, the finally block disposes the half-built
                // instance. On success toReturn is cleared, so nothing is disposed.
                toReturn = new TemporaryFile(fullpath);
                toReturn._nativelyCreated = true;
                toReturn.SourcePath = sourcePath;
                var returnObj = toReturn;
                toReturn = null;
                return returnObj;
            }
            finally
            {
                // At this point, either we're out of the function and toReturn will be
                // null, or we are an exception and we're disposing without finalizing
                // since there's a finalizer for this class, to be sure.
                if (toReturn != null)
                {
                    toReturn.Dispose();
                }
            }
        }

        /// <summary>
        /// Generates a new temporary file if the <paramref name="isPathAlreadyTempFile"/> is a boolean
        /// false.  Otherwise, this will provide a temporary file for the file located at the 
        /// <paramref name="fullpath"/>.
        /// </summary>
        /// <param name="fullpath"></param>
        /// <param name="isPathAlreadyTempFile"></param>
        [Obsolete("This method is no longer supported, use TemporaryFile.Generate(string) " +
            "to create temporary files to be used by the Unity Foundation.")]
        public static TemporaryFile Generate(string fullpath, bool isPathAlreadyTempFile)
        {
            DiagnosticsLogger.WriteTraceMessage(
                "The use of TemporaryFile.Generate(string, bool) does not automatically " +
                "identify the file as created by the Unity Foundation.  " +
                "Use TemporaryFile.Generate(string) instead.");
            // A file created elsewhere is marked not natively created, so Dispose and Delete leave
            // it on disk.
            if (isPathAlreadyTempFile) return new TemporaryFile(fullpath) { _nativelyCreated = false };
            else return Generate();
        }

        /// <summary>
        /// Indicates whether this file has been opened for stream IO or not.
        /// </summary>
        bool IsStreamOpen
        {
            get { return _stream != null; }
        }

        /// <summary>
        /// Opens a stream for reading and writing that will be the only stream allowed
        /// until Close is explicitly called.
        /// </summary>
        public FileStream Open()
        {
            if (IsStreamOpen)
            {
                throw new Exception("Temporary file has already provided a stream.");
            }

            // FileMode.Create truncates any existing content at this path.
            _stream = new TemporaryFileStream(this, FileMode.Create);
            return _stream;
        }

        /// <summary>
        /// Opens a stream for reading that wil be the only stream allowed until Close is explicitly
        /// called.
        /// </summary>
        public FileStream OpenRead()
        {
            if (IsStreamOpen)
            {
                throw new Exception("Temporary file has already provided a stream.");
            }

            // OpenOrCreate creates an empty file if none exists yet, so reading never fails on a
            // missing file.
            _stream = new TemporaryFileStream(this, FileMode.OpenOrCreate, FileAccess.Read);
            return _stream;
        }

        /// <summary>
        /// Resource associated with the file is finalized
        /// but not the file itself.
        /// </summary>
        public void Close()
        {
            CloseStream();
        }

        /// <summary>
        /// Deletes the physical file associated with the Unity Foundation if the file
        /// was natively created. This will ensure the file resource is closed.
        /// </summary>
        public void Delete()
        {
            // Close the local object before deleting the file.
            Close();

            // Manually delete the file associated with this temporary file.
            if (_nativelyCreated)
            {
                DeleteFile(true);
            }
        }

        /// <summary>
        /// File stream opened on the path of a temporary file.
        /// </summary>
        private class TemporaryFileStream : FileStream
        {
            public TemporaryFileStream(TemporaryFile file, FileMode mode, FileAccess access) :
                base(file.FilePath, mode, access)
            { }

            public TemporaryFileStream(TemporaryFile file, FileMode mode) :
                base(file.FilePath, mode)
            { }
        }

        /// <summary>
        /// The path to the physical file that this instance will manage.
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
        }

        /// <summary>
        /// Allows for specifying the source path of a temporary file.
        /// </summary>
        public string SourcePath { get; private set; }

        /// <summary>
        /// The temporary file name prefix for all temporary files created via the Foundation.
        /// </summary>
        public static string FileNamePrefix
        {
            // The N format gives 32 hex digits with no dashes, followed by an underscore. Every
            // generated file name starts with this.
            get { return String.Format(CultureInfo.InvariantCulture, "{0:N}_", IdentificationToken); }
        }
    }
}
