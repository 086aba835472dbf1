namespace Meldanix.PlatterManagement.Core.StorageImpl
{
    using System.IO;
    using Meldanix.PlatterManagement.Core.PlatterAccess;
    using Meldanix.PlatterManagement.Core.Streams;

    /// <summary>
    /// Provides support for paging Lucid images in platter style
    /// </summary>
    internal class ForeignStorageUrl : UrlBase
    {
        internal ForeignStorageUrl(IPMSessionContext context, DGPageInfo page, IDGPlatterAccess platterAccess, string filePath, long offset, long length, long physicalplatternum)
        : base(context, platterAccess, page, filePath, offset, length, physicalplatternum)
        {
        }

        /// <summary>
        /// Support for NonUNC url sources (Tivoli, 3rd Party-ECM)
        /// </summary>
        public override bool IsNonUNC()
        {
            return true;
        }

        /// <summary>
        /// Support for non full file URLS
        /// </summary>
        public override bool IsFullFile()
        {
            return false;
        }

        /// <summary>
        /// Get the entire (verbatim) file stream.  For non StreamRetrieve usage.
        /// </summary>
        public override FileStream GetFullFileStream()
        {
            // The full file is opened (true) and copied into a temp file marked as the entire
            // file. The source is disposed after the copy.
            FileStream result = null;

            // Access full file
            using (Stream fullFileStream = _context.Factory.GetFileAccessImpl().OpenDocFileReadStream(_context, this, true, IsEncrypted()))
            {
                this._context.Logger.SetData(GetUniquePath(), this.diskgroupnum, this.logicalplatternum, this.physicalplatternum);
                this._context.Logger.LogMessage("Retrieved full-file stream [0, {0}]", fullFileStream.Length);

                // relies on CreateTemporaryFileStream to flush
                result = this.createTemporaryFileStream(fullFileStream, true);
            }
            return result;
        }

        /// <summary>
        /// The access stream to the document range
        /// in the file or the whole file
        /// </summary>
        public override Stream GetFileStream()
        {
            Stream fullFileStream = this.GetDocStream();
            // Wraps the document stream so positions are virtual full-file offsets. Host byte 0
            // sits at GetDocOffset, and the stream starts there.
            Stream subStream = new SuperRangeReadStream(this.GetDocOffset(), fullFileStream, SuperRangeReadStream.InitialOffset.Data);
            
            this._context.Logger.SetData(GetUniquePath(), this.diskgroupnum, this.logicalplatternum, this.physicalplatternum);
            this._context.Logger.LogMessage("Mapping doc-only stream to {0}, {1}", this.GetDocOffset(), this.GetDocSize());
            return subStream;
 
        }

        /// <summary>
        /// Get the stream which always is the size of the encapsulated document
        /// but not necessarily at that offset
        /// </summary>
        public override Stream GetDocStream()
        {
            // false asks for the document-only content, which is always the size of the document.
            return _context.Factory.GetFileAccessImpl().OpenDocFileReadStream(_context, this, false, IsEncrypted());
        }
    }
}
