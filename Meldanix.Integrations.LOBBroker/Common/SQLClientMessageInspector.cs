using System.Configuration;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Meldanix.Integrations.LOBBroker.Common
{
    /// <summary>
    /// This class is responsible for appending the customer given schema to all
    /// LOB-B soap calls targeting LSF.
    /// </summary>
    class SQLClientMessageInspector : IClientMessageInspector
    {
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            //apply changes to the soap action contained in the request message
            string schemaSpecified = ConfigurationManager.AppSettings["lawsonSqlSchema"];
            string soapAction = request.Headers.Action;

            // With no action or no configured schema, the request goes out unchanged.
            if (!string.IsNullOrEmpty(soapAction) && !string.IsNullOrEmpty(schemaSpecified))
            {
                // The action must have at least four slash-separated segments. Only the third is
                // replaced by the configured schema, and any later segments are not carried over.
                // For example, "a/b/c/d" with a schema of "s" becomes "a/b/s/d".
                string[] parts = soapAction.Split('/');

                request.Headers.Action = string.Format("{0}/{1}/{2}/{3}",
                                                        parts[0], parts[1], schemaSpecified, parts[3]);
            }
            // No correlation state is needed because AfterReceiveReply does nothing.
            return null;
        }
    }
}
