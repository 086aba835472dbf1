/*
 * Hyperlink view item whose only added member is a URL.
 */
namespace Meldanix.WorkView
{
    public partial interface IViewItemHyperlink : IViewItem, ICoreObjectIndexedById
    {
        string Url { get; }
    }
}
