/*
 * Mutable FAB property row: FAB ID, property kind, string value and flags.
 */
namespace Meldanix.WorkView
{
    public interface IMobileFabProp : ICoreObjectIndexedById
    {
        long Flags { get; set; }
        long MobileFabId { get; set; }
        Meldanix.WorkView.MobileFABProperty MobileFabProperty { get; set; }
        string Value { get; set; }
    }
}
