/*
 * Access path for plain UNC files: it reports full-file, non-DDS, UNC access, and builds UNCUrl
 * objects for pages on it.
 */
namespace Meldanix.PlatterManagement.Core.StorageImpl.UNC
{
    using Meldanix.PlatterManagement.Core.PlatterAccess;

    /// <summary>
    /// Access for traditional UNC access
    /// </summary>
    internal class UNCAccessPath : AccessPath
    {
        internal UNCAccessPath (IDGPlatterAccess platterAccess, string filePath, DGFileInfo fileInfo)
            : base(platterAccess, filePath, fileInfo)
        {
        }

        internal override bool IsDDS ()
        {
            return false;
        }

        internal override bool IsNonUNC ()
        {
            return false;
        }

        internal override bool IsFullFile ()
        {
            return true;
        }

        public override PMUrl CreateUrl(IPMSessionContext context, DGPageInfo page, long offset, long length, long physicalplatternum)
        {
            // The path string from the cast becomes the url's unique path, with the page's offset
            // and length kept for its document window.
            return new UNCUrl(context, page,
                this._platterAccess, (string)this,
                offset, length, physicalplatternum);
        }
    }
}
