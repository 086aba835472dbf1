namespace Meldanix.Core
{
    /// <summary>
    /// How a folder type shows its child folders (see <see cref="FolderType.ChildFolderDisplayType"/>).
    /// </summary>
    public enum ChildFolderDisplayType : long
    {
        Normal = 0,
        Popup = 1,
        SearchOnly = 2,
        Tabs = 3
    }
}
