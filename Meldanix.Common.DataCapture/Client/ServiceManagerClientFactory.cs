using System;
using System.Collections.Concurrent;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// Builds clients of the data capture server from its endpoint address (the
    /// DataCaptureServerWCFEndpointAddress setting). The binding follows the address's scheme:
    /// net.tcp, net.pipe, or http(s).
    /// </summary>
    public static class ServiceManagerClientFactory
    {
        private static readonly ConcurrentDictionary<string, ChannelFactory<IDataCaptureService>> _factories =
            new ConcurrentDictionary<string, ChannelFactory<IDataCaptureService>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A client over a channel factory of its own.
        /// </summary>
        public static DataCaptureServiceClient CreateServiceClient(string endpointAddress)
        {
            return new DataCaptureServiceClient(createFactory(endpointAddress), true);
        }

        /// <summary>
        /// A client over the channel factory kept for the address.
        /// </summary>
        public static DataCaptureServiceClient GetServiceClientFromFactory(string endpointAddress)
        {
            return new DataCaptureServiceClient(_factories.GetOrAdd(endpointAddress, createFactory), false);
        }

        private static ChannelFactory<IDataCaptureService> createFactory(string endpointAddress)
        {
            if (string.IsNullOrEmpty(endpointAddress))
                throw new ArgumentException("The data capture server's endpoint address is not set.", "endpointAddress");
            Uri address = new Uri(endpointAddress);
            return new ChannelFactory<IDataCaptureService>(createBinding(address), new EndpointAddress(address));
        }

        private static Binding createBinding(Uri address)
        {
            // Recognition results of whole documents are large.
            const long maxMessageSize = int.MaxValue;
            if (address.Scheme == Uri.UriSchemeNetTcp)
                return new NetTcpBinding { MaxReceivedMessageSize = maxMessageSize };
            if (address.Scheme == Uri.UriSchemeNetPipe)
                return new NetNamedPipeBinding { MaxReceivedMessageSize = maxMessageSize };
            return new BasicHttpBinding(address.Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
            {
                MaxReceivedMessageSize = maxMessageSize
            };
        }
    }
}
