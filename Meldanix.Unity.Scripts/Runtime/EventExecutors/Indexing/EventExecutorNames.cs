namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
  /// <summary>
  /// This class provides the event executor names that the Canvas triggering logic is expecting
  /// </summary>
  public static class EventExecutorNames
  {
    /// <summary>
    /// Scan queue pre-index event name. This is triggered when the user is getting ready to index.
    /// </summary>
    public static readonly string IScanQueuePreIndexEventScript = typeof (PreIndexEventExecutor).FullName;

    /// <summary>
    /// Scan queue index ad-hoc event name. This is triggered when an document has changed keywords after indexing and those keywords are being updated.
    /// </summary>
    public static readonly string IScanQueueIndexAdHocEventScript = typeof(IndexAdHocEventExecutor).FullName;

    /// <summary>
    /// Scan queue point and shoot during indexing event name. This is triggered when a new point and shoot document has been scanned in, or for existing point and shoot documents.
    /// </summary>
    public static readonly string IScanQueuePointAndShootIndexingEventScript = typeof(PointAndShootIndexingEventExecutor).FullName;

    /// <summary>
    /// Scan queue document type changed event name. This is triggered when a new document type has been selected during indexing.
    /// </summary>
    public static readonly string IScanQueueIndexDocumentTypeChangeEventScript = typeof(DocumentTypeChangedEventExecutor).FullName;

    /// <summary>
    /// Scan queue keyword focus event name. This is triggered when focus is set on a keyword field during indexing.
    /// </summary>
    public static readonly string IScanQueueKeywordFocusEventScript =typeof(KeywordFocusEventExecutor).FullName;

    /// <summary>
    /// Scan queue keyword focus lost event name. This is triggered when focus moves away from a keyword field during indexing.
    /// </summary>
    public static readonly string IScanQueueKeywordBlurEventScript = typeof(KeywordBlurEventExecutor).FullName;

    /// <summary>
    /// Scan queue index document into existing name. This is triggered when a new document was scanned in to be indexed into an existing OnBase document.
    /// </summary>
    public static readonly string IScanQueueIndexDocumentIntoExistingEventScript = typeof(IndexDocumentIntoExistingEventExecutor).FullName;

    /// <summary>
    /// Scan queue post-index event name. This is triggered after a document has been indexed.
    /// </summary>
    public static readonly string IScanQueuePostIndexEventScript = typeof (PostIndexEventExecutor).FullName;

    /// <summary>
    /// Scan queue post-reindex event name. This is triggered after a document has been reindexed.
    /// </summary>
    public static readonly string IScanQueuePostReindexEventScript = typeof (PostReindexEventExecutor).FullName;

    /// <summary>
    /// Scan queue post-secondary-index event name. This is triggered after a document has been indexed via secondary index.
    /// </summary>
    public static readonly string IScanQueuePostSecondaryIndexEventScript = typeof (PostSecondaryIndexEventExecutor).FullName;
  }
}
