using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch
{
	/// <summary>
	/// Represents the list of User groups from <see cref="ScanUsergroupExclude">ScanUsergroupExcludes</see>.
	/// </summary>
	public class ScanUsergroupExcludeList : Meldanix.Data.Legacy.DataObjectList<Meldanix.Core.Batch.ScanUsergroupExclude>
	{
        /// <summary>
		/// Gets all User group IDs from the list that match the <paramref name="statusQueueID"/> criteria.
		/// </summary>
		/// <param name="statusQueueID">the matching batch status queue ID.</param>
		/// <returns>Returns a new list of <see cref="ScanUsergroupExclude"/> objects with a matching <paramref name="statusQueueID"/>.</returns>
		/// <remarks>
		/// If no matches found, a non-null but empty <see cref="ScanUsergroupExcludeList"/> is returned.
		/// </remarks>
		public ScanUsergroupExcludeList GetStatusQueueEntries(BatchStatus statusQueueID)
		{
			// Returns a new list holding the same record objects, so this list is left unchanged.
			// With no matches the result is empty, not null.
			ScanUsergroupExcludeList matches = new ScanUsergroupExcludeList();

			foreach (ScanUsergroupExclude sue in this)
			{
				if (sue.BatchStatus == statusQueueID)
				{
					matches.Add(sue);
				}
			}

			return matches;
		}

		/// <summary>
		/// Gets all of the distinct <see cref="Meldanix.Common.Core.BatchStatus"/> IDs in this list.
		/// </summary>
		/// <returns>Returns an <see cref="IEnumerable{T}"/> <see cref="Meldanix.Common.Core.BatchStatus"/> collection.</returns>
		public IEnumerable<BatchStatus> GetDistinctStatusQueueIDs()
		{
			IList<BatchStatus> ids = new List<BatchStatus>();

			foreach (ScanUsergroupExclude sue in this)
			{
				// Keeps the order in which each status is first seen. The Contains check makes
				// this quadratic in the number of distinct statuses.
				if (!ids.Contains(sue.BatchStatus))
				{
					ids.Add(sue.BatchStatus);
				}
			}
			return ids;
		}

		/// <summary>
		/// Removes all <see cref="ScanUsergroupExcludeList"/> items in this list that match the <paramref name="queueStatus"/> criteria.
		/// </summary>
		/// <param name="queueStatus">The queue status items to be removed.</param>
		/// <returns>Returns true if any items were removed from this list.</returns>
		public bool RemoveByQueueStatus(BatchStatus queueStatus)
		{
			bool wasModified = false;
			// Matches are collected first and removed afterwards, because removing from a list
			// while enumerating it with foreach throws.
			ScanUsergroupExcludeList removals = new ScanUsergroupExcludeList();
			foreach (ScanUsergroupExclude sue in this)
			{
				if (queueStatus == sue.BatchStatus)
				{
					wasModified = true;
					removals.Add(sue);
				}
			}
			foreach (ScanUsergroupExclude sue in removals)
			{
				this.Remove(sue);
			}
			// False when nothing matched, including on an empty list.
			return wasModified;
		}
	}
}
