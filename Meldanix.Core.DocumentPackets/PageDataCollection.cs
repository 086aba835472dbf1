namespace Meldanix.Core.DocumentPackets
{
  /// <summary>
  /// Describes one deliverable document's rendition and the pages it contributes. All values are
  /// set once in the constructor.
  /// </summary>
  public class PageDataCollection
  {
    /// <summary>
    /// Gets the document Id that the deliverable document belongs to.
    /// </summary>
    public long DocId
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets deliverable document's rendition Id.
    /// </summary>
    public long RenditionId
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets pages included in final deliverable document 
    /// as a comma-delimited string.
    /// </summary>
    public string PageRange
    {
      // The comma-delimited text is stored as given and is not checked here.
      get;
      private set;
    }

    /// <summary>
    /// Gets a value indicating whether this document is the
    /// table of contents.
    /// </summary>
    public bool IsTableOfContents
    {
      get;
      private set;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PageDataCollection"/> class.
    /// </summary>
    /// <param name="docid">Id of deliverable document.</param>
    /// <param name="renditionId">Rendition id of deliverable document.</param>
    /// <param name="pageRange">The page(s) that are included in the 
    /// deliverable document.</param>
    /// <param name="isTableOfContents">Is this deliverable document 
    /// the table of contents.</param>
    public PageDataCollection(long docid, long renditionId, string pageRange, 
      bool isTableOfContents)
    {
      DocId = docid;
      RenditionId = renditionId;
      PageRange = pageRange;
      IsTableOfContents = isTableOfContents;
    }
  }
}
