/*
 * Workspace item kinds with fixed stored values; no member has value 4.
 */
namespace Meldanix.Core.Collaboration
{
    public enum WorkspaceItemType
    {
        Thread = 1,
        Document = 2,
        WorkviewObject = 3,
        Folder = 5
    }
}
