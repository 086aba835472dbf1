namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The kind of manual batch process a Canvas request starts, stops or queries; the client
    /// sends it as a number (processTypeID), and 0 (None) names no process.
    /// </summary>
    public enum ManualProcess
    {
        None = 0,
        Index = 1,
        /// <summary>The index process under the name the index services call it by.</summary>
        IndexProcess = Index,
        /// <summary>The index process under the name the batch indexing requests call it by.</summary>
        BatchIndexingProcess = Index,
        QAReview,
        Rescan,
        ImageQualityReview,
        DocumentSeparation,
        DocumentPreparation,
        DocumentReview,
        AdminRepair,
        GLSecurity,
    }
}
