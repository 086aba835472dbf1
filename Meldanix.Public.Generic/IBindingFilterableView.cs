/*
 * A binding list view over T that can also be filtered by a predicate tested on each item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Meldanix.Public.Generic
{
	public interface IBindingFilterableView<T> : IBindingListView, IEnumerable<T>
	{
		Predicate<T> FilterPredicate { get; set; }
	}
}
