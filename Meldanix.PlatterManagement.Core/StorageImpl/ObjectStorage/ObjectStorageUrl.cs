namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    using System.IO;
    using Meldanix.PlatterManagement.Core.Streams;

    /// <summary>
    /// Subclass of <see cref="UrlBase"/> designed for use with S3 object paths.
    /// </summary>
    /// <remarks>CurrentVersion: 14.1.0</remarks>
    internal class ObjectStorageUrl : UrlBase
    {
        private DGObjectPlatterAccess _objectPlatterAccess;

        internal ObjectStorageUrl(IPMSessionContext context, DGPageInfo page, DGObjectPlatterAccess platterAccess, string filePath, long offset, long length, long physicalplatternum)
            : base(context, platterAccess, page, filePath, offset, length, physicalplatternum)
        {
            _objectPlatterAccess = platterAccess;
        }

        #region UrlBase overrides

        /// <summary>
        /// Object paths are not file-system paths, so these overrides make callers take the
        /// stream-based route.
        /// </summary>
        public override bool IsFileCRTAccessible()
        {
            return false;
        }

        public override bool IsDDS()
        {
            return false;
        }

        public override bool IsNonUNC()
        {
            return true;
        }

        /// <summary>
        /// The object path serves as the unique path, so log entries and keys built from it match
        /// the stored object.
        /// </summary>
        internal override string GetUniquePath()
        {
            return _filePath;
        }

        public override string GetObfuscatedPath()
        {
            return PMLogging.ObfuscatePath(_filePath);
        }

        public override FileStream GetFullFileStream()
        {
            // The cache is checked first; only on a miss is the whole object downloaded and
            // cached.
            var fs = GetFullFileStreamFromCache();

            if (fs == null)
            {
                fs = GetFullFileStreamFromS3();
            }

            return fs;
        }

        /// <summary>
        /// A full stream cannot be had without a temporary copy here, so this falls back to the
        /// cached FileStream.
        /// </summary>
        public override Stream GetFullStreamNoTemp()
        {
            return GetFullFileStream();
        }

        public override Stream GetFileStream()
        {
            // expectsEntireFile is true here, so a cached copy is adapted as a whole-file view.
            var stream = GetAdaptedStreamFromCache(GetDocOffset(), GetDocSize(), true);

            if (stream == null)
            {
                // The range is fetched with getEntireFile false, so only the document bytes come
                // from S3.
                var s3Stream = GetStreamFromS3(GetDocOffset(), GetDocSize(), false); // <-- Make sure to dispose this of this inside the SRR
                // The SuperRangeReadStream takes ownership of s3Stream and disposes it, so
                // s3Stream must not be disposed here.
                stream = new SuperRangeReadStream(GetDocOffset(), GetDocSize(), s3Stream, SuperRangeReadStream.InitialOffset.Data); // SRR disposes of its base
            }

            if (stream is SuperRangeReadStream)
            {
                // Only the freshly wrapped S3 stream is logged; a cached stream of another type is
                // not logged here.
                _context.Logger.SetData(GetUniquePath(), diskgroupnum, logicalplatternum, physicalplatternum);
                _context.Logger.LogMessage("Mapping doc-only stream to {0}, {1}", GetDocOffset(), GetDocSize());
            }

            return stream;
        }

        public override Stream GetDocStream()
        {
            // Unlike GetFileStream, this asks the cache for a doc-only view and hands back the raw
            // S3 stream without a wrapper.
            var stream = GetAdaptedStreamFromCache(GetDocOffset(), GetDocSize(), false);

            if (stream == null)
            {
                stream = GetStreamFromS3(GetDocOffset(), GetDocSize(), false);
            }

            if (stream is SubRangeReadStream)
            {
                _context.Logger.SetData(GetUniquePath(), diskgroupnum, logicalplatternum, physicalplatternum);
                _context.Logger.LogMessage("Mapping S3 file to doc-only stream: {0}, {1}", GetDocOffset(), GetDocSize());
            }

            return stream;
        }

        #endregion UrlBase overrides

        /// <summary>
        /// This checks to see if the file is in the temp file cache. If so, it will just make use of that, using an adapting stream if we just need the document.
        /// If not, it will call through to S3.
        /// </summary>
        /// <returns></returns>
        private Stream GetAdaptedStreamFromCache(long dataOffset, long dataSize, bool expectsEntireFile)
        {
            var tempFileCache = _context.Factory.GetTemporaryFileCache();
            // The false argument picks the doc-range cache key; GetFullFileStreamFromCache uses
            // true for the full-file key.
            var tempFileKey = TemporaryFileKey.Create(PageInfo, false);

            var cachedTempFile = tempFileCache.GetItem(tempFileKey);

            if (cachedTempFile != null)
            {
                _context.Logger.SetData(GetUniquePath(), diskgroupnum, logicalplatternum, physicalplatternum);
                _context.Logger.LogMessage("Found cached stream for {0}", PageInfo.FileID.ToLogString());
                // Null means a cache miss, and the caller then goes to S3.
                return cachedTempFile.GetAdaptedStream(dataOffset, dataSize, expectsEntireFile);
            }

            // We'll need to go get it ourselves from S3
            return null;
        }

        private FileStream GetFullFileStreamFromCache()
        {
            var tempFileCache = _context.Factory.GetTemporaryFileCache();
            var tempFileKey = TemporaryFileKey.Create(PageInfo, true);

            var cachedTempFile = tempFileCache.GetItem(tempFileKey);

            if (cachedTempFile != null)
            {
                _context.Logger.SetData(GetUniquePath(), diskgroupnum, logicalplatternum, physicalplatternum);
                _context.Logger.LogMessage("Found cached stream for {0}", PageInfo.FileID.ToLogString());
                return cachedTempFile.GetFileStream();
            }

            // We'll need to go get it ourselves from S3
            return null;
        }

        /// <summary>
        /// Retrieves the file from S3. Caches the file if need be and uses a SRR stream on top of that if we only need the data segment
        /// </summary>
        /// <returns></returns>
        private Stream GetStreamFromS3(long dataOffset, long dataSize, bool getEntireFile)
        {
            // A range request fetches only dataOffset..dataOffset+dataSize, for example offset
            // 1024 and size 500 gives bytes 1024 to 1523.
            var s3Stream = getEntireFile
                ? _objectPlatterAccess.OpenFile(_context, _filePath)
                : _objectPlatterAccess.OpenFile(_context, _filePath, dataOffset, dataSize);

            // A non-seekable stream is copied to a temporary file so that later range and seek
            // calls work on it.
            if (!s3Stream.CanSeek)
            {
                _context.Logger.SetData(GetUniquePath(), diskgroupnum, logicalplatternum, physicalplatternum);
                _context.Logger.LogMessage("Caching non-seekable object stream for {0}", PageInfo.FileID.ToLogString());

                // The S3 stream is disposed once its bytes are in the temporary file; the caller
                // gets only the file stream.
                using (s3Stream)
                {
                    // This will cache the S3 entire zip stream on the zip behavior since we need a stream to open the range in the zip. If it was a document only behavior,
                    // This is ok since a zip or docx document with a non-standard payload has to be cached to open it anyway.
                    return createTemporaryFileStream(s3Stream, getEntireFile, true);
                }
            }
            else
            {
                return s3Stream;
            }
        }

        private FileStream GetFullFileStreamFromS3()
        {
            // Get the whole file stream from S3. Always cache the file
            var s3Stream = _objectPlatterAccess.OpenFile(_context, _filePath);
            _context.Logger.SetData(GetUniquePath(), diskgroupnum, logicalplatternum, physicalplatternum);
            _context.Logger.LogMessage("Caching object stream for {0}", PageInfo.FileID.ToLogString());

            using (s3Stream)
            {
                return createTemporaryFileStream(s3Stream, true, true);
            }
        }

        internal override long GetFileSize()
        {
            // The size comes from the stored file record rather than from S3.
            var data = _context.Factory.GetObjectStorageDataAccess().GetFileObject(PageInfo.DiskGroupNum, PageInfo.LogicalPlatterNum, PageInfo.FilePath);

            return data.FileSize;
        }
    }
}
