/*
 * Creates a page retrieval object bound to a session.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.PlatterManagement
{
    internal interface ICoreAbsRetrievalProvider
    {
        ICoreAbsRetrieval Create(ISession session);
    }
}
