/*
 * Presents an IDocumentPage as an IF3DocumentPage, reading the disk group ID, page number and
 * relative path from the wrapped page on every property access.
 */
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Adapters
{
    internal class F3DocumentPageAdapter : IF3DocumentPage
    {
        private readonly IDocumentPage _page;

        public F3DocumentPageAdapter(IDocumentPage page)
        {
            _page = page;
        }

        public long DiskgroupId => _page.DiskgroupID;

        public long ItemPageNum => _page.Page;

        public string RelativePath => _page.RelativePath;
    }
}
