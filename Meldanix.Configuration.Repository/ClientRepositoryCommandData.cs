namespace Meldanix.Configuration.Repository
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using Meldanix.Common.Core.Configuration.Repository;


    /// <summary>
    /// Special variant of the repository command data that holds binary blob data in
    /// addition to the xml data. This class ensures that the data is not overwritten
    /// while having blobs. This class is meant to be used with read operations.
    /// </summary>
    public class ClientRepositoryCommandData : RepositoryCommandData, IDisposable
    {
        /// <summary>
        /// Is this object disposed.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Maps binary blob keys to their blob file name on disk.
        /// </summary>
        private readonly Dictionary<string, string> _key2BlobFileName = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Basic constructor - prepare command data of the given type.
        /// </summary>
        /// <param name="commandType">The type of command data.</param>
        public ClientRepositoryCommandData(RepositoryCommandType commandType) :
            base(commandType)
        {
            // Each instance gets a fresh identifier when it is built.
            this.UniqueCommandDataId = Guid.NewGuid();
        }

        /// <summary>
        /// Finalizer that cleans up temporary blob files.
        /// </summary>
        ~ClientRepositoryCommandData()
        {
            this.Dispose(false);
        }

        #region Methods to manage the blob file names (should only be used internally)

        /// <summary>
        /// Components that use this API should take care to Dispose of this object, otherwise a temporary file
        /// may be left on disk.
        /// </summary>
        public IReadOnlyDictionary<string, string> GetAndRemoveBlobs()
        {
            // Ownership of the temp files moves to the caller: after this, Dispose no longer
            // deletes them.
            var blobs = new Dictionary<string, string>(_key2BlobFileName);
            _key2BlobFileName.Clear();

            return blobs;
        }

        #endregion Methods to manage the blob file names (should only be used internally)

        /// <summary>
        /// Adds a blob to this command data object.
        /// </summary>
        /// <param name="key">The name/identifier of the blob being added</param>
        /// <param name="stream">The binary data of the blob</param>
        public void AddBlob(string key, Stream stream)
        {
            this.VerifyNotDisposed();

            // Each blob is copied to its own new temp file; the source stream must support
            // seeking, as it is rewound to the start first.
            string tempFileName = Path.GetTempFileName();
            stream.Seek(0, SeekOrigin.Begin);
            using (FileStream fileStream = File.OpenWrite(tempFileName))
            {
                stream.CopyTo(fileStream);
            }

            // Keys are case-insensitive and must be unique; a duplicate key throws after its temp
            // file has already been written.
            _key2BlobFileName.Add(key, tempFileName);
        }

        /// <summary>
        /// Verifies that the object is disposed and throws an exception if it is.
        /// </summary>
        private void VerifyNotDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("ClientRepositoryCommandData");
            }
        }

        #region Command data methods

        /// <summary>
        /// Writes any blob keys held by this object to the BlobKeys element.
        /// </summary>
        protected override void WriteBlobKeysElement(XmlWriter xmlWriter)
        {
            this.VerifyNotDisposed();
            // With no blobs, no BlobKeys element is written at all.
            if (_key2BlobFileName.Count == 0)
            {
                return;
            }

            xmlWriter.WriteStartElement(XML_BLOBKEYS);
            var keyList = _key2BlobFileName.Keys;
            foreach (string key in keyList)
            {
                xmlWriter.WriteElementString("Key", key);
            }

            xmlWriter.WriteEndElement(); // </BlobKeys>
        }

        #endregion Command data methods

        #region Public IDisposable implementation

        /// <summary>
        /// IDisposable method to cleanup
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposition method (per [Implementing Dispose Methods](https://msdn.microsoft.com/en-us/library/b1yfkh5e(v=vs.90).aspx))
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            // clean up the generated temporary blob files
            foreach (KeyValuePair<string, string> keyAndFile in _key2BlobFileName)
            {
                // Only files still in the map are deleted, so blobs taken by GetAndRemoveBlobs
                // survive.
                if (File.Exists(keyAndFile.Value))
                {
                    try
                    {
                        File.Delete(keyAndFile.Value);
                    }
                    catch (Exception e)
                    {
                        // A failed delete is logged and cleanup goes on with the remaining files.
                        ConfigurationLog.Write("Unable to clean temporary blob file: {0} (key={1})", keyAndFile.Value, keyAndFile.Key);
                        ConfigurationLog.Write(e);
                    }
                }
            }


            // Marked disposed even when a delete failed, so later calls throw rather than retry.
            _isDisposed = true; // set this regardless of whether or not we were cleaning up
        }

        #endregion
    }
}
