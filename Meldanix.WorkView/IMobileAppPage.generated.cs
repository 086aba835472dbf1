/*
 * Read-only page row joining a mobile app ID to a component ID with sequence number and flags,
 * over rmmobileapppage.
 */
namespace Meldanix.WorkView
{
    public interface IMobileAppPage : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmmobileapppage>
    {
        long Flags { get; }
        long MobileAppId { get; }
        long MobileComponentId { get; }
        long SeqNum { get; }
    }
}
