using System.Collections.Generic;
using Meldanix.Core;

namespace Meldanix.FullText.Models
{
	using System;

	/// <summary>
	/// A list of search results.
	/// </summary>
	[Serializable]
	public class SearchResultList
	{
		#region Fields

		private bool hitOverflow;

		/// <summary>
		/// Gets the collection of <see cref="SearchResult"/>s.
		/// </summary>
		public List<SearchResult> Results;

		/// <summary>
		/// The total number of matching documents.
		/// </summary>
		public long TotalFound;

		/// <summary>
		/// Gets the requested display columns.
		/// </summary>
		public QueryDisplayItemList DisplayItems;

		#endregion

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SearchResultList()
		{
			Results = new List<SearchResult>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SearchResultList"/> class.
		/// </summary>
		public SearchResultList(IEnumerable<SearchResult> results)
		{
			// Copies the sequence, so later changes to the caller's collection do not show here; a
			// null argument throws.
			Results = new List<SearchResult>(results);
			hitOverflow = false;
		}

		/// <summary>
		/// The number of <see cref="SearchResult"/>s.
		/// </summary>
		public long Count
		{
			// Size of the current page of results, not TotalFound.
			get { return Results.Count; }
		}

		#region internal properties

		/// <summary>
		/// A flag indicating if the result is overflowing the allotment.
		/// </summary>
		internal bool HitOverflow
		{
			get { return hitOverflow; }
			set { hitOverflow = value; }
		}

		#endregion
	}
}
