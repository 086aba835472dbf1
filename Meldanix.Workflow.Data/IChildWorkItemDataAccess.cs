using System.Collections.Generic;
using Meldanix.Workflow.ChildWorkItems;

namespace Meldanix.Workflow.Data
{
    /// <summary>
    /// Interface for accessing child work item information
    /// </summary>
    public interface IChildWorkItemDataAccess
    {
        /// <summary>
        /// Gets a bool value of whether the parent item is associated with any child items
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItem">The parent work item</param>
        /// <returns>True if the parent item is associated with any children, else false</returns>
        bool IsParentAssociatedWithChildren(string datasource, IWorkItem parentItem);

        /// <summary>
        /// Retrieves the batchID associated with the  Parent item if one is associated
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItemId">The parent work item id</param>
        /// <returns>BatchID if Parent Item is associated with a BatchID, else -1</returns>
        long GetBatchIdForParentItem(string datasource, WorkItemID parentItemId);

        /// <summary>
        /// Deletes all the parent child associations for the specified parent item
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItem">The parent work item</param>
        void DeleteParentChildAssociations(string datasource, IWorkItem parentItem);

        /// <summary>
        /// Deletes all the parent child associations for the specified parent item
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItemId">The parent work item id</param>
        void DeleteParentChildAssociations(string datasource, WorkItemID parentItemId);

        /// <summary>
        /// Deletes all the parent child associations with batchID
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="batchId">The batchID</param>
        void DeleteParentChildAssociations(string datasource, long batchId);

        /// <summary>
        /// Associates a parent work item to a list of child work items
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItem">The parent work item</param>
        /// <param name="childItemList">List of child work items</param>
        /// <param name="userID">The id of the current user</param>
        /// <param name="settings">Settings for creating child work items</param>
        void AssociateChildWorkItems(string datasource, IWorkItem parentItem, IEnumerable<IWorkItem> childItemList, long userID, AssociateChildWorkItemsSettings settings);

        /// <summary>
        /// Removes parent item's InProgress Flag
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItemInfo">The info about the parent item</param>
        /// <returns>True if removed successfully, else false</returns>
        bool RemoveChildItemsInProgressFlagFromParentItem(string datasource, IParentWorkItemInfo parentItemInfo);

        /// <summary>
        /// Checks if the parent item has incomplete children
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItemInfo">The info about the parent item</param>
        /// <returns>True for the parent has incomplete children, else false</returns>
        bool DoesParentItemHaveIncompleteChildren(string datasource, IParentWorkItemInfo parentItemInfo);

        /// <summary>
        /// Sets a child work item as complete
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItemId">The parent work item id</param>
        /// <param name="childItemId">The child work item id</param>
        /// <param name="userID">The id of the current user</param>
        /// <param name="settings">The settings for setting a child work item as complete</param>
        void SetChildWorkItemAsComplete(string datasource, WorkItemID parentItemId, WorkItemID childItemId, long userID, SetCompleteChildWorkItemsSettings settings);

        /// <summary>
        /// Updates a Child Work Item's status.
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItemId">The parent work item id</param>
        /// <param name="childItemId">The child work item id</param>
        /// <param name="userID">The id of the current user</param>
        /// <param name="status">The status to set to the child work item</param>
        void UpdateChildWorkItemStatus(string datasource, WorkItemID parentItemId, WorkItemID childItemId, long userID, ChildWorkItemCompleteStatus status);

        /// <summary>
        /// Sets all the child items of a parent work item to ParentAutoComplete
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItemId">The parent work item id</param>
        /// <param name="userID">The id of the current user</param>
        void SetAllChildItemsAsParentAutoComplete(string datasource, WorkItemID parentItemId, long userID);

        /// <summary>
        /// Gets a list of child work items associated with the specified
        /// parent item and matching status
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItem">The parent work item</param>
        /// <param name="childStatus">The child work item status</param>
        /// <returns>A readonly list of child work items (if none are found, an empty list is returned)</returns>
        IReadOnlyList<IChildWorkItemInfo> GetChildWorkItems(string datasource, IWorkItem parentItem, ChildWorkItemCompleteStatus childStatus);

        /// <summary>
        /// Gets a list of child work items associated with the specified
        /// parent item and matching status
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItemId">The parent work item identifier</param>
        /// <param name="childStatus">The child work item status</param>
        /// <returns>A readonly list of child work items (if none are found, an empty list is returned)</returns>
        IReadOnlyList<IChildWorkItemInfo> GetChildWorkItems(string datasource, WorkItemID parentItemId, ChildWorkItemCompleteStatus childStatus);

        /// <summary>
        /// Returns a single child work item 
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItem">The parent work item</param>
        /// <param name="childItemId">The child work item identifier</param>
        /// <returns>An IChildWorkItemInfo object</returns>
        IChildWorkItemInfo GetChildWorkItemInfo(string datasource, IWorkItem parentItem, WorkItemID childItemId);

        /// <summary>
        /// Returns Parent work item info for the specified Parent Work Item
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="parentItem">The parent work item</param>
        /// <returns>Parent Work Item Info</returns>
        IParentWorkItemInfo GetParentInfoForWorkItem(string datasource, IWorkItem parentItem);

        /// <summary>
        /// Returns Parent work item info for the specified Child Work Item
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="childItem">The child work item</param>
        /// <returns>Parent Work Item Info</returns>
        IParentWorkItemInfo GetParentForChildWorkItem(string datasource, IWorkItem childItem);

        /// <summary>
        /// Returns Parent work item info for the specified Child Work Item Id
        /// </summary>
        /// <param name="datasource">The name of the data source</param>
        /// <param name="childItemId">The child work item id</param>
        /// <returns>Parent Work Item Info</returns>
        IParentWorkItemInfo GetParentForChildWorkItem(string datasource, WorkItemID childItemId);

        /// <summary>
        /// This looks up the child information for the content within one life cycle. The name is
        /// spelled as it stands and is part of the contract, so implementers must match it exactly.
        /// Unlike the other Get methods here, its documented behaviour when nothing is found is not
        /// stated, so callers should be prepared for either a null result or an object that carries
        /// no match.
        /// </summary>
        IChildWorkItemInfo GetChildWorkItemInLifeCyclet(string datasource, IWorkItem content, long lifecycleID);
    }
}
