/*
 * Resolves a batch process from its ID within a session, for IsLocked checks.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.Batch
{
    internal interface ICoreAbsBatchProcessProvider
    {
        ICoreAbsBatchProcess FromID(ISession session, long id);
    }
}
