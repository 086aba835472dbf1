namespace Meldanix.Workflow {
  /// <summary>
  /// How keyword records are copied between an item and its related items.
  /// </summary>
  public enum KeyRecordCopyMode : long {
    /// <summary>
    /// Names give the direction. 0 copies this item's missing records onto itself, and 1 copies
    /// them onto the related items.
    /// </summary>
    CopyKeyRecordOnThisNotFoundOnRelItemsToKeyRecordOnThis = 0,
    CopyKeyRecordOnRelNotFoundOnThisItemToKeyRecordOnRel = 1,
    OriginalToRelatedKeyRecord = 2,
    // The names the copy task's execution reads the two directions under.
    KeyRecordsInThisItemNotFoundOnRelated = CopyKeyRecordOnThisNotFoundOnRelItemsToKeyRecordOnThis,
    KeyRecordsInRelatedNotFoundOnThisItem = CopyKeyRecordOnRelNotFoundOnThisItemToKeyRecordOnRel,
  }
}
