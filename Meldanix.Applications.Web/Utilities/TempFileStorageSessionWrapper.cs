using System.IO;
using System.Web.SessionState;
using Meldanix.Common;

namespace Meldanix.Applications.Web.Utilities
{
    /// <summary>
    /// Implements a TempFileStorage object that might be stored in the HttpSessionState
    /// to provide automatic clean-up of the temporary files.
    /// </summary>
    public class TempFileStorageSessionWrapper : System.IDisposable
    {
        /// <summary>
        /// The objects temp file storage
        /// </summary>
        private TempFileStorage myStorage;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">The object holding the session state</param>
        public TempFileStorageSessionWrapper(HttpSessionState session)
        {
            if (session["webTempFileStorage"] == null)
            {
                session["webTempFileStorage"] = new TempFileStorage();
            }
            this.myStorage = (TempFileStorage)session["webTempFileStorage"];
        }

        ~TempFileStorageSessionWrapper()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Delegate to the Temp File Storage's CreateNewTempFile method.
        /// </summary>
        /// <param name="extension">The file-type extension of the new temp file</param>
        /// <returns>A TempFile object.</returns>
        public TempFileStorage.TempFile CreateTempFile(string extension)
        {
            return this.myStorage.CreateNewTempFile(extension, false);
        }

        /// <summary>
        /// Gets a temp file based on the path
        /// </summary>
        public TempFileStorage.TempFile GetTempFile(string filePath)
        {
            TempFileStorage.TempFile tempFile;
            if (!this.myStorage.TryGetTempFile(
                    Path.Combine(TempFileStorage.TempDirectory, filePath), out tempFile))
            {
                return null;
            }
            return tempFile;
        }

        /// <summary>
        /// Implementation of the IDisposable dispose method.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private bool isDisposed;
        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing">
        /// If true, will dispose of the storage object;
        /// otherwise will not dispose.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing && this.myStorage != null)
                {
                    this.myStorage.Dispose();
                    this.myStorage = null;
                }
                this.isDisposed = true;
            }
        }
    }
}
