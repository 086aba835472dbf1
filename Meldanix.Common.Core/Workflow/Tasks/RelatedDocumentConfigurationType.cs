namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// How a task finds the documents related to its work item.
    /// </summary>
    public enum RelatedDocumentConfigurationType
    {
        /// <summary>Nothing is configured.</summary>
        NotConfigured = 0,
        /// <summary>The user picks the related items, or they are found automatically.</summary>
        AutomaticOrManual = 1,
        /// <summary>Documents of a document type with common keywords.</summary>
        DocumentType = 2,
        FindByDocumentType = DocumentType,
        /// <summary>Documents in folders of a folder type.</summary>
        FolderType = 3,
        FindByFolderType = FolderType,
        /// <summary>Documents with a single keyword in common.</summary>
        SingleKeyword = 4,
        /// <summary>Documents a keyword query finds.</summary>
        KeywordQuery = 5,
        /// <summary>The document whose handle the work item holds.</summary>
        FindByDocumentHandle = 6,
        /// <summary>The primary document the work item is associated with.</summary>
        FindByAssociatedPrimaryDocument = 7,
        ApplicationReport = 8,
        FolderTypeFromKeyword = 9,
        KeyValue = 10,
        // The related-document query's names: documents of a document type, or in folders of a
        // folder type, with common keywords are the DocumentType and FolderType kinds; the others
        // have no caller or data that shows their numbers, so they take unused ones.
        DocumentsDocumentsByCommonKeywords = DocumentType,
        DocumentsFoldersByCommonKeywords = FolderType,
        DocumentsDocuments = 11,
        DocumentsWorkItemsByCommonKeywords = 12,
        DocumentsWorkflowCustomQueryByCommonKeywords = 13,
    }
}
