/*
 * Returns a scoped property bag through its single factory method.
 */
namespace Meldanix.Workflow.PropertyBags {
    public interface IScopedPropertyBagProvider {
        IScopedPropertyBag CreatePropertyBag();
    }
}
