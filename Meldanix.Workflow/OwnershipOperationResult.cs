namespace Meldanix.Workflow {
  /// <summary>
  /// Result of an ownership operation on a work item.
  /// </summary>
  public enum OwnershipOperationResult {
    /// <summary>
    /// Zero means success. Any other value names the reason the ownership change was refused.
    /// </summary>
    Success = 0,
    GenericFailure = 1,
    OwnedByOtherUser = 2,
    TooManyOwnedItems = 3,
    InsufficientPrivilege = 4,
    InvalidStatus = 5,
    NotOwned = 6,
    InvalidOwnedStatus = 7,
    LimitExceeded = 8,
    NoOwner = 9,
    OperationSuccessful = Success,
    PrivilegeInsufficient = 11,
    QueueNotOwned = 12,
    Succeeded = Success,
  }
}
