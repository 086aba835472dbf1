/*
 * Reads a converted file back from the system temp cache, using the cache entry number handed over
 * by ConversionDGAccessPath. The stream getters open that cache entry, and GetDocStream narrows it
 * to the document's offset and size with SubRangeReadStream. It reports the content as neither
 * encrypted nor CRT accessible.
 */
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.Streams;
using System.IO;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ConversionDG
{
    class ConversionDGUrl : UrlBase
    {
        private long _cacheEntryNum;

        internal ConversionDGUrl(IPMSessionContext context, DGPageInfo page, IDGPlatterAccess platterAccess, string filePath, long offset, long length, long physicalplatternum, long cacheEntryNum):
            base(context, platterAccess, page, filePath, offset, length, physicalplatternum)
        {
            _cacheEntryNum = cacheEntryNum;
        }

        public override bool IsFileCRTAccessible()
        {
            return false;
        }

        public override bool IsEncrypted()
        {
            return false;
        }

        public override Stream GetDocStream()
        {
            return new SubRangeReadStream(GetFileStream(), GetDocOffset(), GetDocSize(), _context.Factory.GetErrorViewerWriter());
        }

        public override Stream GetFileStream()
        {
            return _context.Factory.GetSystemTempCache().OpenCachedFile(_cacheEntryNum);
        }

        public override FileStream GetFullFileStream()
        {
            return _context.Factory.GetSystemTempCache().OpenFileStreamToCachedFile(_cacheEntryNum);
        }

        public override Stream GetFullStreamNoTemp()
        {
            // No temp copy is made; this is the same cached stream that GetFileStream returns.
            return GetFileStream();
        }

        public override FileStream GetLocalFileStream()
        {
            // The returned stream covers the whole cached file, so it is handed out only when the
            // page starts at offset zero; otherwise this throws.
            if (PageInfo.Offset != 0)
                throw new System.NotImplementedException("Non-zero offset is not supported.");
            return _context.Factory.GetSystemTempCache().OpenFileStreamToCachedFile(_cacheEntryNum);
        }
    }
}
