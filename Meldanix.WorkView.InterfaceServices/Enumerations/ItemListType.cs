/*
 * Two long-based enums name the kinds of item list and of list entry, sharing the long type of the
 * ListType and ItemType members on IItemListEntry.
 */
namespace Meldanix.WorkView.InterfaceServices.Enumerations
{
    public enum ItemListType : long
    {
        RecentlyViewed = 0,
        Favorites = 1
    }

    public enum ItemListEntryType : long
    {
        Object = 0,
        Filter = 1
    }
}
