/*
 * The renditions of a revision, enumerable as a list, with a default rendition and a lookup by
 * file type ID.
 */
using System.Collections.Generic;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    internal interface ICoreAbsRenditionList : ICoreObjectList<ICoreAbsRendition>, IEnumerable<ICoreAbsRendition>
    {
        #region Properties

        ICoreAbsRendition Default { get; }
        #endregion

        #region Methods

        ICoreAbsRendition GetByFileType(long fileTypeId);
        #endregion
    }
}
