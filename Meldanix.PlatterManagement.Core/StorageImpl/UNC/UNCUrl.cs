namespace Meldanix.PlatterManagement.Core.StorageImpl.UNC
{
    using System.IO;
    using Meldanix.PlatterManagement.Core.PlatterAccess;
    using Meldanix.PlatterManagement.Core.Streams;

    /// <summary>
    /// Provides support for paging Lucid images in platter style
    /// </summary>
    internal class UNCUrl : UrlBase
    {
        internal UNCUrl (IPMSessionContext context, DGPageInfo page, IDGPlatterAccess platterAccess, string filePath, long offset, long length, long physicalplatternum)
            : base(context, platterAccess, page, filePath, offset, length, physicalplatternum)
        {
        }

        /// <summary>
        /// Support for CRT direct access if we aren't encrypted
        /// Lucid & DDS (old IDM2000) never do
        /// UNC File Access
        /// </summary>
        public override bool IsFileCRTAccessible ()
        {
            // Direct file access only when the platter is unencrypted. Encrypted files go through
            // the file access implementation and temp files.
            return !IsEncrypted();
        }

        /// <summary>
        /// Get the entire (verbatim) file stream
        /// This file may be a container with multiple
        /// content. GetDocStream returns the subset
        /// that has been bound to this object
        /// The represented file or the whole file
        /// </summary>
        public override Stream GetFileStream ()
        {
            // Opens the file through the file access implementation; GetDocStream narrows it to
            // the document.
            return _context.Factory.GetFileAccessImpl().OpenDocFileReadStream(_context, this, false, IsEncrypted());
        }

        /// <summary>
        /// The document-only part of the file
        /// </summary>
        /// <returns>A subrange of the full file (the desired document)</returns>
        public override Stream GetDocStream ()
        {
            // Window over the file at the document offset and size. Disposing the window disposes
            // the file stream too.
            Stream subStream = new SubRangeReadStream(
                this.GetFileStream(),
                GetDocOffset(),
                GetDocSize(),
                this._context.Factory.GetErrorViewerWriter());

            // For file population we need this data
            this._context.Logger.SetData(this.GetUniquePath(), this.diskgroupnum, this.logicalplatternum, this.physicalplatternum);
            this._context.Logger.LogMessage("Mapping UNC file to doc-only stream: {0}, {1}", GetDocOffset(), GetDocSize());

            return subStream;
        }
    }
}
