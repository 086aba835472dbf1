using System.Configuration;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Meldanix.Integrations.LOBBroker.Common
{
    /// <summary>
    /// This clas is responsible for appending the customer given namespace to all
    /// LOB-B soap calls.
    /// </summary>
    class ClientMessageInspector : IClientMessageInspector
    {
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            //apply changes to the soap action contained in the request message
            string soapActionToApply = ConfigurationManager.AppSettings["lawsonSoapAction"];
            string soapAction = request.Headers.Action;

            // With no action or no configured setting, the request goes out unchanged.
            if (!string.IsNullOrEmpty(soapAction) && !string.IsNullOrEmpty(soapActionToApply))
            {
                // The action must have at least five slash-separated segments. Only the second
                // segment is replaced by the configured value, and any segments after the fifth
                // are not carried over. For example, "a/b/c/d/e" with a setting of "x" becomes
                // "a/x/c/d/e".
                string[] parts = soapAction.Split('/');

                request.Headers.Action = string.Format("{0}/{1}/{2}/{3}/{4}",
                                                        parts[0],soapActionToApply, parts[2], parts[3], parts[4]);
            }
            // No correlation state is needed because AfterReceiveReply does nothing.
            return null;
        }
    }
}
