/*
 * Presents a RevisionList as an IF3RevisionList, wrapping each revision lazily and finding one
 * rendition of one revision by ID.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Adapters
{
    internal class F3RevisionListAdapter : IF3RevisionList
    {
        private readonly RevisionList _revisionList;

        public F3RevisionListAdapter(RevisionList revisionList)
        {
            _revisionList = revisionList;
        }

        public IEnumerable<IF3Revision> Revisions => _revisionList.Select(rev => new F3RevisionAdapter(rev));

        /// <summary>
        /// Looks up the revision by ID, then the rendition by ID within that revision. If either
        /// lookup yields null, null is returned. A found rendition is returned in a new adapter.
        /// </summary>
        public IF3Rendition GetRenditionForRevision(long revisionId, long renditionId)
        {
            Revision revision = _revisionList[revisionId];
            if (revision == null)
            {
                return null;
            }

            Rendition rendition = revision.Renditions[renditionId];
            if (rendition == null)
            {
                return null;
            }

            return new F3RenditionAdapter(rendition);
        }
    }
}
