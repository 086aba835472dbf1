/*
 * Declares a single operation that tries to load the administration dashboard of a given type and
 * version for a session.
 */
namespace Meldanix.Core.ReportServices
{
    using System.Diagnostics.CodeAnalysis;

    using Meldanix.Common.Core;
    using Meldanix.Common.Core.ChangeControl;
    using Meldanix.Common.Core.ReportServices;
    using Meldanix.Common.Core.ReportServices.Enumerations;
    using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
    using Meldanix.Core.ReportServices;
    using Meldanix.Localization;
    using Meldanix.ReportingDashboards;
    using Meldanix.ReportingDashboards.Shared.Enumerations;

    public interface IAdministrationDashboardService
    {
        /// <summary>
        /// The bool result reports whether loading succeeded.
        /// </summary>
        bool TryLoadDashboard(Meldanix.ISession session, AdministrationDashboardType type, OnBaseVersion version);
    }
}
