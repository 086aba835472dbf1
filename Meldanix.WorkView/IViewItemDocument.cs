/*
 * Document view item on the attribute base, adding import, attach and auto-display switches, an
 * attach source and a view type.
 */
namespace Meldanix.WorkView
{
    public partial interface IViewItemDocument : IViewItemAttributeBase, IViewItem, ICoreObjectIndexedById, Meldanix.WorkView.Internal.IDataAddress
    {
        bool IsAllowImport { get; }
        bool IsAllowAttach { get; }
        bool IsAutoDisplay { get; }
        long AttachFromSource { get; }
        DocumentViewType ViewType { get; }
    }
}
