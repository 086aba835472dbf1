using Meldanix.Types;

namespace Meldanix.Controls.Web.DataSources
{
    /// <summary>
    /// Provides methods and properties required to surface back-end data
    /// in a controlled, pageable way.
    /// </summary>
    public interface IPageableDataSourceView
    {
        /// <summary>
        /// The parameter name that represents the index of the first row to be included in the query results.
        /// This index is relative to the sorted resultset, if sorting is applied.
        /// </summary>
        string StartIndexParameterName { get; set; }

        /// <summary>
        /// Specifies the maximum number of search results requested from a previous call to the search method.
        /// </summary>
        string MaximumRowsParameterName { get; set; }

        /// <summary>
        /// Adds the start index and maximum row count to the request, under the parameter names
        /// given above.
        /// </summary>
        void ParameterizePaging(Request request, int startIndex, int maximumRows);
    }
}
