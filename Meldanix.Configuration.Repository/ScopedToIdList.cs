/*
 * A list of item IDs that can be created empty, from a single ID, or by copying a sequence.
 */
using Meldanix.Common.Core.Configuration;
using System.Collections.Generic;

namespace Meldanix.Configuration.Repository
{
    public class ScopedToIdList : List<ItemID>
    {
        public ScopedToIdList()
        {
        }

        public ScopedToIdList(ItemID id)
        {
            Add(id);
        }

        public ScopedToIdList(IEnumerable<ItemID> idList) : base(idList)
        {
        }

        /// <summary>
        /// One shared instance created once; readonly fixes only the reference, so the list's
        /// contents can still change.
        /// </summary>
        public static readonly ScopedToIdList Empty = new ScopedToIdList();
    }
}
