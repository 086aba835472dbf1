/*
 * Returns a stream for a given document page.
 */
using System.IO;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.PlatterManagement
{
    internal interface ICoreAbsRetrieval
    {
        Stream GetStream(ICoreAbsDocumentPage documentPage);
    }
}
