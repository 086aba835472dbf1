using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// A heartbeat channel to the application server at a URL, through the service client of the
    /// configured client type.
    /// </summary>
    public class ServiceHeartbeatChannel : HeartbeatChannel
    {
        private readonly string _url;

        public ServiceHeartbeatChannel(string url)
        {
            Guard.VerifyArgumentNotNull(url, nameof(url));
            _url = url;
        }

        public override Response Execute(Request r)
        {
            IServiceClientInternal client = ServiceClientFactory.GetServiceClient(_url, ServiceClientFactory.ServiceClientType, new StatelessClientState());
            RequestList requests = new RequestList();
            requests.Add(r);
            return client.Execute(requests)[0] as Response;
        }
    }
}
