using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.ReportingDashboards.Services
{
    /// <summary>
    /// The cache kept per session (module data of one session).
    /// </summary>
    public interface ISessionCacheService : ICacheService<ICoreAbsSession>
    {
    }
}
