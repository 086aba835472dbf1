/*
 * Read-only mobile app property row: app ID, property kind, string value and flags, over
 * rmmobileappprop.
 */
namespace Meldanix.WorkView
{
    public interface IMobileAppProp : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmmobileappprop>
    {
        long Flags { get; }
        long MobileAppId { get; }
        Meldanix.WorkView.MobileAppProperty MobileAppProperty { get; }
        string Value { get; }
    }
}
