/*
 * A marker interface that declares no members.
 */
using System;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IDashboardXmlLayoutService {
    }
}
