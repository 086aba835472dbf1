/*
 * Supplies Today and Now through an interface.
 */
using System;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IDateTimeService {
        DateTime Today { get; }
        DateTime Now { get; }
    }
}
