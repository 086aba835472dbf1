using System;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents a full-text search query. To execute a full-text search query, 
	/// create a <see cref="FullTextQuery"/> object, configure it by adding one or more
	/// constraints, and call the <see cref="Execute"/> method. 
	/// </summary>
	/// <remarks>
	/// <para>
	/// To execute a full-text search, a full-text catalog must be passed to 
	/// <see cref="FullTextQuery"/>'s constructor to indicate where to search.
	/// Additionally, search criteria must be specified with the methods exposed 
	/// on the returned object.
	/// </para>
	/// <para>
	/// Criteria can be specified by calling methods such as 
	/// <see cref="AddTextSearchConstraint"/>. Call <see cref="Execute"/> to get the
	/// collection of objects matching the constraints specified.
	/// </para>
	/// <para>
	/// Search constraints appended to the query are ANDed, or logically combined. 
	/// If either of the <see cref="AddModifiedDateRange"/> or <see cref="AddCreatedDateRange"/> 
	/// are called, only results between the specified dates will be returned.
	/// </para>
	/// </remarks>
	public sealed class FullTextQuery : UnityObject
	{
		#region ctors
		
		/// <summary>
		/// Create a new instance of <see cref="FullTextQuery"/>.
		/// </summary>
		/// <param name="application">The user making the call.</param>
		internal FullTextQuery(Meldanix.Unity.Application application)
			: base(application)
		{
			// Defaults are set before any constraint is added, so a new query searches all words,
			// without stemming or synonyms.
			buildDefaultSearchCriteria();
		}

		/// <summary>
		/// Create a new instance of <see cref="FullTextQuery"/>.
		/// </summary>
		/// <param name="application">The user making the call.</param>
		/// <param name="catalog">The catalog to search in.</param>
		internal FullTextQuery(Meldanix.Unity.Application application, FullTextCatalog catalog)
			: base(application)
		{
			// The defaults are applied before the catalog is assigned; Execute reads
			// FullTextCatalog.ID, so a query built without a catalog fails there.
			buildDefaultSearchCriteria();
			FullTextCatalog = catalog;
		}

		#endregion
		
		#region Properties

		/// <summary>
		/// The object being searched in
		/// </summary>
		public FullTextCatalog FullTextCatalog { get; private set; }

		#endregion
		#region Fields

		/// <summary>
		/// Used to house the query string.
		/// </summary>
		private string _queryString = string.Empty;

		#endregion

		#region Methods

		/// <summary>
		/// Include the specified <paramref name="wvClass"/> in the search.
		/// </summary>
		/// <param name="wvClass">The class to include in the search.</param>
		public void AddClassToSearch(Class wvClass)
		{
			if (wvClass == null)
				throw ArgumentExceptions.ObjectNull("wvClass");

			// A class that is already present is not added again, so adding the same class twice
			// has no effect.
			if (!SearchParameters.ClassesToSearch.Contains(wvClass))
			{
				SearchParameters.ClassesToSearch.Add(wvClass);
			}
		}
		/// <summary>
		/// Adding this constraint to the query will filter down results to objects
		/// created between the two dates specified.
		/// </summary>
		/// <param name="fromDate">The start date to filter on (23:59:59).</param>
		/// <param name="toDate">The end date to filter on (00:00:00).</param>
		/// <exception cref="InvalidOperationException"><paramref name="fromDate"/> is
		/// later than <paramref name="toDate"/>.</exception>
		public void AddCreatedDateRange(DateTime fromDate, DateTime toDate)
		{
			// Equal dates pass this check, so a range of a single instant is allowed.
			if (fromDate > toDate)
			{
				throw new InvalidOperationException("The date range specified is invalid.");
			}

			// Turning on IncludeDates here also brings in any modified-date range set before,
			// because both ranges share one flag.
			SearchParameters.IncludeDates = true;
			SearchParameters.CreatedDateFrom = fromDate;
			SearchParameters.CreatedDateTo = toDate;
		}

		/// <summary>
		/// Adding this constraint to the query will filter down results to objects
		/// modified between the two dates specified.
		/// </summary>
		/// <param name="fromDate">The start date to filter on (23:59:59).</param>
		/// <param name="toDate">The end date to filter on (00:00:00).</param>
		/// <exception cref="InvalidOperationException"><paramref name="fromDate"/> is
		/// later than <paramref name="toDate"/>.</exception>
		public void AddModifiedDateRange(DateTime fromDate, DateTime toDate)
		{
			if (fromDate > toDate)
			{
				throw new InvalidOperationException("The date range specified is invalid.");
			}

			// Turning on IncludeDates here also brings in any created-date range set before,
			// because both ranges share one flag.
			SearchParameters.IncludeDates = true;
			SearchParameters.RevisedDateFrom = fromDate;
			SearchParameters.RevisedDateTo = toDate;
		}

		/// <summary>
		/// Set up a text search constraint.
		/// </summary>
		/// <param name="queryString">A string to search.</param>
		public void AddTextSearchConstraint(string queryString)
		{
			if (queryString == null)
				throw ArgumentExceptions.ObjectNull("queryString");

			// Each call replaces the earlier text; only the last query string is sent.
			_queryString = queryString;
		}

		/// <summary>
		/// Execute the given query grabbing the first <paramref name="count"/> results. 
		/// If count is negative or larger than the max size of results, it will grab
		/// all possible results.
		/// </summary>
		/// <param name="count">The number of results to return.</param>		
		/// <returns>A collection of objects filtered by the given constraints.</returns>
		public FullTextQueryResultItemList Execute(long count)
		{
			// The count goes to the service as given; the summary says a negative count, or one
			// above the result size, returns every result.
			return Application.CoreContext.FullTextServiceAccess.ExecuteSearch(FullTextCatalog.ID, this._queryString, SearchParameters, count);
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Helper function to manage the right defaults when building a query.
		/// </summary>
		private void buildDefaultSearchCriteria()
		{
			SearchParameters.TextSearchMode = FullTextSearchParameters.SearchMode.AllWords;
			SearchParameters.UseStemming = false;
			SearchParameters.UseSynonyms = false;
		}

		#endregion
		#region Internal properties

		/// <summary>
		/// The search parameters to use in this text query
		/// </summary>
		internal FullTextSearchParameters SearchParameters { get; private set; } = new FullTextSearchParameters();

		#endregion
	}
}
