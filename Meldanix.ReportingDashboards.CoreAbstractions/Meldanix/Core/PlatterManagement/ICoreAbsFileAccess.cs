/*
 * Opens a read stream on a file path within a session.
 */
using System.IO;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.PlatterManagement
{
    internal interface ICoreAbsFileAccess
    {
        Stream OpenFileReadStream(ISession session, string filepath);
    }
}
