/*
 * An interface that declares no members, so any class may implement it.
 */
using System;

namespace Meldanix.Common.Core.ReportServices {
    public interface IReportingDashboardsPlaceholderData {
    }
}
