namespace Meldanix.Controls.Web.DataSources
{
    /// <summary>
    /// Provides methods and properties required to surface back-end data
    /// in a controlled, pageable way.
    /// </summary>
    public interface IResultsCountDataSourceView
    {
        /// <summary>
        /// The parameter name that represents the total number of results available in a query
        /// </summary>
        string ResultsCountParameterName { get; set; }

        /// <summary>
        /// The method used to apply a query for counting the number of results available
        /// </summary>
        string CountMethod { get; set; }

        /// <summary>
        /// Counts the data using the specified select parameters.
        /// </summary>
        /// <param name="queryXml">The query xml.</param>
        /// <returns></returns>
        long ResultsCount(string queryXml);
    }
}
