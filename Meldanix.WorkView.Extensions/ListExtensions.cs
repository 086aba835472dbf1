namespace Meldanix.WorkView.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Lookups on lists of WorkView items that are not indexed by the key asked for, so they scan
    /// the list.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// The first class trigger whose name matches, ignoring case as the core object lists do;
        /// null when none does.
        /// </summary>
        public static IClassTrigger FindByNameNotActuallyIndexed(this IEnumerable<IClassTrigger> triggers, string name)
        {
            return triggers.FirstOrDefault(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The first screen with that component UUID; null when none has it.
        /// </summary>
        public static IScreen FindByGuid(this IEnumerable<IScreen> screens, Guid screenGuid)
        {
            return screens.FirstOrDefault(o => o.ComponentUUID == screenGuid);
        }

        /// <summary>
        /// The screens whose data source ID is the class ID, in list order.
        /// </summary>
        public static IReadOnlyList<IScreen> FindAllByClassID(this IEnumerable<IScreen> screens, long classID)
        {
            return screens.Where(o => o.DataSourceID == classID).ToList();
        }

        /// <summary>
        /// The components whose parent is the given component, in list order; false when it has none.
        /// </summary>
        public static bool TryFindChildrenOfComponent(this IEnumerable<IV3Component> components, long parentID, out IList<IV3Component> children)
        {
            children = components.Where(o => o.ParentID == parentID).ToList();
            return children.Count > 0;
        }

        /// <summary>
        /// The view items that carry a data address, the first item of each address only, in list
        /// order.
        /// </summary>
        public static Meldanix.WorkView.Internal.IDataAddressList ToDistinctDataAddressList(this IEnumerable<IViewItem> items)
        {
            var list = new Meldanix.Core.Workview.ViewItemList();
            var addresses = new HashSet<string>();
            foreach (IViewItem item in items)
            {
                if (item is Meldanix.WorkView.Internal.IDataAddress dataAddress && addresses.Add(dataAddress.DataAddress))
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Adds the item to the set kept under the key, making the set when the key has none.
        /// </summary>
        public static void AddItemToValueCollection<TKey, TItem>(this IDictionary<TKey, HashSet<TItem>> map, TKey key, TItem item)
        {
            if (!map.TryGetValue(key, out HashSet<TItem> items))
            {
                items = new HashSet<TItem>();
                map.Add(key, items);
            }
            items.Add(item);
        }
    }
}
