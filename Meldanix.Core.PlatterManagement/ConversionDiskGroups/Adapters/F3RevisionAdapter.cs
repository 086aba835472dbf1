/*
 * Presents an IRevision as an IF3Revision, exposing its ID, its document's ID and its renditions.
 * DocumentId reads through Document on every access, and renditions are wrapped lazily on each
 * enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Adapters
{
    internal class F3RevisionAdapter : IF3Revision
    {
        private readonly IRevision _revision;

        public F3RevisionAdapter(IRevision revision)
        {
            _revision = revision;
        }

        public IEnumerable<IF3Rendition> Renditions => _revision.Renditions.Select(rend => new F3RenditionAdapter(rend));

        public long RevisionId => _revision.ID;

        public long DocumentId => _revision.Document.ID;
    }
}
