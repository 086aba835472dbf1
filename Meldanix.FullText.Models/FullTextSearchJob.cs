using Meldanix.Common;
using System;
using System.Collections.Generic;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// Information for a FullText Search.
	/// </summary>
	public class FullTextSearchJob
	{
		#region Fields

		private List<IndexConstraint> _indexesToSearch = new List<IndexConstraint>();
		private string _searchString = string.Empty;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FullTextSearchJob"/> class.
		/// </summary>
		public FullTextSearchJob(List<IndexConstraint> indexesToSearch, string searchString)
		{
			Guard.VerifyArgumentNotNull(indexesToSearch, nameof(indexesToSearch));
			// A count is never negative, so an empty index list passes this check.
			Guard.VerifyArgumentGreaterThanEqualZero(indexesToSearch.Count, nameof(indexesToSearch));
			Guard.StringIsNotNullOrWhitespace(searchString, nameof(searchString));

			// The caller's list is kept by reference, so later changes to it change the indexes
			// this job searches.
			_indexesToSearch = indexesToSearch;
			_searchString = searchString;
			// Each job gets a new ID, so two jobs built from the same inputs still differ.
			ID = Guid.NewGuid();
			CachedDocumentNames = new Dictionary<long, string>();
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the ID of the search job.
		/// </summary>
		public Guid ID { get; private set; }

		/// <summary>
		/// An flag indicating the IndexIDmap contains only items to be searched.
		/// </summary>
		public bool IsPreFiltered { get; set; }

		/// <summary>
		/// Gets the indexes that should be searched.
		/// </summary>
		public List<IndexConstraint> Indexes
		{
			get
			{
				return _indexesToSearch;
			}
		}

		/// <summary>
		/// Gets the search string used to search.
		/// </summary>
		public string SearchString
		{
			get { return _searchString; }
		}

		/// <summary>
		/// The starting date.
		/// </summary>
		public DateTime? StartDate;

		/// <summary>
		/// The ending date.
		/// </summary>
		public DateTime? EndDate;

		/// <summary>
		/// When true the Summary will be skipped.
		/// </summary>
		public bool OmitSummary;

		/// <summary>
		/// The number of pages totoal with hits.
		/// </summary>
		public long PagesWithHits;

		/// <summary>
		/// Document names.
		/// </summary>
		public Dictionary<long, string> CachedDocumentNames;

		#endregion Properties
	}
}
