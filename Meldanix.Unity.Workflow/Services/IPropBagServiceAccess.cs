/*
 * Declares two property bag operations, each keyed by a user interface key and an identifier.
 * Removing an item also takes the item's key.
 */
namespace Meldanix.Unity.Workflow.Services
{
    internal interface IPropBagServiceAccess
    {
        void ClearPropertyBag(string userInterfaceKey, string id);

        void RemoveItemFromPropertyBag(string userInterfaceKey, string id, string key);
    }
}
