/*
 * Fetches the queues that belong to one life cycle from the Unity Server. It sends the life cycle
 * ID through the shared service client, then turns the reply's "list" element into a QueueList.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Workflow.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices
{
    internal class LifeCycleServiceAccess : ServiceAccessBase, ILifeCycleServiceAccess
    {
        internal LifeCycleServiceAccess(Application Application, UnityServiceClient serviceClient)
            : base(Application, serviceClient)
        {
        }

        QueueList ILifeCycleServiceAccess.GetQueues(long lifeCycleID)
        {
            Request request = ServiceClient.CreateRequest("Workflow\\LifeCycle\\GetQueues");
            request.AddParameter("lifeCycleID", lifeCycleID);
            Response response = ServiceClient.Execute(request);
            // The as cast gives null, not an exception, when "list" is not an ElementList.
            return new QueueDeserializer(this.Application).DeserializeList(response.Parameters.AccessList("list") as ElementList);
        }
    }
}
