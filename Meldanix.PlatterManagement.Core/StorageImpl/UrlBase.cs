using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using System.IO;

namespace Meldanix.PlatterManagement.Core.StorageImpl
{
    /// <summary>
    /// Common url over a platter file. Document offset and size pick one page inside a possibly
    /// larger file.
    /// </summary>
    abstract internal class UrlBase : PMUrl
    {
        protected IPMSessionContext _context;
        protected string _filePath;
        protected IDGPlatterAccess _platterAccess;
        private long _offset;
        private long _length;
        private DGPageInfo _page;
        private long _diskgroupnum;
        private long _logicalplatternum;
        private long _physicalplatternum;

        internal UrlBase(IPMSessionContext context, IDGPlatterAccess platterAccess, DGPageInfo page, string filePath, long offset, long length, long physicalplatternum)
        {
            _context = context;
            _platterAccess = platterAccess;
            _page = page;
            _filePath = filePath;
            _offset = offset;
            _length = length;
            
            // Disk group and logical platter come from the page; the physical platter comes from
            // the caller.
            _diskgroupnum = page.DiskGroupNum;
            _logicalplatternum = page.LogicalPlatterNum;
            _physicalplatternum = physicalplatternum;
        }

        /// <summary>
        /// The page this url was created for
        /// </summary>
        protected DGPageInfo PageInfo { get { return _page; } }

        /// <summary>
        /// Support for CRT direct access 
        /// Lucid & DDS (old IDM2000) never do
        /// UNC File Access, however subtypes can
        /// (This has nothing to do with supporting UNC URLs)
        /// </summary>
        public override bool IsFileCRTAccessible()
        {
            return false;
        }

        /// <summary>
        /// Support for IDMWorks DDS
        /// </summary>
        public override bool IsDDS()
        {
            return false;
        }

        /// <summary>
        /// Support for Universal UNC / Tivoli / 3rd Party ECM
        /// </summary>
        public override bool IsNonUNC()
        {
            return false;
        }

        /// <summary>
        /// Support for encryption
        /// </summary>
        public override bool IsEncrypted()
        {
            return _platterAccess.IsEncrypted();
        }

        /// <summary>
        /// Default is to support full file access.
        /// </summary>
        public override bool IsFullFile()
        {
            return true;
        }

        /// <summary>
        /// Get File Extension from DGFileInfo
        /// </summary>
        public override string GetFileExtension()
        {
            // The extension is the text after the last dot: "a/b.tif" gives "tif". A dot in a
            // directory name also counts. With no dot the result is null.
            int extInx = _page.FilePath.LastIndexOf('.');
            if (extInx >= 0)
            {
                return _page.FilePath.Substring(extInx + 1);
            }

            // We have no extension
            return null;
        }

        /// <summary>
        /// Get Document ID for this file
        /// </summary>
        public override long GetItemNum()
        {
            return _page.DocumentID;
        }

        /// <summary>
        /// Get File Type ID for this file
        /// </summary>
        public override long GetFileTypeNum()
        {
            return _page.FileTypeID;
        }

        /// <summary>
        /// Get the relative path of the document in the 
        /// drive letter mount
        /// </summary>
        public override string GetRelativePath()
        {
            return _page.FilePath;
        }

        /// <summary>
        /// Document only
        /// </summary>
        public override long GetDocOffset()
        {
            return _offset;
        }

        /// <summary>
        /// Document only
        /// </summary>
        public override long GetDocSize()
        {
            return _length;
        }

        /// <summary>
        /// If someone wants this, get it safely
        /// </summary>
        public override long get_diskgroupnum()
        {
            return _diskgroupnum;
        }

        /// <summary>
        /// If someone wants this, get it safely
        /// </summary>
        public override long get_logicalplatternum()
        {
            return _logicalplatternum;
        }

        /// <summary>
        /// If someone wants this, get it safely
        /// </summary>
        public override long get_physicalplatternum()
        {
            return _physicalplatternum;
        }

        /// <summary>
        /// Support for logging 
        /// </summary>
        /// <returns></returns>
        public override string GetObfuscatedPath()
        {
            return PMLogging.ObfuscatePath(GetUniquePath());   
        }

        /// <summary>
        /// Unique path of the file 
        /// </summary>
        internal override string GetUniquePath()
        {
            return _filePath;
        }

        internal override long GetFileSize()
        {
            return _context.Factory.GetFileAccessImpl().GetFileSize(_context.Logger, this.GetUniquePath());
        }

        /// <summary>
        /// Get the entire (verbatim) file stream.  For non StreamRetrieve usage.
        /// </summary>
        public override FileStream GetFullFileStream()
        {
            FileStream result = null;

            // Directly accessible files open in place; everything else is copied into a temp file.
            if (IsFileCRTAccessible())
            {
                result = GetLocalFileStream();
            }
            else
            {
                using (Stream fullFileStream = GetFileStream())
                {
                    // relies on createTemporaryFileStream to flush
                    result = this.createTemporaryFileStream(fullFileStream, true);
                }
            }
            return result;
        }

