namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Answers data-source questions about documents and the files behind their pages.
    /// </summary>
    public interface IDocumentDataAccess
    {
        /// <summary>
        /// Identifies whether or not a Document page refers to a unique page file
        /// </summary>
        /// <param name="DiskgroupID">the diskgroup of the document file</param>
        /// <param name="LogicalPlatterID">the logical platter of the document file</param>
        /// <param name="RelativePath">the relative path of the document file</param>
        /// <returns>true if the file is unique</returns>
        bool IsDocumentPageFileUnique(long DiskgroupID, long LogicalPlatterID, string RelativePath);

        /// <summary>
        /// Gets a document from the datasource by the specified documentID.
        /// Use this over GetDocumentByName to ensure a unique matched document.
        /// </summary>
        /// <param name="itemNum">the unique id of the document to get</param>
        /// <returns>A document if there's a matching document, null otherwise</returns>
        IDocumentPM GetDocumentByID(long itemNum);
    }
}
