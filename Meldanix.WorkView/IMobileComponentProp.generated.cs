/*
 * Component property over rmmobilecomponentprop linking component and operation IDs; only Value is
 * settable, and ILegacyWorkView.CreateMobileComponentProp returns this type.
 */
namespace Meldanix.WorkView
{
    public interface IMobileComponentProp : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmmobilecomponentprop>
    {
        Meldanix.WorkView.MobileComponentProperty ComponentProperty { get; }
        long Flags { get; }
        long RmMobileComponentId { get; }
        long RmOperationId { get; }
        string Value { get; set; }
    }
}
