/*
 * A document revision whose only member is its rendition list.
 */
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Data;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    internal interface ICoreAbsRevision
    {
        #region Properties

        ICoreAbsRenditionList Renditions { get; }
        #endregion
    }
}
