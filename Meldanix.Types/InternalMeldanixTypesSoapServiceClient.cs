/*
 * Wraps a SoapServiceClient that is created when URL is assigned and forwards synchronous and
 * asynchronous execution to it.
 */
using System;
using Meldanix.Public;

namespace Meldanix.Types
{
    public class InternalMeldanixTypesSoapServiceClient : ISoapServiceClient, IServiceClient
    {
        private SoapServiceClient soapServiceClient;

        public InternalMeldanixTypesSoapServiceClient()
        {
        }

        public string URL
        {
            get
            {
                // Before URL is set there is no inner client, so the getter reports an empty
                // string.
                if (soapServiceClient == null)
                    return string.Empty;
                return soapServiceClient.URL;
            }
            // Each assignment builds a fresh inner client with a new PublicAPIClientState,
            // replacing any earlier one.
            set { soapServiceClient = SoapServiceClient.GetServiceClient(value, new PublicAPIClientState(), ""); }
        }

        public IResponseList Execute(IRequestList requestList)
        {
            // URL must be assigned first: until then soapServiceClient is null, and this call,
            // like BeginExecute and EndExecute, throws NullReferenceException.
            return soapServiceClient.Execute(requestList);
        }

        public IAsyncResult BeginExecute(IRequestList requestList, AsyncCallback callback, object asyncState)
        {
            return soapServiceClient.BeginExecute(requestList, callback, asyncState);
        }

        public IResponseList EndExecute(IAsyncResult asyncResult)
        {
            return soapServiceClient.EndExecute(asyncResult);
        }
    }
}
