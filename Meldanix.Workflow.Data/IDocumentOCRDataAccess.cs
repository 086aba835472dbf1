namespace Meldanix.Workflow.Data
{
    /// <summary>
    /// Interface for accessing Document OCR information
    /// </summary>
    public interface IDocumentOCRDataAccess
    {
        /// <summary>
        /// Determines if the document is already marked as needing OCR performed
        /// </summary>
        /// <param name="dataSourceName">Datasource name</param>
        /// <param name="documentID">The document id</param>
        /// <returns>True if the document is already marked for OCR</returns>
        bool DocumentAlreadyMarkedForAdhocOCR(string dataSourceName, long documentID);

        /// <summary>
        /// Marks the document as needing OCR performed
        /// </summary>
        /// <param name="dataSourceName">Datasource name</param>
        /// <param name="documentID">The document id</param>
        void MarkDocumentForAdhocOCR(string dataSourceName, long documentID);

        /// <summary>
        /// Determines if the document is already marked as needing zonal OCR performed
        /// </summary>
        /// <param name="dataSourceName">Datasource name</param>
        /// <param name="documentID">The document id</param>
        /// <returns>True if the document is already marked for zonal OCR</returns>
        bool DocumentAlreadyMarkedForZonalOCR(string dataSourceName, long documentID);

        /// <summary>
        /// Marks the document as needing zonal OCR performed
        /// </summary>
        /// <param name="dataSourceName">Datasource name</param>
        /// <param name="documentID">The document id</param>
        void MarkDocumentForZonalOCR(string dataSourceName, long documentID);
    }
}
