/*
 * Check-list view item; its only added member is a filter ID.
 */
namespace Meldanix.WorkView
{
    public partial interface IViewItemCheckList : IViewItem, ICoreObjectIndexedById
    {
        long FilterId { get; }
    }
}
