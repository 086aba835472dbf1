/*
 * Reads a page reached through DDS. GetFileStream asks the file access layer to open the file for
 * this URL, passing its encryption state, and GetDocStream limits that stream to the document's
 * offset and size and logs both values. It reports itself as DDS and non-UNC.
 */
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.Streams;
using System.IO;

namespace Meldanix.PlatterManagement.Core.StorageImpl.DDS
{
    /// <summary>
    /// Implementation of a DDS url
    /// </summary>
    internal class DDSUrl : UrlBase
    {
        internal DDSUrl(IPMSessionContext context, DGPageInfo page, IDGPlatterAccess platterAccess, string filePath, long offset, long length, long physicalplatternum)
            : base(context, platterAccess, page, filePath, offset, length, physicalplatternum)
        {
        }

        public override bool IsDDS()
        {
            return true;
        }

        public override bool IsNonUNC()
        {
            return true;
        }

        public override Stream GetFileStream()
        {
            return _context.Factory.GetFileAccessImpl().OpenDocFileReadStream(_context, this, false, IsEncrypted());
        }

        public override Stream GetDocStream()
        {
            // Reads through docStream are bounded to the range that starts at GetDocOffset and
            // runs for GetDocSize bytes inside the full file stream.
            Stream docStream = new SubRangeReadStream(GetFileStream(), GetDocOffset(), GetDocSize(), _context.Factory.GetErrorViewerWriter());
            _context.Logger.SetData(GetUniquePath(), diskgroupnum, logicalplatternum, physicalplatternum);
            _context.Logger.LogMessage("Mapping DDS file to doc-only stream: {0}, {1}", GetDocOffset(), GetDocSize());

            return docStream;
        }
    }
}
