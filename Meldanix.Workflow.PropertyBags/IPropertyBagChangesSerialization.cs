/*
 * Turns a change set into a string and back again.
 */
namespace Meldanix.Workflow.PropertyBags {
    public interface IPropertyBagChangesSerialization {
        string Serialize(IPropertyBagChanges changes);
        IPropertyBagChanges Deserialize(string xml);
    }
}
