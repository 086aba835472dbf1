namespace Meldanix.FullText.Models
{
	/// <summary>
	/// The statistics the full-text engine reports for one index.
	/// </summary>
	public class IndexStats
	{
		/// <summary>
		/// The index the statistics are for.
		/// </summary>
		public long IndexID { get; set; }

		/// <summary>
		/// The number of documents in the index.
		/// </summary>
		public long DocumentCount { get; set; }

		/// <summary>
		/// The number of distinct words in the index.
		/// </summary>
		public long WordCount { get; set; }

		/// <summary>
		/// The engine's fragmentation count for the index.
		/// </summary>
		public long Fragmentation { get; set; }

		/// <summary>
		/// The share of the index's documents that are obsolete, from 0 to 1.
		/// </summary>
		public double PercentObsolete { get; set; }
	}
}
