namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to WFLCWorkItem, which represents an LC Work Item in the WFS.
  /// </summary>
  public interface IWorkItemInLifeCycle {
    /// <summary>
    /// ID of the life cycle that the item is in.
    /// </summary>
    long LifeCycleID { get; }
    /// <summary>
    /// Queue ID of the life cycle.
    /// </summary>
    /// <remarks>
    /// Life cycles only have one queue, and the item is always at the queue.
    /// </remarks>
    long QueueID { get; }
    /// <summary>
    /// The ID of the user, group, or role(s) that own this item.
    /// </summary>
    long OwnerID { get; }
    /// <summary>
    /// Attempts to change ownership of this item.
    /// </summary>
    /// <param name="newOwnerNum">The ID of the new owner of the item</param>
    /// <param name="newStatus">The status for the new ownership</param>
    /// <param name="respectMaxOwnedNum">Whether this operation is allowed if the user exceeds the item limit for his queue ownership</param>
    /// <param name="respectUserPrivilege">Whether this operation is allowed if the user doesn't have appropriate ownership privilege</param>
    /// <returns>The result of the operation</returns>
    /// <seealso cref="OwnershipOperationResult"/>
    OwnershipOperationResult ChangeOwnership(long newOwnerNum, OwnedStatus newStatus, bool respectMaxOwnedNum, bool respectUserPrivilege);
    /// <summary>
    /// Attempts to change ownership of this item.
    /// </summary>
    /// <param name="anyOwner">Whether this operation is allowed on behalf of other users</param>
    /// <returns>The result of the operation</returns>
    /// <seealso cref="OwnershipOperationResult"/>
    OwnershipOperationResult ReleaseOwnership(bool anyOwner);
  }
}
