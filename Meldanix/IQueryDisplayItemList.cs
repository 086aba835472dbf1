/*
 * Declares an untyped IList that also exposes its display items as a read-only collection of
 * IQueryDisplayItem.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Meldanix
{
	public interface IQueryDisplayItemList : IList
	{
		ReadOnlyCollection<IQueryDisplayItem> QueryDisplayItems { get; }
	}
}
