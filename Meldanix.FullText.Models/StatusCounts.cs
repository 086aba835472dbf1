namespace Meldanix.FullText.Models
{
	/// <summary>
	/// The number of catalog entries in each indexing state, split into backfile and day-forward
	/// work; filled by the data access from the grouped catalog status rows.
	/// </summary>
	public class StatusCounts
	{
		/// <summary>
		/// Entries that are indexed.
		/// </summary>
		public long CompletedCount { get; set; }

		/// <summary>
		/// Backfile entries that failed.
		/// </summary>
		public long BackfileFailedCount { get; set; }

		/// <summary>
		/// Day-forward entries that failed.
		/// </summary>
		public long DayForwardFailedCount { get; set; }

		/// <summary>
		/// Backfile entries being indexed.
		/// </summary>
		public long BackfileInProgressCount { get; set; }

		/// <summary>
		/// Day-forward entries being indexed.
		/// </summary>
		public long DayForwardInProgressCount { get; set; }

		/// <summary>
		/// Backfile entries waiting to be indexed, deleted or re-indexed.
		/// </summary>
		public long BackfilePendingCount { get; set; }

		/// <summary>
		/// Day-forward entries waiting to be indexed, deleted or re-indexed.
		/// </summary>
		public long DayForwardPendingCount { get; set; }
	}
}
