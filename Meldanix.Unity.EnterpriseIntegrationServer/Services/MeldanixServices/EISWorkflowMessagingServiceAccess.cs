/*
 * Fetches the raw payload of an EIS message item by its ID and returns it as a string. If
 * msgItemData is not a string, the as cast yields null, which EISMessageItem.GetMessageData turns
 * into an empty XmlDocument.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices;
namespace Meldanix.Unity.EnterpriseIntegrationServer.Services.MeldanixServices
{
    internal class EISWorkflowMessagingServiceAccess : ServiceAccessBase, IEISWorkflowMessagingServiceAccess
    {
        internal EISWorkflowMessagingServiceAccess(Application Application, UnityServiceClient serviceClient) : base(Application, serviceClient) { }
        string IEISWorkflowMessagingServiceAccess.GetMessageData(long eisMessageItemID)
        {
            Request request = ServiceClient.CreateRequest("EISWorkflowMessaging\\GetEISMessageItemData");
            request.AddParameter("msgItemID", eisMessageItemID);
            Response response = ServiceClient.Execute(request);
            return response.Parameters.Values["msgItemData"] as string;
        }
    }
}
