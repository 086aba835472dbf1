/*
 * Exposes one read, GetOverlayItems, which returns an OverlayItemList.
 */
namespace Meldanix.Core.Data
{
    public interface IOverlayDataAccess
    {
        OverlayItemList GetOverlayItems();
    }
}
