/*
 * Represents a document location on a replicated platter whose local file is only reached after
 * the replicated storage device brings it into the cache. GetUniquePath triggers that download on
 * first use and remembers the cached path. The stream methods read through the file access layer,
 * and GetDocStream narrows the file stream to the document's offset and size.
 */
using System.IO;

using Meldanix.PlatterManagement.Core.Streams;
using Meldanix.PlatterManagement.DataObjects;

using Meldanix.PlatterManagement.Core.PlatterAccess;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage
{
    class ReplicatedStorageUrl : UrlBase
    {
        /// <summary>
        /// Null until GetUniquePath first runs; after that the same cached path is returned without
        /// another download call.
        /// </summary>
        string _pathInCache;

        internal ReplicatedStorageUrl(IPMSessionContext context, DGPageInfo page, IDGPlatterAccess platterAccess, string filePath, long offset, long length, long physicalplatternum) : base(context, platterAccess, page, filePath, offset, length, physicalplatternum)
        {}

        public override bool IsFileCRTAccessible()
        {
            // Since IsDDS is always false here, this reduces to the file not being encrypted.
            return !IsDDS() && !IsEncrypted();
        }

        public override bool IsDDS() { return false; }
        public override bool IsNonUNC() { return IsDDS(); }

        internal override string GetUniquePath()
        {
            if (_pathInCache == null)
            {
                IPMReplicatedStorageDevice device = _context.Factory.GetReplicatedStorageDevice();
                _pathInCache = device.DownloadFileToCache(_context, _context.Factory.GetFileAccessImpl(), this);
            }
            return _pathInCache;
        }

        public override string GetObfuscatedPath()
        {
            return PMLogging.ObfuscatePath(_filePath);
        }

        public override Stream GetFileStream()
        {
            return _context.Factory.GetFileAccessImpl().OpenDocFileReadStream(_context, this, false, IsEncrypted());
        }

        public override Stream GetDocStream()
        {
            Stream result = new SubRangeReadStream(GetFileStream(), GetDocOffset(), GetDocSize(), _context.Factory.GetErrorViewerWriter());
            _context.Logger.SetData(GetUniquePath(), diskgroupnum, logicalplatternum, physicalplatternum);
            _context.Logger.LogMessage("Mapping Replicated file to doc-only stream: {0}, {1}", GetDocOffset(), GetDocSize());
            return result;
        }
    }
}
