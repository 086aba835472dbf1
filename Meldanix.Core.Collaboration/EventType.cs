/*
 * Collaboration event codes packed as category × 65536 plus a sequence number starting at 1 within
 * each category, so the high 16 bits of a code equal the matching EventClass value and the low 16
 * bits order events inside it; zero stays Undefined.
 */
namespace Meldanix.Core.Collaboration
{
    public enum EventType
    {
        Undefined = 0,
        ViewedThreads = 65537,
        ViewedPost = 65538,
        PostedToObject = 65539,
        SubscribedNotifications = 65540,
        UnsubscribedNotifications = 65541,
        AttachedDocToPost = 65542,
        WorkspaceCreated = 131073,
        WorkspaceCreatedWTemplate = 131074,
        WorkspaceActivated = 131075,
        WorkspaceDeactivated = 131076,
        WorkspaceOpened = 131077,
        /// <summary>
        /// 196609 = 3 × 65536 + 1: the WorkspaceItem category, first event in it.
        /// </summary>
        DocumentAdded = 196609,
        DocumentRemoved = 196610,
        WorkviewObjectAdded = 196611,
        WorkviewObjectRemoved = 196612,
        PostedToWorkspace = 196613,
        UserAddedToWorkspace = 262145,
        UserRemovedFromWorkspace = 262146,
        UserAddedToThread = 262147,
        UserRemovedFromThread = 262148,
        UserAddedToTemplate = 262149,
        UserRemovedFromTemplate = 262150,
        UserGroupAddedToThread = 262151,
        UserGroupRemovedFromThread = 262152,
        TemplateCreated = 327681,
        TemplateSettingsChanged = 327682,
        TemplateDefaultsChanged = 327683,
        AttributesViewed = 393217,
        AttributesAdded = 393218,
        AttributesRemoved = 393219,
        /// <summary>
        /// 458753 = 7 × 65536 + 1, the only event in the Search category.
        /// </summary>
        SearchedWorkspaces = 458753
    }
}
