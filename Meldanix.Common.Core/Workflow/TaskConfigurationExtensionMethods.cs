using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// Reads item IDs from a task configuration as <see cref="ItemID"/>, and reads and writes the
    /// property bag type that task configurations and configuration properties hold.
    /// </summary>
    public static class TaskConfigurationExtensionMethods
    {
        /// <summary>Gets the item ID stored under the key.</summary>
        public static bool TryGetValue(this ITaskConfiguration configuration, string key, out ItemID value)
        {
            value = configuration.ContainsKey(key) ? configuration[key] as ItemID : null;
            return value != null;
        }

        /// <summary>Gets the item IDs stored under the key.</summary>
        public static bool TryGetValue(this ITaskConfiguration configuration, string key, out ItemID[] value)
        {
            object raw = configuration.ContainsKey(key) ? configuration[key] : null;
            value = raw as ItemID[] ?? (raw as IEnumerable<object>)?.OfType<ItemID>().ToArray();
            return value != null;
        }

        /// <summary>Gets the property bag type the task uses.</summary>
        public static PropertyBagType GetWFPropertyBagType(this ITaskConfiguration configuration)
        {
            return WorkflowCommonUtils.GetWFPropertyBagType(configuration);
        }

        /// <summary>Sets the property bag type the task uses.</summary>
        public static void SetWFPropertyBagType(this ITaskConfiguration configuration, PropertyBagType value)
        {
            configuration.Set(WorkflowCommonUtils.WFPropBagTypeKey, (long)value);
        }

        /// <summary>Gets the property bag type the task's configuration properties hold (the classic session bag when none).</summary>
        public static PropertyBagType GetWFPropertyBagType(this IConfigurationProperties properties)
        {
            return (PropertyBagType)properties.GetPropertyAsLong(WorkflowCommonUtils.WFPropBagTypeKey, (long)PropertyBagType.Session);
        }

        /// <summary>Sets the property bag type in a set of task configuration values.</summary>
        public static void SetWFPropertyBagType(this IDictionary<string, object> properties, PropertyBagType value)
        {
            properties[WorkflowCommonUtils.WFPropBagTypeKey] = (long)value;
        }
    }
}
