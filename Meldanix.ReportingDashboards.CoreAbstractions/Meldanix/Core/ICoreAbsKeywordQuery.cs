namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Represents a keyword query that can be executed using the OnBase Module Services API.
    /// </summary>
    public interface ICoreAbsKeywordQuery
    {
        /// <summary>
        /// Gets or sets the keyword value to search for.
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Gets or sets a flag controlling whether to return a dataset (<c>true</c>) or a
        /// result set (<c>false</c>) from the query.
        /// </summary>
        bool UseDataSet { get; set; }

        /// <summary>
        /// Sets the keyword type to query against.
        /// </summary>
        /// <remarks>This property must be set prior to executing the query.</remarks>
        /// <param name="keywordType">The keyword type to query against.</param>
        void SetKeywordType(global::Meldanix.Keywords.IKeywordType keywordType);

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <returns>A list of documents matching the specified criteria.</returns>
        ICoreAbsKeywordResults Execute();
    }
}
