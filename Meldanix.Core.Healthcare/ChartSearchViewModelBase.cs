using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.QueryFields;
using Meldanix.Localization;
using Meldanix.Logging;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// Holds search criteria, results, column layout and sort order for one chart search screen.
    /// Disposing it saves changed column widths.
    /// </summary>
    public abstract class ChartSearchViewModelBase : IDisposable
    {
        private long _maximumSearchResultsCount;
        protected Session _session;
        private SortColumnList _searchResultsListSortColumns;
        private MultiComparison<ChartSearchChart> _searchResultsListSortMultiComparison;
        private bool _isDisposed;

        private readonly List<ChartSearchChart> _searchResults = new List<ChartSearchChart>();

        #region Constructors

        /// <summary>
        /// Derived constructors should call this base constructor
        /// </summary>
        /// <param name="session">usable session object</param>
        public ChartSearchViewModelBase(Session session)
        {
            // Runs before any field is set, so a denied user causes no settings or column lookups.
            CheckPrivileges(session);

            _session = session;

            _maximumSearchResultsCount = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).MaxChartSearchResultLimit;

            initalizeSearchCriteria();

            SearchResultsListDisplayColumns = ColumnConfiguration.GetDisplayColumns(session.DataSourceName, UIContextType.ChartSearchResults);
            // Applies this user's saved column settings over the configured defaults.
            UserColumn.GetUserColumns(session, UIContextType.ChartSearchResults)
                .InitializeDisplayColumns(SearchResultsListDisplayColumns);

            // Must run after the display columns are set, because updating the sort writes sort
            // keys into them.
            initializeDefaultSortConfiguration();
        }

        #endregion

        public bool MaximumSearchResultsCountExceeded { get; private set; }

        public ChartMetaDataList SearchCriteria { get; set; }

        public DisplayColumnCollection SearchResultsListDisplayColumns { get; private set; }


        public SortColumnList SearchResultsListSortColumns
        {
            get { return _searchResultsListSortColumns; }
        }

        /// <summary>
        /// Derived classes should use this method to update the SortColumns
        /// This will update the views underlying comparison and also the resultsListDisplayColumns
        /// </summary>
        /// <param name="sortColumns"></param>
        public void UpdateSearchResultsListSortColumns(
            SortColumnList sortColumns)
        {
            _searchResultsListSortColumns = sortColumns;
            _searchResultsListSortMultiComparison =
                getChartComparisonForSortColumns(_searchResultsListSortColumns);
            // Any sort column type missing from the ChartSearchChart type table throws here, not
            // later when sorting.
            SearchResultsListDisplayColumns.PopulateSortColumnKeys(sortColumns);
        }

        /// <summary>
        /// Gets the session of this view
        /// </summary>
        protected Session Session { get { return _session; } }

        /// <summary>
        /// Performs the search using the provided searchFields and caches the results
        /// for later retrieval by the view model
        /// </summary>
        /// <param name="searchFields"></param>
        public void ExecuteSearch(List<QueryFieldBase> searchFields)
        {
            MaximumSearchResultsCountExceeded = false;
            // Asks for one row past the limit so an overflow can be detected. For example, a limit
            // of 500 requests 501; if 501 come back, the flag is set and the extra row is dropped.
            long maxSearchResultsCount = _maximumSearchResultsCount + 1;
            var searchResults = ChartSearch.GetCharts(_session.DataSourceName, searchFields, SearchResultsListDisplayColumns, maxSearchResultsCount);
            if (searchResults.Count > _maximumSearchResultsCount)
            {
                MaximumSearchResultsCountExceeded = true;
                searchResults.RemoveAt(searchResults.Count - 1);
            }
            // The old results are replaced only after the query succeeds; a failed query leaves
            // them as they were.
            _searchResults.Clear();
            _searchResults.AddRange(searchResults);
        }

        private MultiComparison<ChartSearchChart> getChartComparisonForSortColumns(SortColumnList sortColumns)
        {
            return MultiComparison<ChartSearchChart>.GetComparisonForSortColumns(sortColumns, column =>
                ChartSearchChart.GetComparison(column.Field, column.IsAscending));
        }

        /// <summary>
        /// Returns the searchResults cached in this object
        /// </summary>
        public virtual List<ChartSearchChart> GetSearchResults()
        {
            // Sorts a copy so the cached order never changes and callers cannot alter the cache.
            var searchResults = new List<ChartSearchChart>();
            searchResults.AddRange(_searchResults);
            if (_searchResultsListSortMultiComparison != null)
            {
                searchResults.Sort(_searchResultsListSortMultiComparison);
            }
            return searchResults;
        }

        private void initializeDefaultSortConfiguration()
        {
            var defaultSortColumnSettings = ColumnConfiguration.GetColumnConfigurationForDefaultSort(
                _session.DataSourceName, UIContextType.ChartSearchResults);
            UpdateSearchResultsListSortColumns(defaultSortColumnSettings.AsSortColumnList());
        }


        /// <summary>
        /// Initialize the SearchCriteria property with the searchable CMDs
        /// </summary>
        private void initalizeSearchCriteria()
        {
            SearchCriteria = ChartMetaData.GetSearchableChartMetaData(_session.DataSourceName, UIContextType.ChartSearch);
        }

        /// <summary>
        /// Derived classes implement this method to perform privilege checks.
        /// If the user has access to 'this page' nothing will happen(returns),
        /// if they do not have access to this page an exception is thrown(use ApplicationPrivilegeException class).
        /// </summary>
        protected abstract void CheckPrivileges(Session session);


        #region " IDisposable Support "

        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Saves column widths only when some changed. Failures are swallowed so Dispose never
        /// throws.
        /// </summary>
        private void dispose(bool isDisposing)
        {
            // This check needed to prevent double disposing
            if (_isDisposed)
                return;

            if (isDisposing)
            {
                try
                {
                    if (SearchResultsListDisplayColumns.AnyWidthsDirty)
                    {
                        UserColumn.UpdateUserColumns(_session, SearchResultsListDisplayColumns, UIContextType.ChartSearchResults);
                    }
                }
                catch
                {
                    // We tried our best
                }
            }
            _isDisposed = true;
        }


        #endregion
    }
}
