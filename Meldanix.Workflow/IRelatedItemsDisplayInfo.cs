namespace Meldanix.Workflow {
  /// <summary>
  /// Interface for WFRelatedItemsDisplayInfo.
  /// Used to display information about a set of related items.
  /// </summary>
  public interface IRelatedItemsDisplayInfo {
    /// <summary>
    /// The queue ID that owns the related items
    /// </summary>
    long QueueID { get; set; }
    /// <summary>
    /// ID of the RelatedItems column
    /// </summary>
    long RelatedItemsKeyID { get; set; }
    /// <summary>
    /// The folder type that the related items come from
    /// </summary>
    long FolderTemplateID { get; set; }
    /// <summary>
    /// Whether the info is set from the action
    /// </summary>
    bool SetFromAction { get; set; }
    /// <summary>
    /// Resets this info.
    /// </summary>
    void Reset();
  }
}
