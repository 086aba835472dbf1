namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Unknown is value 0, so it is the default until a query is chosen.
    /// </summary>
    internal enum QueryType
    {
        /// <summary>
        /// The query type is unknown. This default state is set until one of the query types is set on <see cref="DisplayDocumentListProperties"/>.
        /// </summary>
        Unknown,
        /// <summary>
        /// Run a custom query.
        /// </summary>
        CustomQuery,
        /// <summary>
        /// Run document type query.
        /// </summary>
        DocumentTypeQuery,
    }
}
