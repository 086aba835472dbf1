namespace Meldanix.Unity.Services
{
    /// <summary>
    /// Contract for writing and reading document history and workflow history.
    /// </summary>
    internal interface ILogServiceAccess
    {
        /// <summary>
        /// Adds a history entry to the document carrying the given message.
        /// </summary>
        DocumentHistoryItem CreateDocumentHistoryItem(
            long documentID,
            string message);

        /// <summary>
        /// Gets a history of the document
        /// </summary>
        /// <param name="documentID">the ID of the document to retrieve the history for"</param>
        /// <param name="getHistoryOptions">options for retrieving document history</param>
        /// <returns>DocumentHistory object representing the document</returns>
        DocumentHistory GetDocumentHistory(long documentID, HistoryOptions getHistoryOptions);

        /// <summary>
        /// Gets the workflow history of the document
        /// </summary>
        /// <param name="documentID"> ID of the document to retrieve the history for</param>
        /// <param name="getWorkflowHistoryOptions">which history items to retrieve</param>
        /// <returns>DocumentWorkFlowHistory object representing the document's workflow</returns>
        DocumentWorkflowHistory GetDocumentWorkflowHistory(
            long documentID,
            HistoryOptions getWorkflowHistoryOptions);
    }
}
