/*
 * Presents an IRendition as an IF3Rendition. Pages is a lazy projection, so each enumeration wraps
 * the rendition's current pages in new page adapters.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Adapters
{
    internal class F3RenditionAdapter : IF3Rendition
    {
        private readonly IRendition _rendition;

        public F3RenditionAdapter(IRendition rendition)
        {
            _rendition = rendition;
        }

        public long FileTypeId => _rendition.FileTypeID;

        public IEnumerable<IF3DocumentPage> Pages => _rendition.Pages.Select(p => new F3DocumentPageAdapter(p));
    }
}
