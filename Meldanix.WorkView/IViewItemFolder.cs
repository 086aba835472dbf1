/*
 * Folder view item exposing folder ID, folder type and resizability.
 */
namespace Meldanix.WorkView
{
    public partial interface IViewItemFolder : IViewItem, ICoreObjectIndexedById
    {
        long FolderID { get; }
        FolderType FolderType { get; }
        bool Resizable { get; }
    }
}
