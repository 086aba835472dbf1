using System.Collections.Generic;
using Meldanix.Workflow.ChildWorkItems;

namespace Meldanix.Workflow.Services {
    /// <summary>
    /// Manages parent and child links between work items. A child has only one parent, and
    /// AssociateChildWorkItemsPreValidation runs before AssociateChildWorkItems so that errors in a
    /// child's primary metadata show up first.
    /// </summary>
    public interface IChildWorkItemService {

        /// <summary>
        /// Called to be able to bring up an Associate Dialog Window before assigning items to a parent
        /// just in case one or more of the children have errors in their parent (presently only primary metadata
        /// errors will occur because a child can only have ONE parent)
        /// </summary>
        /// <param name="session"></param>
        /// <param name="parentItem"></param>
        /// <param name="settings"></param>
        void AssociateChildWorkItemsPreValidation(ISession session, IWorkItem parentItem, AssociateChildWorkItemsSettings settings);
        
        /// <summary>
        /// Associates the following list of child items with the specified parent item.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="parentItem"></param>
        /// <param name="childItemList"></param>
        /// <param name="settings"></param>
        void AssociateChildWorkItems(ISession session, IWorkItem parentItem, IEnumerable<IWorkItem> childItemList, AssociateChildWorkItemsSettings settings);

        /// <summary>
        /// Sets a child work item to be complete from a specific instance even if the parent item
        /// was assigned to another parent instance. This method just completes the child workitem
        /// in the parent instance where 'parentItem' was passed.
        ///
        /// If the child workitem status is complete with autosatisfy this will work. For manual (see autosatisfy
        /// flag) there is confirmation that is expected.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="parentItem"></param>
        /// <param name="childWorkItemInfo"></param>
        /// <param name="settings"></param>
        void SetChildWorkItemAsComplete(ISession session, IWorkItem parentItem, IChildWorkItemInfo childWorkItemInfo,
            SetCompleteChildWorkItemsSettings settings);
            
        /// <summary>
        /// Remove all associations between parent and child items.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="parentItem"></param>
        /// <returns></returns>
        bool DeleteChildrenAndAssociations(ISession session, IWorkItem parentItem);

        /// <summary>
        /// Get the parent item for a specific child item.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="childItem"></param>
        /// <returns>parentItem or NULL if no parent associated</returns>
        IWorkItem GetParentForChildWorkItem(ISession session, IWorkItem childItem);

        /// <summary>
        /// Same as GetParentForChildWorkItem, taking a WorkItemID so no loaded child item is
        /// needed.
        /// </summary>
        IWorkItem GetParentForChildWorkItemId(ISession session, WorkItemID childItemId);
        /// <summary>
        /// Gets the names of the parent workitem string if any and the parent's status and lifecycle. 
        /// </summary>
        /// <param name="session"></param>
        /// <param name="childItem">the child work item of which to fetch parent info</param>
        /// <param name="parentName">the name of the parent</param>
        /// <param name="parentHasIncompleteChildren">if parent has incomplete children</param>
        /// <param name="parentLifeCycle">the parent life cycle</param>
        /// <returns></returns>
        bool GetParentNameAndStatusForChildWorkItem(
            ISession session, 
            IWorkItem childItem,
            out string parentName,
            out bool parentHasIncompleteChildren,
            out ILifeCycle parentLifeCycle);


        /// <summary>
        /// Get the lifecyle where any child operations can occur.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="parentItem"></param>
        /// <returns></returns>
        long LifeCycleWhereThisIsAParent(ISession session, IWorkItem parentItem);

        /// <summary>
        /// Gets the ChildWorkItemInfo status for a specific child from a known parent.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="parentItem"></param>
        /// <param name="childItem"></param>
        /// <returns></returns>
        IChildWorkItemInfo GetChildWorkItemInfo(ISession session, IWorkItem parentItem, IWorkItem childItem);
        
        /// <summary>
        /// Gets the ChildWorkItemInfo status for a specific child from a known parent.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="parentItem"></param>
        /// <param name="childItemId"></param>
        /// <returns></returns>
        IChildWorkItemInfo GetChildWorkItemInfo(ISession session, IWorkItem parentItem, WorkItemID childItemId);

        /// <summary>
        /// This method fetches child ids and their statuses for a specific parent item. The items need not be
        /// valid. Invalid items will be returned probably with a status of Incomplete or Incomplete on Delete.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="parentItem"></param>
        /// <param name="childStatus">whether the status to filter the results</param>
        /// <returns></returns>
        IEnumerable<IChildWorkItemInfo> GetChildWorkItemIdsForParentItem(ISession session, IWorkItem parentItem, ChildWorkItemCompleteStatus childStatus);
        /// <summary>
        /// Same as the overload above, keyed by parent ID so no loaded parent item is needed.
        /// Returned items may be invalid and may show an Incomplete status.
        /// </summary>
        IEnumerable<IChildWorkItemInfo> GetChildWorkItemIdsForParentItem(ISession session, WorkItemID parentItemId, ChildWorkItemCompleteStatus childStatus);


        /// <summary>
        /// This method marks all child workitems as autocomplete for a parent item.
        ///
        /// Also deletes child workitems that are incomplete on delete as well as all incomplete children.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="parentItem"></param>
        void MarkAllChildWorkItemsAsAutoComplete(ISession session, IWorkItem parentItem);

        /// <summary>
        /// This method updates the child status of a child workitem status given its lifecycle id is a parent
        /// and the child workitem Id.
        ///
        /// This method will delete a child workitem if the enum is IncompleteOnDelete
        /// </summary>
        /// <param name="session"></param>
        /// <param name="content"></param>
        /// <param name="lifecycleID"></param>
        /// <param name="status"></param>
        void UpdateWorkItemStatusIfItIsAChild(ISession session, IWorkItem content, long lifecycleID,
            ChildWorkItemCompleteStatus status);
    }


}
