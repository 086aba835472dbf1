/*
 * Wraps a list of QueryDisplayItem in a read-only collection. QueryDisplayItems gives the same
 * items again as a new read-only collection of the outer-namespace interface type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Meldanix.Core
{
	public class QueryDisplayItemList : ReadOnlyCollection<QueryDisplayItem>, global::Meldanix.IQueryDisplayItemList
	{
		public QueryDisplayItemList(IList<global::Meldanix.Core.QueryDisplayItem> list) : base(list) { }

        public System.Collections.ObjectModel.ReadOnlyCollection<Meldanix.IQueryDisplayItem> QueryDisplayItems
        {
            get 
            {
                return Meldanix.EnumerableUtils.ToReadOnlyCollection<Meldanix.IQueryDisplayItem>(Items);
            }
        }
    }
}
