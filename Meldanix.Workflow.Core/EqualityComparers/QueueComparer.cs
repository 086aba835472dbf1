using Meldanix.ChangeControl.Shared;
using System;
using System.Collections.Generic;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.EqualityComparers
{
	/// <summary>
	/// Defines methods to support the comparison for equality of object in a Task or Work Queue.
	/// </summary>
	internal class QueueComparer : IEqualityComparer<IQueue>
	{
		/// <summary>
		/// Constructor for the <see cref="QueueComparer"/> class
		/// </summary>
		public QueueComparer() { }
		#region IEqualityComparer IQueue

		/// <summary>
		/// Compares <see cref="IQueue"/> objects to determine whether the specified objects are equal.
		/// </summary>
		/// <param name="x"><see cref="IQueue"/> object to compare to y.</param>
		/// <param name="y"><see cref="IQueue"/> object to compare to x.</param>
		/// <returns>true if specified objects are equal; otherwise, false.</returns>
		public bool Equals(IQueue x, IQueue y)
		{
			// These calls mark the arguments as used but do not reject null; nulls are handled
			// below.
			Guard.DoNotVerify(x);
			Guard.DoNotVerify(y);

			// Two null queues count as equal; one null and one non-null do not.
			if (x == null && y == null)
			{
				return true;
			}

			if (x == null && y != null)
			{
				return false;
			}

			if (x != null && y == null)
			{
				return false;
			}

			// Data source names match regardless of case, so a queue from "Main" equals the same
			// ID from "MAIN".
			if (!string.Equals(x.DataSourceName, y.DataSourceName, StringComparison.InvariantCultureIgnoreCase))
			{ return false; }

			// The same ID in a different data source is a different queue, so both checks are
			// needed.
			if (x.ID != y.ID)
			{ return false; }

			return true;
		}

		/// <summary>
		/// Gets a hash code for a <see cref="IQueue"/> object.
		/// </summary>
		/// <param name="obj"><see cref="IQueue"/> object from which to return hash code.</param>
		/// <returns>Hash code of the object specified.</returns>
		public int GetHashCode(IQueue obj)
		{
			// Unlike Equals, a null queue is rejected here, so sets and dictionaries using this
			// comparer cannot hold a null key.
			Guard.VerifyArgumentNotNull(obj);
			// The hash must use the same case-insensitive comparer as Equals so queues that
			// compare equal hash alike; a null name hashes like an empty one.
			return StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.DataSourceName ?? string.Empty) ^ obj.ID.GetHashCode();
		}
		#endregion
	}
}
