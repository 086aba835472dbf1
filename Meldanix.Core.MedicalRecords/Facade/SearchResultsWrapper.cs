using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.Facade {

	/// <summary>
	/// Use this wrapper class to preserve the original search result count.
	/// </summary>
	/// <typeparam name="T">This is the original collection with additional data.</typeparam>
	internal class SearchResultsWrapper<T> {
		private long _unfilteredCount;

		/// <summary>
		/// Preserve if records are truncated.
		/// </summary>
		internal bool IsTruncated { get; private set; }

		/// <summary>
		/// The original count.  This may not be 100% accurate when client falls from a filter.
		/// This should only be used for informational purposes.
		///  </summary>
		internal long ActualResultsCount { get; private set; }

		private long FilteredCount { get; set; }

		/// <remarks>
		/// Not all database providers support calculating the number of rows returned by a query before the query is executed.
		/// Because of this, this count property represents the unfiltered count of results.
		/// However, this count may not be accurate in the following scenarios:
		/// * There are confidential items which are filtered among the search
		/// * The number of returned results exceeds system truncation limit
		/// In these cases, if there are items that are filtered due to confidentiality,
		/// the number of filtered items is calculated by subtracting the filtered count from the unfiltered count.
		/// </remarks>
		internal long FilteredItemCount {
			// This is the number of items hidden by filtering. For example, 100 unfiltered and 90
			// filtered gives 10.
			get { return this._unfilteredCount - this.FilteredCount; }
		}

		/// <summary>
		/// The original collection.  This may be filtered and smaller than original results count
		/// due to confidentiality filterings.
		/// </summary>
		internal T Collection { get; private set; }

		/// <summary>
		/// This is truncationAnalysis.
		/// </summary>
		/// <param name="initialResultsCount">This is initialResultsCount.</param>
		/// <param name="unfilteredCount">This is unfilteredCount.</param>
		/// <param name="filteredCount">This is filteredCount.</param>
		/// <remarks>
		/// Not all database providers support calculating the number of rows returned by a query before the query is executed.
		/// Because of this, this count property represents the unfiltered count of results.
		/// </remarks>
		/// <returns>Returns <c>actualResultsCount</c>.</returns>
		private long truncationAnalysis(long initialResultsCount, long unfilteredCount, long filteredCount) {
			long actualResultsCount = initialResultsCount;
			this.IsTruncated = false;
			// A truncated result is detected when the initial count is larger than the number of
			// rows actually fetched. For example, 120 against 100 means the result was cut.
			if(initialResultsCount > unfilteredCount) {
				this.IsTruncated = true;
			}

			//The above is already capable of handling standard truncation. But if no truncation was detected
			//we need to check whether there is still filtered records.
			if(filteredCount != unfilteredCount && this.IsTruncated == false) {
				actualResultsCount = filteredCount;
			}
			return actualResultsCount;
		}

		/// <summary>
		/// This is the search result wrapper constructor.
		/// </summary>
		/// <param name="initialResultsCount">An indication if the result is truncated.</param>
		/// <param name="unfilteredCount">The unfiltered count.</param>
		/// <param name="filteredCount">The filtered count.</param>
		/// <param name="collection">The collection of T.</param>
		internal SearchResultsWrapper(long initialResultsCount, long unfilteredCount, long filteredCount, T collection) {
			this._unfilteredCount = unfilteredCount;
			this.Collection = collection;
			this.FilteredCount = filteredCount;
			this.ActualResultsCount = this.truncationAnalysis(initialResultsCount, unfilteredCount, filteredCount);
		}

		/// <summary>
		/// This is a non-filtered search result wrapper constructor.
		/// </summary>
		/// <param name="initialResultsCount">The initial results count.</param>
		/// <param name="filteredCount">The filtered count.</param>
		/// <param name="collection">The T type collection.</param>
		internal SearchResultsWrapper(long initialResultsCount, long filteredCount, T collection) {
			// This constructor does no truncation check. Both the unfiltered count and the actual
			// count are set to the initial count.
			this.IsTruncated = false;
			this._unfilteredCount = initialResultsCount;
			this.ActualResultsCount = initialResultsCount;
			this.Collection = collection;
			this.FilteredCount = filteredCount;
		}
	}
}
