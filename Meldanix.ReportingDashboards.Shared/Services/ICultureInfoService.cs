/*
 * Supplies a CultureInfo through one property.
 */
using System.Globalization;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface ICultureInfoService {
        CultureInfo CurrentCulture { get; }
    }
}
