/*
 * Lists the property names that modification keyword values read from. It pairs each
 * ModValueSource entry with the ModValue entry at the same index and keeps the value wherever the
 * source is Property.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

using TaskConfig = Meldanix.Workflow.Tasks.Actions.AddKeywordRecord.TaskConfiguration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddKeywordRecord
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Returns an empty list if either array is missing. For example, with three sources and
        /// two values, only indexes 0 and 1 are checked, and the value at index i is added only
        /// when source i is Property.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            var propertyNames = new List<string>();

            configuration.TryGetValue("ModValueSource", out long[] valueSources);
            configuration.TryGetValue("ModValue", out string[] newValues);

            if (valueSources == null || newValues == null)
            {
                return propertyNames;
            }

            // Indexing follows the values array and stops at the end of either array.
            for (int i = 0; i < newValues.Length && i < valueSources.Length; i++)
            {
                // Each source is stored as a long and cast to the enum before comparison.
                if ((TaskConfig.ModValueSourceEnum)valueSources[i] == TaskConfig.ModValueSourceEnum.Property)
                {
                    propertyNames.Add(newValues[i]);
                }
            }

            return propertyNames;
        }
    }
}
