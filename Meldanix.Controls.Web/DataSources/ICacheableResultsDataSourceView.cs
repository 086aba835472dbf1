using System.Collections;

namespace Meldanix.Controls.Web.DataSources
{
    /// <summary>
    /// Provides capabilities for results that can be cached and accessed by an associated key.
    /// </summary>
    public interface ICacheableResultsDataSourceView
    {
        /// <summary>
        /// Closes a set of cached results.
        /// </summary>
        /// <param name="resultsKey">The results key.</param>
        /// <param name="columnWidthsToSave">The column widths to save.</param>
        void CloseResults(string resultsKey, string columnWidthsToSave);

        /// <summary>
        /// Refreshes the specified cached resultset.
        /// </summary>
        /// <param name="resultsKey">The results key.</param>
        void RefreshResults(string resultsKey);

        /// <summary>
        /// The query parameter name that identifies cached results.
        /// </summary>
        string ResultsKeyParameterName
        {
            // Name of the query parameter that carries the results key between requests.
            get;
        }

        /// <summary>
        /// Gets or sets the results key.
        /// </summary>
        /// <value>The results key.</value>
        string ResultsKey
        {
            // The key that identifies the cached result set used by Close and Refresh.
            get;
            set;
        }

        /// <summary>
        /// Gets the cache that holds the cached data.
        /// </summary>
        /// <value>The cache.</value>
        Hashtable Cache
        {
            // Holds the cached results, looked up by results key.
            get;
        }

        /// <summary>
        /// The method used to close out cached results.
        /// </summary>
        string CloseMethod
        {
            // Name of the service method that releases cached results.
            get;
        }
    }
}
