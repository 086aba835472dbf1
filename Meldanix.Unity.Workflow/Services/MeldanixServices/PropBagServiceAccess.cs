/*
 * Sends property bag changes to the Unity Server. Each call builds one request through the shared
 * service client, tags it with the user interface key and the bag ID, executes it, and ignores any
 * response.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices
{
    internal class PropBagServiceAccess : ServiceAccessBase, IPropBagServiceAccess
    {
        internal PropBagServiceAccess(Application Application, UnityServiceClient serviceClient)
            : base(Application, serviceClient)
        {
        }

        void IPropBagServiceAccess.ClearPropertyBag(string userInterfaceKey, string propertyBagID)
        {
            Request request = ServiceClient.CreateRequest("Workflow\\PropBag\\Clear");
            request.AddParameter("userInterfaceKey", userInterfaceKey);
            request.AddParameter("id", propertyBagID);
            ServiceClient.Execute(request);
        }

        void IPropBagServiceAccess.RemoveItemFromPropertyBag(string userInterfaceKey, string propertyBagID, string key)
        {
            // Unlike the clear request, this one also carries the entry's key, so it names a
            // single item for removal.
            Request request = ServiceClient.CreateRequest("Workflow\\PropBag\\RemoveItem");
            request.AddParameter("userInterfaceKey", userInterfaceKey);
            request.AddParameter("id", propertyBagID);
            request.AddParameter("key", key);
            ServiceClient.Execute(request);
        }
    }
}
