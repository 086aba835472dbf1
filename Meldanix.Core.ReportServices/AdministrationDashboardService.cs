/*
 * Exposes loading of an administration dashboard as a service by passing the session, dashboard
 * type and version straight to AdministrationDashboardsLoader and returning its success flag.
 */
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Impersonation;
using Meldanix.ReportingDashboards.Core.Services;
using static Meldanix.Services.Extensions;

namespace Meldanix.Core.ReportServices
{
  public class AdministrationDashboardService : IAdministrationDashboardService
  {
    public bool TryLoadDashboard(ISession session, AdministrationDashboardType type, OnBaseVersion version )
    {
      return AdministrationDashboardsLoader.TryLoadDashboard( session, type, version );
    }
  }
}
