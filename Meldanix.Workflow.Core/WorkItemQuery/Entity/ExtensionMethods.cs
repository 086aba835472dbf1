using Meldanix.Entity;
using Meldanix.Workflow.Shared;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity
{
    static class ExtensionMethods
    {
        internal static List<RoutableEntityItem> ToRoutableItemList(this Meldanix.Entity.Results results)
        {
            Guard.DoNotVerify(results);
            List<RoutableEntityItem> items = new List<RoutableEntityItem>();
            EntityItem item;
            // Walks results with GetNextResultItem until it returns null; an empty result gives an
            // empty list.
            while ((item = results.GetNextResultItem()) != null) // for better or worse, keep it the get next item behavior as opposed to foreach
            {
                RoutableEntityItem routableItem = RoutableEntityItem.FromEntityItem(item);
                items.Add(routableItem);
            }

            return items;
        }
    }
}
