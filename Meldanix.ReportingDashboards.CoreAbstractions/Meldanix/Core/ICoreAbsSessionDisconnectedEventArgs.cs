/*
 * Event data for a disconnected session, carrying only that session.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    internal interface ICoreAbsSessionDisconnectedEventArgs
    {
        ISession Session { get; }
    }
}
