using System;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// The collection of parameters to use in a full-text search.
	/// </summary>
	internal class FullTextSearchParameters
	{
		internal FullTextSearchParameters()
		{
			// The class list is created here, so ClassesToSearch is never null once construction
			// ends, despite its null initializer.
			ClassesToSearch = new ClassList();
		}

		/// <summary>
		/// The modes to use when searching in a full-text search.
		/// </summary>
		public enum SearchMode
		{
			/// <summary>
			/// Use full-text Boolean search using operators , 
			/// (over all the four halves of the parameter) and ; (within each half of the
			/// parameter). The exact semantics are defined by full-text OR and AND, when applied to query terms.
			/// </summary>
			Boolean = 0,

			/// <summary>
			/// Use full-text search across all of the specified groups, using an Or operation on results.
			/// </summary>
			AnyWord = 1,

			/// <summary>
			/// Use full-text search across all the specified terms, using an And operation on results.
			/// </summary>
			/// <remarks>
			/// For example, the following search finds only results of 
			/// objects that contain both website and "document management":
			/// "website , document management"
			/// A match is made to each of the following constraints in the string:
			/// '(website) AND ("document" AND "management")'.
			/// </remarks>
			AllWords = 2
		}

		/// <summary>
		/// A collection of attributes (or classes) to search
		/// </summary>
		public ClassList ClassesToSearch { get; private set; } = null;

		/// <summary>
		/// Filter on results for objects created on or after this date.
		/// </summary>
		/// <remarks>
		/// A value of null indicates no change to earlier filter.
		/// </remarks>
		public DateTime? CreatedDateFrom { get; set; } = null;

		/// <summary>
		/// Filter on results for objects created on or before this date.
		/// </summary>
		public DateTime? CreatedDateTo { get; set; } = null;

		/// <summary>
		/// Special toggle to control whether to include any
		/// dates in filtering.
		/// </summary>
		public bool IncludeDates { get; set; } = false;

		/// <summary>
		/// Filter on results for objects modified on or after this date.
		/// </summary>
		/// <remarks>
		/// Value of null indicates no change to earlier filter.
		/// </remarks>
		public DateTime? RevisedDateFrom { get; set; } = null;

		/// <summary>
		/// Filter on results for objects modified on or before this date.
		/// </summary>
		public DateTime? RevisedDateTo { get; set; } = null;

		/// <summary>
		/// The mode to use in the full-text search.
		/// </summary>
		/// <remarks>
		/// This field is only utilized for querying attributes not keytypes,
		/// and is ignored for queries that search on keytypes.
		/// </remarks>
		public SearchMode TextSearchMode { get; set; } = SearchMode.Boolean;

		/// <summary>
		/// Whether or not to use stemming technology to expand text search.
		/// </summary>
		/// <remarks>
		/// If true, this field enables the full-text stemming feature, expanding
		/// the search to all linguistics matches that contain a base form of a given
		/// word. Stemming expands a search for "file" to also include encountering 
		/// one of "file, files, filed, filing".
		/// </remarks>
		public bool UseStemming { get; set; } = false;

		/// <summary>
		/// Whether or not to include synonyms in the full-text search.
		/// </summary>
		public bool UseSynonyms { get; set; } = false;
	}
}
