namespace Meldanix.Workflow {
  /// <summary>
  /// How keyword records are compared between an item and its related items.
  /// </summary>
  public enum KeyRecordComparisonMode : long {
    /// <summary>
    /// 0 means the records must match on both items. 1 means only the records on this item must be
    /// found on the related item.
    /// </summary>
    IdenticalOnThisAndRelatedItem = 0,
    KeyRecordsOnThisExistOnRelatedItem = 1,
    IdenticalOnBothItems = 2,
    // The names the rule execution reads these modes under.
    CompareTo = IdenticalOnThisAndRelatedItem,
    ExistOn = KeyRecordsOnThisExistOnRelatedItem,
  }
}
