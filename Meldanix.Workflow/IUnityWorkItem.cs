using System;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to Work Item, which represents a WFWorkItem in the workflow object model.
  /// </summary>
  /// <seealso cref="ISession" />
  public interface IUnityWorkItem : IWorkItemInLifeCycle, IWorkItemInQueue {
    /// <see cref="WorkItem.WorkItemID"/>
    long WorkItemID { get; }
    /// <see cref="WorkItem.WorkItemClassID"/>
    long WorkItemClassID { get; }
    
    /// <see cref="WorkItem.WorkItemType"/>
    WorkItemType WorkItemType { get; }
    /// <summary>
    /// ID of the queue the item is currently in.
    /// </summary>
    long QueueID { get; }
    /// <summary>
    /// Current queue that this item is in.
    /// </summary>
    /// <remarks>
    /// You can set this value using the internal implementation, but should not expect the item to be moved to the new queue (you have to update the database manually).
    /// </remarks>
    IQueue Queue { get; set; }
    /// <summary>
    /// Priority of the item in the current queue.
    /// </summary>
    /// <remarks>
    /// Can be set as long as the item is still in the same queue.
    /// </remarks>
    long Priority { get; set; }
    /// <summary>
    /// Current ownership status of the item.
    /// </summary>
    /// <see cref="OwnershipStatus"/>
    OwnedStatus OwnedStatus { get; }
    /// <summary>
    /// Date that the item was taken ownership of.
    /// </summary>
    DateTime OwnedSince { get; }
    /// <summary>
    /// Reassigns any item current on this item (queue, lifecycle, or both) to a new assignment.
    /// </summary>
    /// <param name="existingID">The ID of the current assignment.</param>
    /// <param name="newID">The new user/group/role ID to assign.</param>
    /// <param name="reassignType">How to reassign.</param>
    /// <see cref="ReassignType"/>
    void Reassign(long existingID, long newID, ReassignType reassignType);
    /// <summary>
    /// Deletes the instance of the WorkItem (WFWorkItem, WFLCWorkItem) from its container.
    /// </summary>
    /// <param name="removeownershipandassignments">True if the associated queue ownership and load balance assignments should also be removed.</param>
    /// <param name="removePersistProps">True if the property bags with the PersistentWorkItem BagType where the WorkItemID and WorkItemClassID of the WorkItem matches those of the bag should be removed.</param>
    /// <returns>False if the item could not be removed because it was new, or didn't exist.  True if it was successfully removed.</returns>
    bool Remove(bool removeownershipandassignments, bool removePersistProps);
  }
}
