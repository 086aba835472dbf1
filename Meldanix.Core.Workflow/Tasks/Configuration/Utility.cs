using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// Helpers of the task type services: a single task type ID, suspended task type, content type
    /// or item ID, or a configuration report setting, as a one-item sequence. Value types,
    /// <see cref="ItemID"/> and <see cref="ConfigReportSetting"/> only, so that a
    /// collection's own AsEnumerable (System.Linq) is still the one a collection gets.
    /// </summary>
    public static class Utility
    {
        public static IEnumerable<T> AsEnumerable<T>(this T item) where T : struct
        {
            yield return item;
        }

        public static IEnumerable<ItemID> AsEnumerable(this ItemID item)
        {
            yield return item;
        }

        public static IEnumerable<ConfigReportSetting> AsEnumerable(this ConfigReportSetting item)
        {
            yield return item;
        }
    }
}
