using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// Reads item IDs from a task configuration as <see cref="ItemID"/>.
    /// </summary>
    public static class TaskConfigurationExtensionMethods
    {
        /// <summary>Gets the item ID stored under the key.</summary>
        public static bool TryGetValue(this ITaskConfiguration configuration, string key, out ItemID value)
        {
            IItemID id;
            if (configuration.TryGetValue(key, out id))
            {
                value = id as ItemID;
                return value != null;
            }
            value = null;
            return false;
        }

        /// <summary>Gets the item IDs stored under the key.</summary>
        public static bool TryGetValue(this ITaskConfiguration configuration, string key, out ItemID[] value)
        {
            IItemID[] ids;
            if (configuration.TryGetValue(key, out ids) && ids != null)
            {
                value = ids.OfType<ItemID>().ToArray();
                return true;
            }
            value = null;
            return false;
        }
    }
}