        public override Stream GetFullStreamNoTemp()
        {
            Stream result = null;

            if (IsFileCRTAccessible())
            {
                result = GetLocalFileStream();
            }
            else
            {
                // No temp file is made; the caller owns the returned stream.
                result = _context.Factory.GetFileAccessImpl().OpenDocFileReadStream(_context, this, true, IsEncrypted());
            }
            return result;
        }


        /// <summary>
        /// For speedy access to file
        /// NOTE: There are a couple of media subtypes
        /// that need to override this (DDS & Tivoli)
        /// </summary>
        public override FileStream GetLocalFileStream()
        {
            FileStream result = null;

            if (IsFileCRTAccessible())
            {
                if (_context.Logger.IsFileLoggingActive)
                {
                    _context.Logger.LogMessage(
                        "Created .Net file stream from disk group file: {0}", PMLogging.ObfuscatePath(GetUniquePath()));
                }

              
                // Direct open of the disk group file.
                try
                {
                    // Relies on using (...) block
                    result = new FileStream(GetUniquePath(), FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                // Handle windows offline errors.
                catch (System.IO.IOException ioex)
                {
                    // The HRESULT of the IOException is compared with the listed offline codes.
                    // Those fall through to the temp-file path with result still null; any other
                    // IO error is rethrown.
                    uint hr = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(ioex);

                    if (0x10FEu == hr
                      || 0xC0000267u == hr
                      || 0x800710FEu == hr)
                    {
                        // Offline files are retrieved through a temporary file below
                        _context.Logger.LogError("Windows offline error detected, retrying. [{0}]", hr);
                    }
                    else
                    {
                        // Other various IO exceptions should continue to bubble up
                        throw;
                    }
                }
            }
            // Reached when the file is not directly accessible or the direct open hit an offline
            // error.
            if (result == null)
            {
                // In the new indexing world, we can expect to do this again & again
                // TemporaryFileCleanup takes care of memory management

                ITemporaryFileCache cache = _context.Factory.GetTemporaryFileCache();
                // The key uses isEntireFile false, so only document-only entries are reused here.
                TemporaryFileKey key = TemporaryFileKey.Create(_page, false /* isEntireFile*/);
                ITemporaryFile existing = cache.GetItem(key);

                // If we found it, no need to go to the data source
                if (existing != null)
                {
                    // A cached copy avoids reading the data source again.
                    result = existing.GetFileStream();
                }
                else
                {
                    // Always access a document stream which is always the size of the document
                    using (Stream docStream = this.GetDocStream())
                    {
                        // relies on createTemporaryFileStream to flush
                        result = this.createTemporaryFileStream(docStream, false);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Support for streaming content from a foreign device without retrieving the whole file
        /// and in a fashion that the SDK APIs are not overwhelmed by a ton of temporary files
        /// </summary>
        /// <param name="inputStream">The stream to copy into the temporary file</param>
        /// <returns>The opened file stream based on a managed temporary file</returns>
        protected FileStream createTemporaryFileStream(Stream inputStream, bool isEntireFile, bool forceCache = false)
        {
            FileStream result = null;
            string tempFilePath = string.Empty;

            //By default large files will be cached since they come over the wire
            if (!forceCache && !(PageInfo.DisplayTypeID == DisplayType.Text && PageInfo.Size >= (1024 * 100))) // look for anything larger than 100k
            {
                // Unless forceCache is set, only text pages of 102400 bytes or more go to the
                // managed cache. Everything else gets a plain temp file that is deleted when its
                // stream closes.
                tempFilePath = _context.Factory.GetTempFileFactory().GetFullTempFileName();

                StreamUtility.CopyStreamToFile(_context, inputStream, tempFilePath);

                // Relies on proper usage
                result = new FileStream(tempFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose);
            }
            else
            {
                // Create a new managed file
                TemporaryFile managedTempFile = new TemporaryFile(_context, _page, isEntireFile, true);
                
                // Copy the data from the input stream to the temporary file stream
                using (Stream managedStream = managedTempFile.GetFileStream())
                {
                    // The managed stream is disposed before caching, so the copy is complete and
                    // the file closed before it is reopened below.
                    StreamUtils.CopyStreamToStream(inputStream, managedStream);
                }

                ITemporaryFileCache cache = _context.Factory.GetTemporaryFileCache();
                TemporaryFileKey key = TemporaryFileKey.Create(_page, isEntireFile);
                // Later lookups with the same page and isEntireFile key reuse this file.
                cache.SetItem(key, managedTempFile);

                tempFilePath = managedTempFile.FilePath;
                result = managedTempFile.GetFileStream();
            }

            if (_context.Logger.IsFileLoggingActive)
            {
                _context.Logger.LogMessage(
                    "Created .Net file stream from temporary file path: {0}", PMLogging.ObfuscatePath(tempFilePath));
            }

            return result;
        }
    }
}
