using System.Collections.Generic;
using Meldanix.Configuration.Repository.Interfaces;

namespace Meldanix.Configuration.Repository.ConfigReport
{
    /// <summary>
    /// A report item as a sequence, as the report generator appends an item to its parents:
    /// empty when there is none (null), else the item alone.
    /// </summary>
    public static class ConfigReportItemExtensions
    {
        public static IEnumerable<IConfigReportItem> AsEnumerable(this IConfigReportItem item)
        {
            if (item != null)
            {
                yield return item;
            }
        }
    }
}
