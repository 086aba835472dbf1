namespace Meldanix.Canvas.Services.BatchScanningIndexing
{
  using Meldanix.Types;

  /// <summary>
  /// Provides document list and status information needed by GetDocuments().
  /// </summary>
  public class GetDocumentsResult
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public GetDocumentsResult(
      ElementList documentList,
      bool batchContainsPDFs,
      bool cannotSplitPDFsInBatch)
    {
      // The three values are fixed at construction; only ContainsIncorrectFormat can be set
      // afterward.
      DocumentList = documentList;
      BatchContainsPDFs = batchContainsPDFs;
      CannotSplitPDFsInBatch = cannotSplitPDFsInBatch;
    }

    /// <summary>
    /// Returns whether the returned list contains PDFs.
    /// </summary>
    public bool BatchContainsPDFs { get; private set; }

    /// <summary>
    /// Returns whether the batch contains PDFs that cannot be split.
    /// </summary>
    public bool CannotSplitPDFsInBatch { get; private set; }

    /// <summary>
    /// Returns the list of documents returned from GetDocuments().
    /// </summary>
    public ElementList DocumentList { get; private set; }

    // Provide indication to Canvas that it could not process a given file type
    public bool ContainsIncorrectFormat { get; set; }
  }
}
