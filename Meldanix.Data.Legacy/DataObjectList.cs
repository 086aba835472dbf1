/*
 * Keeps a list of data objects of type T on top of DataObjectListBase<T>. Every constructor copies
 * its source into a new List<T>, new items are built with T's parameterless constructor, and
 * FindAll returns its matches as another DataObjectList<T>.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Meldanix.Data.Legacy
{
	[Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality")]
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	public class DataObjectList<T> : DataObjectListBase<T> where T : class, new()
	{
		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
		public DataObjectList()
			: this(new System.Collections.Generic.List<T>())
		{
		}

		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
		public DataObjectList(int count)
			: this(new System.Collections.Generic.List<T>(count))
		{
		}

		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
		public DataObjectList(System.Collections.Generic.IEnumerable<T> range)
			: base(new System.Collections.Generic.List<T>(range))
		{
		}

		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
		protected override T createObject(object tag)
		{
			// The tag is ignored; every created object is a fresh default-constructed T.
			return new T();
		}

		[Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
		public new DataObjectList<T> FindAll(Predicate<T> match)
		{
			// The matches are wrapped in a new DataObjectList<T> copy, not a view of this one.
			return new DataObjectList<T>(base.FindAll(match));
		}
	}
}
