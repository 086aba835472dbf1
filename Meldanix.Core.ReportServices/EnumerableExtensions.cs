using System.Collections.Generic;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Shared.Structs;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// The one-item sequences that the report services code asks for with item.AsEnumerable():
    /// a separator or input ID string (a sequence of one string, not of its characters), an
    /// "All" values-domain entry, a single result request. One overload per type, so code that
    /// imports this namespace beside another generic AsEnumerable is not made ambiguous.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static IEnumerable<string> AsEnumerable(this string item)
        {
            return EnumerableUtils.AsEnumerable(item);
        }

        public static IEnumerable<LabeledValue> AsEnumerable(this LabeledValue item)
        {
            return EnumerableUtils.AsEnumerable(item);
        }

        public static IEnumerable<DataProviderResultsManager.ExecuteResultParams> AsEnumerable(this DataProviderResultsManager.ExecuteResultParams item)
        {
            return EnumerableUtils.AsEnumerable(item);
        }
    }
}
