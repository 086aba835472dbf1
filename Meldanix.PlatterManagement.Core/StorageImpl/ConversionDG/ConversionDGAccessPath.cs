using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataObjects;
using IO = System.IO;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ConversionDG
{
    /// <summary>
    /// Path to a converted file in the temp cache, not to a real file on a volume.
    /// </summary>
    class ConversionDGAccessPath : AccessPath
    {
        internal ConversionDGAccessPath(IDGPlatterAccess platterAccess, string filePath, DGFileInfo fileInfo) :
            base(platterAccess, filePath, fileInfo)
        {
            // The file name without its extension must be a whole number, the cache entry; for
            // example "000123.tif" gives 123. Any other name makes the constructor throw.
            CacheEntryNum = System.Int64.Parse(System.IO.Path.GetFileNameWithoutExtension(fileInfo.FilePath));
        }
        /* Info about in-memory file(s) that we are using to hold files converted from a non-DG type storage to a DG type:
         * The number of the cache entry for the file.
         */
        internal long CacheEntryNum { get; }
        internal override bool IsDDS()
        {
            return false;
        }

        /// <summary>
        /// Non-UNC but not DDS, so neither the UNC path handling nor the DDS handling applies.
        /// </summary>
        internal override bool IsNonUNC()
        {
            return true;
        }

        internal override bool IsFullFile()
        {
            return true;
        }

        /// <summary>
        /// The URL gets the cache entry number so it can reopen the cached file later.
        /// </summary>
        public override PMUrl CreateUrl(IPMSessionContext context, DGPageInfo page, long offset, long length, long physicalplatternum)
        {
            return new ConversionDGUrl(context, page, _platterAccess, FileInfo.FilePath, offset, length, physicalplatternum, CacheEntryNum);
        }
    }
}
