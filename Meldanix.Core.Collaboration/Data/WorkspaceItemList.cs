/*
 * Searches workspace items that are already loaded into the list, in memory. Find looks for one
 * exact item, and GetRange collects every item of one type in a workspace.
 */
namespace Meldanix.Core.Collaboration.Data {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = @"WorkspaceItemList", Namespace = @"")]
    public class WorkspaceItemList
        : Meldanix.Data.Legacy.DataObjectList<WorkspaceItem> {

        /// <summary>
        /// Search the list for the specified workspace item
        /// </summary>
        public WorkspaceItem Find(long workspaceID, WorkspaceItemType type, long discussionID, long documentID, long workviewObjectID, long folderID)
        {
            // All six fields must match, so IDs that do not apply to an item's type must be passed
            // as the value the item stores. Returns the first match, or null when none matches.
            WorkspaceItem foundItem = null;
            foreach (WorkspaceItem item in this)
            {
                if (item.WorkspaceID == workspaceID
                    && item.Type == type
                    && item.DiscussionID == discussionID
                    && item.DocumentID == documentID
                    && item.WorkviewObjectID == workviewObjectID
                    && item.FolderID == folderID)
                {
                    foundItem = item;
                    break;
                }
            }
            return foundItem;
        }

        public WorkspaceItemList GetRange(long workspaceID, WorkspaceItemType type)
        {
            // Collects every item with the given workspace ID and type into a new list, in
            // enumeration order. The list may be empty.
            WorkspaceItemList items = new WorkspaceItemList();

            foreach (WorkspaceItem item in this)
            {
                if (item.WorkspaceID == workspaceID
                    && item.Type == type)
                {
                    items.Add(item);
                }
            }

            return items;
        }
    }

}
