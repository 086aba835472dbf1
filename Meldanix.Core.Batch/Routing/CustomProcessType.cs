namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Specifies the type of custom process.
    /// </summary>
    public enum CustomProcessType : int
    {
        /// <summary>
        /// Unknown process type.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Executes a web service.
        /// </summary>
        ExecuteWebService = 2,

        /// <summary>
        /// Specifies when documents are available.
        /// </summary>
        UpdateDocAvailability = 4,

        /// <summary>
        /// Executes a user-defined script.
        /// </summary>
        ExecuteScript = 5,

        /// <summary>
        /// Singularity: Export to Singularity for the export indexing XML file (in Auto-Import folder).
        /// </summary>
        ExportToSingularityAutoImport = 9,

        /// <summary>
        /// Singularity: Export to Singularity for export of document files (in Manual-Import folder). This type
        /// uses the options similar to ExportToSingularityAutoImport.
        /// </summary>
        ExportToSingularityManualImport = 11,

        /// <summary>
        /// Exports scanning info for the Enterprise Scanning Report.
        /// </summary>
        ExportScanningServices = 12,

        /// <summary>
        /// Exports the document files and the indexing XML file to a folder on-disk.
        /// </summary>
        ExportDocsAndIndexingXML = 14,

        /// <summary>
        /// Splits the documents of the batch into smaller batches by document count or keyword.
        /// </summary>
        BatchSplitter = 15,

        /// <summary>
        /// Routes documents to other tasks
        /// </summary>
        AddDocsToWorkflow = 16,

        /// <summary>
        /// Check for DocumentTasks that are marked as "Skipped" and have
        /// the "QA Required" flag set.
        /// </summary>
        CheckDocsSkippedQA = 17,


        /// <summary>
        /// Updates the status of all docs in the batch to a specified status
        /// </summary>
        ChangeDocumentStatus = 30,

        /// <summary>
        /// Maps the document type for the batch
        /// </summary>
        ChangeDocumentType = 31,

        /// <summary>
        /// Exports the document files and the indexing metadata file to a folder on-disk.
        /// </summary>
        ExportForBrainware = 32,

        /// <summary>
        /// Clears the QA status of the documents in the batch.
        /// </summary>
        ClearQAStatus = 34
    }
}
