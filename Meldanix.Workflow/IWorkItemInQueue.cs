using System;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to WFQueueWorkItem, which represents a QueueWorkItem in the WFS.
  /// </summary>
  public interface IWorkItemInQueue {
    /// <summary>
    /// Date this item was entered into the queue.
    /// </summary>
    DateTime TransitionDateTime { get; set; }
    /// <summary>
    /// The previous queue for this item, or null if the item didn't come from a previous queue.
    /// </summary>
    IQueue PreviousQueue { get; }
    /// <summary>
    /// The work item referred to by this queue item.
    /// </summary>
    IWorkItem WorkItem { get; }
    /// <summary>
    /// The priority for this item's queue item.
    /// </summary>
    long Priority { get; }
    /// <summary>
    /// Whether only a parent item will be in this list.<br/>
    /// If this is true, this means the item won't appear if the corresponding document is a child document of another document, only the parent will.
    /// </summary>
    bool IsParentItem { get; }
    /// <summary>
    /// Calls to load balance this item in order to distribute it to the server using round robin or least item assignment algorithm.
    /// </summary>
    /// <param name="keepExistingAssignemnts">Delete existing assigned users?</param>
    void LoadBalance(bool keepExistingAssignemnts);
    /// <summary>
    /// If the item existed in the database already, update it.<br/>
    /// Otherwise, insert this item into the database.
    /// </summary>
    /// <param name="alreadyinLifeCycle">Whether the item has been registered as a life cycle item.<br/>
    /// If this is false, this method will register it as a life cycle item.
    /// Otherwise, this method just inserts the queue item in the database</param> 
    void Persist(bool alreadyinLifeCycle);
  }
}
