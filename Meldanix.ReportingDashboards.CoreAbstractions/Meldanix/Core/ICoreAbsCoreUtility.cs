/*
 * Creates a temp file for a session. The TempFile type is imported statically from
 * TempFileStorage.
 */
using static Meldanix.Common.TempFileStorage;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    public interface ICoreAbsCoreUtility
    {
        TempFile CreateNewTempFile(ISession session);
    }
}
