/*
 * Returns the session property bag through one parameterless getter.
 */
namespace Meldanix.Workflow.PropertyBags {
    public interface ISessionPropertyBagProvider {
        ISessionPropertyBag GetPropertyBag();
    }
}
